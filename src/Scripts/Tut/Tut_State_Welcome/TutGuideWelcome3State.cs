/*
 * Guide step with key f_6 that brings in character 1 and shows balloon 1; on finish it hides the
 * balloon but leaves the character in place, and continues to TutGuideWelcome4State.
 */
using System.Collections;
using UnityEngine;
public class TutGuideWelcome3State : TutGuideState {
	
	protected override string[] GetData()
	{
		return new string[]{ "f_6" };
	}
	
	public override string GetState()
	{
		return "TutGuideWelcome3State";
	}
	
	public override string GetNextState()
	{
		return "TutGuideWelcome4State";
	}
	
	protected override IEnumerator OnStartState()
	{	
		yield return mStoryCharacters[1].ComeIn();
		yield return mStoryBalloon.Show(1);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
	}
}
