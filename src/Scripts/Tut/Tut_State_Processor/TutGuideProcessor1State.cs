/*
 * Guide step with keys p_1 and p_2 that brings the first story character in and shows balloon 0,
 * hides both in reverse order on finish, and leads to TutWaitProcessorHouse1TapState.
 */
using System.Collections;
using UnityEngine;
public class TutGuideProcessor1State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "p_1","p_2" };
	}
	
	public override string GetState()
	{
		return "TutGuideProcessor1State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitProcessorHouse1TapState";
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
