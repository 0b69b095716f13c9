/*
 * The truck drives from wherever it stands to x = 850, keeping its current local height and depth,
 * at speed 450.
 */
using UnityEngine;
using System.Collections;

public class TruckGoOutByeByeState : TruckRunState
{
    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckGoOutByeByeState";
    }

    public override string GetNextState()
    {
        // Unlike the other truck states, this one names no successor state.
        return string.Empty;
    }

    protected override IEnumerator RunTruck()
    {
        Truck.SetRightToLeft();
        Vector3 topLeft = new Vector3(850, Truck.tran.localPosition.y, Truck.tran.localPosition.z);

        if(Truck.animeObjChild != null)
        {
            Truck.animeObjChild.animation.Play("Drive");
        }
        TweenSimple.BeginBySpeed(Truck.gameObject, topLeft, 450f, TweenSimple.EaseType.Linear, OnRunFinish);

        yield return null;
    }
}
