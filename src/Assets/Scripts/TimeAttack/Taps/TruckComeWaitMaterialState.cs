/*
 * The truck is set left-to-right and placed at x = 850 at limit2's height. It is then tweened to
 * limit2 at speed 450, and OnRunFinish hands over to TruckWaitMaterialState.
 */
using UnityEngine;
using System.Collections;

public class TruckComeWaitMaterialState : TruckRunState
{
    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckComeWaitMaterialState";
    }

    public override string GetNextState()
    {
        return "TruckWaitMaterialState";
    }

    protected override IEnumerator RunTruck()
    {
        Truck.SetLeftToRight();
        Vector3 topLeft = Vector3.zero;
        topLeft.x = Truck.limit2.localPosition.x;
        topLeft.y = Truck.limit2.localPosition.y;
        // topLeft.z stays 0 from Vector3.zero, so the truck's local z is reset to 0 here and at
        // the tween target.
        Truck.tran.localPosition = new Vector3(850, topLeft.y, topLeft.z);

        if(Truck.animeObj != null)
        {
            Truck.animeObjChild.animation.Play("Drive");
        }
        TweenSimple.BeginBySpeed(Truck.gameObject, topLeft, 450f, TweenSimple.EaseType.Linear, OnRunFinish);

        yield return null;
    }
}
