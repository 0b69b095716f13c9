/*
 * Guide step with two data keys, e_2 and e_4; it brings the first story character in and shows
 * balloon 0, reverses both in the opposite order on finish, and names
 * TutWaitExchangeTicketButtonState as next.
 */
using System.Collections;

public class TutGuideExchange2State : TutGuideState {

	protected override string[] GetData()
	{
		return new string[]{ "e_2","e_4" };
	}
	
	public override string GetState()
	{
		return "TutGuideExchange2State";
	}
	
	public override string GetNextState()
	{
		return "TutWaitExchangeTicketButtonState";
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
