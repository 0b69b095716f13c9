/*
 * Guide step with key w_1 that disables WareHouseDrapManager before character 0 and balloon 0
 * appear, and re-enables it only after both are gone; TutWaitWarehouseFoodTap1State follows.
 */
using System.Collections;

public class TutGuideWarehouse1State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "w_1" };
	}
	
	public override string GetState()
	{
		return "TutGuideWarehouse1State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitWarehouseFoodTap1State";
	}
	
	protected override IEnumerator OnStartState()
	{
		WareHouseDrapManager.SetEnable(false);
		yield return mStoryCharacters[0].ComeIn();
		yield return mStoryBalloon.Show(0);
	}
	
	protected override IEnumerator OnFinishState()
	{
		yield return mStoryBalloon.Hide();
		yield return mStoryCharacters[0].ComeOut();
		WareHouseDrapManager.SetEnable(true);
	}
}
