/*
 * Wait step that targets a 230 by 118 rectangle at (0, -328) on the center anchor with a downward
 * arrow, then hands off to TutGuideExchange3State.
 */
using UnityEngine;

public class TutWaitBonusOkButtonState : TutWaitActionState {
	
	public override string GetState()
	{
		return "TutWaitBonusOkButtonState";
	}
	
	public override string GetNextState()
	{
		return "TutGuideExchange3State";
	}
	
	protected override UIAnchor.Side GetAnchor()
	{
		return UIAnchor.Side.Center;
	}

	protected override Rect GetRect()
	{
		return new Rect(0, -328, 230, 118);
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
