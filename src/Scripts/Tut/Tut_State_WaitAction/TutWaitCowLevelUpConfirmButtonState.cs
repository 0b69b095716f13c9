/*
 * Wait step on the bottom anchor with the same 234 by 122 rectangle at (193, 221) as
 * TutWaitExchangeTicketConfirmButtonState; touch stays off while it runs, and
 * TutWaitCowLevelUpPopupOkButtonState follows.
 */
using UnityEngine;
using System.Collections;

public class TutWaitCowLevelUpConfirmButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		if(Global.IsDebug)
		{
			Debug.Log("State:TutWaitCowLevelUpConfirmButtonState");
		}
		return "TutWaitCowLevelUpConfirmButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitCowLevelUpPopupOkButtonState";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(193, 221, 234, 122);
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
