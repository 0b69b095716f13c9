/*
 * Guide step with the single data key e_1 that brings the first story character in and shows
 * balloon 0, then on finish hides the balloon before the character leaves;
 * TutWaitExchangeButtonState follows.
 */
using System.Collections;
using UnityEngine;

public class TutGuideExchange1State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "e_1" };
	}
	
	public override string GetState()
	{
		return "TutGuideExchange1State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitExchangeButtonState";
	}
	
	protected override IEnumerator OnStartState()
	{
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show(0);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
	}
}
