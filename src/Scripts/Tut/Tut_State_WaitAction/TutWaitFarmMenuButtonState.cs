/*
 * Wait step that targets a 128 by 128 rectangle at (0, 164) on the bottom anchor with a downward
 * arrow, then hands off to TutGuideFarm12State.
 */
using UnityEngine;
using System.Collections;
public class TutWaitFarmMenuButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitFarmMenuButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideFarm12State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(0, 164, 128, 128);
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
