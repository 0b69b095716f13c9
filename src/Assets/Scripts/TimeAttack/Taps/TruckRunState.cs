/*
 * Starting the state runs the subclass's RunTruck coroutine. The tween's completion callback
 * OnRunFinish then asks TruckController to finish this state and move on.
 */
using UnityEngine;
using System.Collections;

public class TruckRunState : TruckState
{
    protected override IEnumerator OnStartState()
    {
        yield return StartCoroutine(RunTruck());
    }

    protected virtual IEnumerator RunTruck()
    {
        yield return null;
    }

    protected virtual void OnRunFinish(object[] objects)
    {
        TruckController.Instance.SetFinishCurrentAndNextState();
    }
}
