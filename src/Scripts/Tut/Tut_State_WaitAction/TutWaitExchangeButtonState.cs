/*
 * Wait step that targets a 118 by 118 rectangle at (-84, 145) on the center anchor with a downward
 * arrow, then hands off to TutGuideExchange2State.
 */
using UnityEngine;

public class TutWaitExchangeButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitExchangeButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideExchange2State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Center;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(-84, 145, 118, 118);
	}
	
	protected override ArrowDirection GetArrowDirection()
	{
		return ArrowDirection.DOWN;
	}

	protected override bool IsShowArrow()
	{
		return true;
	}
}
