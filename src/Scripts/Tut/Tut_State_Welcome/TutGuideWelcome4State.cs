/*
 * Guide step with key f_7 that shows balloon 0 without moving any character; finish only yields
 * null, and TutGuideWelcome5State follows.
 */
using System.Collections;
using UnityEngine;
public class TutGuideWelcome4State : TutGuideState {
	
	protected override string[] GetData()
	{
		return new string[]{ "f_7" };
	}
	
	public override string GetState()
	{
		return "TutGuideWelcome4State";
	}
	
	public override string GetNextState()
	{
		return "TutGuideWelcome5State";
	}
	
	protected override IEnumerator OnStartState()
	{
		yield return mStoryBalloon.Show(0);
	}

	protected override IEnumerator OnFinishState()
	{
		yield return null;
	}
}
