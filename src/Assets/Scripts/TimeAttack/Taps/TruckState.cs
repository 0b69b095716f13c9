/*
 * Routes the inherited StartState and FinishState coroutines into the overridable OnStartState and
 * OnFinishState hooks. It finds the host's TruckContainer lazily and by default refuses material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckState : SSTouchableObjectState {
    TruckContainer truck = null;
    protected TruckContainer Truck
    {
        get
        {
            // Looked up from mHost on first access and cached; if the host has no TruckContainer
            // it stays null and is looked up again next time.
            if (truck == null)
            {
                truck = mHost.GetComponent<TruckContainer>();
            }
            return truck;
        }
    }

    protected override IEnumerator StartState()
    {
        yield return StartCoroutine(OnStartState());
    }

    protected override IEnumerator FinishState()
    {
        yield return StartCoroutine(OnFinishState());
    }

    protected virtual IEnumerator OnStartState()
    {
        yield return null;
    }

    protected virtual IEnumerator OnFinishState()
    {
        yield return null;
    }

    public virtual bool IsCanAddMaterial()
    {
        return false;
    }

    /// <summary>
    /// No-op here; TruckWaitMaterialState overrides both this and IsCanAddMaterial to accept
    /// material.
    /// </summary>
    public virtual void AddMaterial(AgriProductInfo agri)
    {
    }
}
