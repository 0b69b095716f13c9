/*
 * Waits on a bottom-anchored area at (-228, 260), size 140×128, with a downward arrow, and then
 * hands over to TutWaitWarehouseMenuButtonState. The area is the House1Tap rectangle moved 94
 * units lower.
 */
using UnityEngine;

public class TutWaitProcessorMenuButtonCloseState : TutWaitActionState {

    public TutWaitProcessorMenuButtonCloseState() {}
  
    public override string GetState() { return "TutWaitProcessorMenuButtonCloseState"; }
    public override string GetNextState() { return "TutWaitWarehouseMenuButtonState"; }
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(-228f, 260f, 140f, 128f); }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
}
