/*
 * Guide step with key f_14 that turns the TouchController off for its whole span: it is disabled
 * before character 0 and balloon 0 appear, and re-enabled only after both are gone.
 * TutWaitCowLevelUpButtonState follows.
 */
using System.Collections;

public class TutGuideFarm13State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_14" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm13State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitCowLevelUpButtonState";
	}
	
	protected override IEnumerator OnStartState()
	{
		TouchController.Instance.enabled = false;
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show(0);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
		TouchController.Instance.enabled = true;
	}
}
