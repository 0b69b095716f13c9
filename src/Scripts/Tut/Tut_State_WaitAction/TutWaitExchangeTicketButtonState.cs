/*
 * Wait step that targets a 112 by 120 rectangle at (229, 323) on the center anchor with a downward
 * arrow, then hands off to TutWaitExchangeTicketConfirmButtonState.
 */
using UnityEngine;
public class TutWaitExchangeTicketButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitExchangeTicketButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitExchangeTicketConfirmButtonState";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Center;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(229, 323, 112, 120);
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
