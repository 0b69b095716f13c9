/*
 * Wait step that targets a 251 by 79 rectangle at (196, 295) on the bottom anchor with a downward
 * arrow, then hands off to TutWaitInstantGrowOkState.
 */
using UnityEngine;
using System.Collections;

public class TutWaitFarmTimeButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitFarmTimeButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitInstantGrowOkState";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(196, 295, 251, 79);
	}
	
	protected override ArrowDirection GetArrowDirection()
	{
		return ArrowDirection.DOWN;
	}
	
	protected override bool IsShowArrow()
	{
		return true;
	}

	protected override IEnumerator OnStartState()
	{
		// Touch is turned off for the whole wait and switched back on in OnFinishState.
		TouchController.Instance.enabled = false;
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		TouchController.Instance.enabled = true;
		yield return null;
	}
}
