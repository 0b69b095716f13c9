/*
 * Guide step with key f_11 that blocks touch, shows character 0 and balloon 0, and only then
 * activates the hand animation; on finish the hand is hidden and touch restored before
 * TutWaitHarvestAllState, which opens touch itself.
 */
using System.Collections;
using UnityEngine;

public class TutGuideFarm1State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_11" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm1State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitHarvestAllState";
	}
	
	protected override IEnumerator OnStartState()
	{
		TouchController.Instance.enabled = false;
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show(0);
		mHandAnim.SetActive(true);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
		mHandAnim.SetActive(false);
		TouchController.Instance.enabled = true;

	}
}
