/*
 * Guide step with key p_6 that brings the first story character in and shows balloon 0, hides both
 * in reverse order on finish, and leads to TutWaitProcessorMenuButtonCloseState.
 */
using System.Collections;

public class TutGuideProcessor6State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "p_6" };
	}
	
	public override string GetState()
	{
		return "TutGuideProcessor6State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitProcessorMenuButtonCloseState";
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
