/*
 * Guide step with key p_3 that brings the first story character in and shows balloon 0, hides both
 * in reverse order on finish, and leads to TutWaitProcessorFirstFoodTapState.
 */
using System.Collections;

public class TutGuideProcessor3State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "p_3" };
	}
	
	public override string GetState()
	{
		return "TutGuideProcessor3State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitProcessorFirstFoodTapState";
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
