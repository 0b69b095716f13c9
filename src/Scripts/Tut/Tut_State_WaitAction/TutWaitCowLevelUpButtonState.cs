/*
 * Wait step that targets a 189 by 106 rectangle at (180, 17) on the center anchor with a downward
 * arrow; touch is disabled on entry and re-enabled on exit, and
 * TutWaitCowLevelUpConfirmButtonState follows.
 */
using UnityEngine;
using System.Collections;
public class TutWaitCowLevelUpButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		// Logs only when Global.IsDebug is set; the returned name is the same either way.
		if(Global.IsDebug)
		{
			Debug.Log("State:TutWaitCowLevelUpButtonState");
		}
		return "TutWaitCowLevelUpButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitCowLevelUpConfirmButtonState";
	}

	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Center;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(180, 17, 189, 106);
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
		TouchController.Instance.enabled = false;
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		TouchController.Instance.enabled = true;
		yield return null;
	}
}
