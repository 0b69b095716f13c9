/*
 * Last step of the farm guide chain, returning an empty next-state name. Start lifts the level-0
 * shield and blocks touch, waits 1.5 seconds, then restores the shield before character 0 and
 * balloon 0 appear; finish restores touch and runs the end-of-tutorial work.
 */
using System.Collections;
using UnityEngine;
public class TutGuideFarm14State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_15","f_16","f_17","f_18","f_19","f_20","f_21","f_22" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm14State";
	}
	
	public override string GetNextState()
	{
		return string.Empty;
	}
	
	protected override IEnumerator OnStartState()
	{
		SSSceneTopManager.Instance.ShieldOffLevel0();
		TouchController.Instance.enabled = false;

		yield return new WaitForSeconds(1.5f);

		SSSceneTopManager.Instance.ShieldOnLevel0();
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show(0);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
		TouchController.Instance.enabled = true;

		// Completion, instant growth and news are set before DataLogic.Save; the bonus popup opens
		// only if the launcher reports a bonus.
		TutorialManager.Instance.SetFinishAllTutorial();
		LogicController.Instance.GrowUpInstantly();
		NewsController.Instance.SetEnable(true);
		DataLogic.Save();
		ExchangeManager.Instance.SaveNormalList();

		if(LauncherManager.Instance.IsHavingBonus())
		{
			SSSceneManager.Instance.ShowPopup("Gin_1_BonusPanel", null, null);
		}
	}
}
