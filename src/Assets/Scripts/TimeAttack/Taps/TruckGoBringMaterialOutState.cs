/*
 * Truck state that drives the loaded truck off to the left and briefly shows a meat balloon.
 * RunTruck starts a linear tween to x = -1350 and waits 2 seconds before starting the balloon
 * named by GetMeatString. Update then fills the controller's meatSlider from 0 to 1 over
 * TRUCK_ANIM_TIME, and OnFinishState stops the fill if the state ends first.
 */
using UnityEngine;
using System.Collections;

public class TruckGoBringMaterialOutState : TruckRunState
{
    const float TRUCK_ANIM_TIME = 1.2f;
    bool isRunningBalloon;
    float time;
    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckGoBringMaterialOutState";
    }

    public override string GetNextState()
    {
        return "TruckComeReturnFoodState";
    }

    protected override IEnumerator RunTruck()
    {
        Truck.SetLeftToRight();
        if(Truck.animeObjChild != null)
        {
            Truck.animeObjChild.animation.Play("Drive");
        }
        var targetPosition = Truck.tran.localPosition;
        targetPosition.x = -1350;
        TweenSimple.BeginBySpeed(Truck.gameObject, targetPosition, 450f, TweenSimple.EaseType.Linear, OnRunFinish);

        yield return new WaitForSeconds(2f);
        isRunningBalloon = true;
        time = Time.time;
        TruckController.Instance.StartBalloon(Truck.GetMeatString());
        yield return null;
    }

    void Update()
    {
        if (!isRunningBalloon)
        {
            return;
        }
        var controller = TruckController.Instance;
        if (Time.time - time < TRUCK_ANIM_TIME)
        {
            // Linear fill: 0.6 s after the start gives 0.6 / 1.2 = 0.5.
            controller.meatSlider.sliderValue = (Time.time - time) / TRUCK_ANIM_TIME;
        }
        else
        {
            isRunningBalloon = false;
            controller.ResetBalloon();
        }
    }

    protected override IEnumerator OnFinishState()
    {
        isRunningBalloon = false;
        // Resets the balloon even if Update already did, so leaving early never leaves it half
        // shown.
        TruckController.Instance.ResetBalloon();
        yield return null;
    }
}
