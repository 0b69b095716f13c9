/*
 * Guide step with key p_4 that brings the first story character in and shows balloon 0, hides both
 * in reverse order on finish, and leads to TutWaitProcessorInstantTapState.
 */
using System.Collections;
using UnityEngine;
public class TutGuideProcessor4State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "p_4" };
	}
	
	public override string GetState()
	{
		// Logs only when Global.IsDebug is set; the returned name is the same either way.
		if(Global.IsDebug)
		{
			Debug.Log("State: TutGuideProcessor4State");
		}
		return "TutGuideProcessor4State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitProcessorInstantTapState";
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
