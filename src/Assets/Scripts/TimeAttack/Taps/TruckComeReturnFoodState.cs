/*
 * The truck is set right-to-left and placed at x = -400 at limit1's height. It is then tweened to
 * limit1 at speed 450, and OnRunFinish hands over to TruckWaitReturnFoodState.
 */
using UnityEngine;
using System.Collections;

public class TruckComeReturnFoodState : TruckRunState
{
    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckComeReturnFoodState";
    }

    public override string GetNextState()
    {
        return "TruckWaitReturnFoodState";
    }

    protected override IEnumerator RunTruck()
    {
        Truck.SetRightToLeft();
        Vector3 topLeft = Vector3.zero;
        topLeft.x = Truck.limit1.localPosition.x;
        topLeft.y = Truck.limit1.localPosition.y;
        // topLeft.z is still 0 from Vector3.zero, so this also sets the truck's local z to 0.
        Truck.tran.localPosition = new Vector3(-400, topLeft.y, topLeft.z);

        if(Truck.animeObjChild != null)
        {
            Truck.animeObjChild.animation.Play("Drive");
        }
        TweenSimple.BeginBySpeed(Truck.gameObject, topLeft, 450f, TweenSimple.EaseType.Linear, OnRunFinish);

        yield return null;
    }
}
