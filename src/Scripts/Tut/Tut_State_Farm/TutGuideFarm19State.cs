/*
 * Terminal guide step with an empty next state: it blocks touch, brings in characters 2 then 1 and
 * shows every balloon; on finish it clears the characters, re-enables touch, sets up the special
 * exchange, marks the tutorial finished and saves.
 */
using System.Collections;
using UnityEngine;
public class TutGuideFarm19State : TutGuideState {
	protected override string[] GetData()
	{
		return new string[]{ "f_19" };
	}
	
	public override string GetState()
	{
		return "TutGuideFarm19State";
	}
	
	public override string GetNextState()
	{
		return string.Empty;
	}
	
	protected override IEnumerator OnStartState()
	{
		TouchController.Instance.enabled = false;
		yield return mStoryCharacters[2].ComeIn();
		yield return mStoryCharacters[1].ComeIn();
		yield return mStoryBalloon.ShowAll();
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		// Characters 1 and 2 leave in reverse order of arrival, then character 0, which this state
		// did not bring in.
		yield return mStoryCharacters[1].ComeOut();
		yield return mStoryCharacters[2].ComeOut();
		yield return mStoryCharacters[0].ComeOut();
		
		TouchController.Instance.enabled = true;

		ExchangeManager.Instance.SetupSpecialExchange();

		TutorialManager.Instance.SetFinishAllTutorial();
		DataLogic.Save();
	}
}
