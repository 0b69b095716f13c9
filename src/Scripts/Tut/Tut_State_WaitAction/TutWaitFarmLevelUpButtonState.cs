/*
 * Wait step that targets a 174 by 84 rectangle at (-215, 830) on the bottom anchor with a downward
 * arrow, then hands off to TutGuideFarm13State.
 */
using UnityEngine;
using System.Collections;
public class TutWaitFarmLevelUpButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitFarmLevelUpButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideFarm13State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(-215, 830, 174, 84);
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
