/*
 * Guide step with key f_13 that turns the TouchController off for its whole span: it is disabled
 * before character 0 and balloon 0 appear, and re-enabled only after both are gone.
 * TutWaitFarmLevelUpButtonState follows.
 */
using System.Collections;

public class TutGuideFarm12State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_13" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm12State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitFarmLevelUpButtonState";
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
