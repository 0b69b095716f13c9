/*
 * Guide step with key f_12 that brings the first story character in and shows balloon 0, hides
 * both in reverse order on finish, and leads to TutWaitExchangeMenuButtonState.
 */
using System.Collections;

public class TutGuideFarm2State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_12" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm2State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitExchangeMenuButtonState";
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
