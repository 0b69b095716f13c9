/*
 * Guide step with keys f_4 and f_5 that brings in character 2 and shows balloon 2; on finish it
 * hides the balloon but leaves the character in place, and continues to TutGuideWelcome3State.
 */
using System.Collections;
using UnityEngine;
public class TutGuideWelcome2State : TutGuideState {
	
	protected override string[] GetData()
	{
		return new string[]{ "f_4","f_5" };
	}
	
	public override string GetState()
	{
		return "TutGuideWelcome2State";
	}
	
	public override string GetNextState()
	{
		return "TutGuideWelcome3State";
	}
	
	protected override IEnumerator OnStartState()
	{
		yield return mStoryCharacters[2].ComeIn();
		yield return mStoryBalloon.Show(2);
	}

	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
	}
}
