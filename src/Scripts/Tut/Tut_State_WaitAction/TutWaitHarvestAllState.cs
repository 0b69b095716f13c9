/*
 * Wait step with a 1 by 1 rectangle at the bottom anchor's origin and no arrow; it shows a
 * localized tutorial message while the player acts, then hides it and leads to
 * TutWaitTruckComeAgain.
 */
using UnityEngine;
using System.Collections;
public class TutWaitHarvestAllState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitHarvestAllState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitTruckComeAgain";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(0, 0, 1, 1);
	}
	
	protected override bool IsShowArrow()
	{
		return false;
	}
	
	protected override IEnumerator OnStartState()
	{
		GameUIController.Instance.ShowTutorialMessage(Localization.instance.Get("please_flick_all_animals"));
		// This reverses the other wait steps: touch is on while waiting and is turned off again on
		// exit.
		TouchController.Instance.enabled = true;	
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		GameUIController.Instance.HideTutorialMessage();
		TouchController.Instance.enabled = false;
		yield return null;
	}
}
