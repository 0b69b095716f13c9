/*
 * Wait step targeting a 236 by 124 rectangle at (0, -335) on the center anchor; touch stays off
 * while it runs, and it leads into the closing step, TutGuideFarm14State.
 */
using UnityEngine;
using System.Collections;
public class TutWaitCowLevelUpPopupOkButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		if(Global.IsDebug)
		{
			Debug.Log("State:TutWaitCowLevelUpPopupOkButtonState");
		}
		return "TutWaitCowLevelUpPopupOkButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideFarm14State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Center;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(0, -335, 236, 124);
	}
	
	protected override ArrowDirection GetArrowDirection()
	{
		return ArrowDirection.DOWN;
	}
	
	protected override bool IsShowArrow()
	{
		return false;
	}
	
	protected override IEnumerator OnStartState()
	{
		TouchController.Instance.enabled = false;
		
		// Waits 0.6 seconds before calling ShowArrowManual, since IsShowArrow answers false for
		// this state.
		yield return new WaitForSeconds(0.6f);
		ShowArrowManual();
	}
	
	protected override IEnumerator OnFinishState()
	{
		TouchController.Instance.enabled = true;
		yield return null;
	}
}
