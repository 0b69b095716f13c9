/*
 * Opening guide step with six keys; it blocks touch, brings character 0 in and calls Show with no
 * index, and on finish hides the balloon, sends the character out and restores touch before
 * TutWaitFarmTimeButtonState.
 */
using System.Collections;
using UnityEngine;
public class TutGuideWelcomeState : TutGuideState {
	
	protected override string[] GetData()
	{
		return new string[]{ "f_1","f_2","f_3","f_4", "f_9","f_10" };
	}
	
	public override string GetState()
	{
		return "TutGuideWelcomeState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitFarmTimeButtonState";
	}
	
	protected override IEnumerator OnStartState()
	{
		TouchController.Instance.enabled = false;
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show();
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
		TouchController.Instance.enabled = true;
	}
}
