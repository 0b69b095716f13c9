/*
 * Wait step that targets a 128 by 128 rectangle at (-256, 164) on the bottom anchor with a
 * downward arrow, then hands off to TutGuideExchange1State.
 */
using UnityEngine;

public class TutWaitExchangeMenuButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitExchangeMenuButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideExchange1State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(-256, 164, 128, 128);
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
