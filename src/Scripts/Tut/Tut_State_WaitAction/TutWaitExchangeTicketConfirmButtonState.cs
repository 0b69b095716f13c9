/*
 * Wait step that targets a 234 by 122 rectangle at (193, 221) on the bottom anchor with a downward
 * arrow, then hands off to TutWaitBonusOkButtonState.
 */
using UnityEngine;
public class TutWaitExchangeTicketConfirmButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitExchangeTicketConfirmButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutWaitBonusOkButtonState";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Bottom;
	}
	
	protected override Rect GetRect()
	{
		return new Rect(193, 221, 234, 122);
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
