/*
 * Guide step with keys f_8 and f_9 that sends out characters 1 and 2, brought in by the two steps
 * before it; on finish it hides the balloon and sends character 0 out, leading to
 * TutWaitFarmTimeButtonState.
 */
using System.Collections;
using UnityEngine;
public class TutGuideWelcome5State : TutGuideState {
	
	protected override string[] GetData()
	{
		return new string[]{ "f_8","f_9" };
	}
	
	public override string GetState()
	{
		return "TutGuideWelcome5State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitFarmTimeButtonState";
	}
	
	protected override IEnumerator OnStartState()
	{
		yield return mStoryCharacters[1].ComeOut();
		yield return mStoryCharacters[2].ComeOut();
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
	}
}
