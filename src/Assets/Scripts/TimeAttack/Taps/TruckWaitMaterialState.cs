/*
 * The truck sits at limit2 and accepts material. Once it holds food and five seconds of game time
 * pass with no new addition, outside a tutorial, it moves on to TruckGoBringMaterialOutState.
 */
using UnityEngine;
using System.Collections;

public class TruckWaitMaterialState : TruckWaitState
{
    const float MAX_WAIT_TIME = 5f;
    System.DateTime time;
    private void Start()
    {
        // The wait timer starts when the component starts and is reset by each AddMaterial call.
        time = GameTime.Now;
    }
    protected override IEnumerator OnStartState()
    {
        Truck.SetLeftToRight();
        Vector3 topLeft = Vector3.zero;
        topLeft.x = Truck.limit2.localPosition.x;
        topLeft.y = Truck.limit2.localPosition.y;
        // Any running drive tween is stopped before snapping to limit2, so the tween cannot move
        // the truck afterwards.
        TweenSimple.Stop(Truck.gameObject);
        Truck.transform.localPosition = topLeft;
        yield return null;
    }


    void Update()
    {
        if (Truck.GetContainingFoodCount() == 0)
        {
            return;
        }
        if (TutorialManager.Instance.IsRunningTutorial)
        {
            return;
        }
        var span = GameTime.Now.Subtract(time);
        var waitTime = span.TotalSeconds;
        // Example: with food added at 10.0 s and nothing after, the first frame at 15.0 s or later
        // finishes the state.
        if (waitTime >= MAX_WAIT_TIME)
        {
            TruckController.Instance.SetFinishCurrentAndNextState();
        }
    }

    public override void OnTouch()
    {
    }

    public override string GetState()
    {
        return "TruckWaitMaterialState";
    }

    public override string GetNextState()
    {
        return "TruckGoBringMaterialOutState";
    }

    public override bool IsCanAddMaterial()
    {
        return true;
    }

    public override void AddMaterial(AgriProductInfo agri)
    {
        time = GameTime.Now;
        Truck.AddMaterial(agri);
    }
}
