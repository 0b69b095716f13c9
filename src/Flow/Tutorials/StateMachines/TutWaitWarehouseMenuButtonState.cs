/*
 * Waits on a bottom-anchored 128×128 area at (131, 164), with a downward arrow, and then goes to
 * TutGuideWarehouse1State. It mirrors the processor menu button step at x -131.
 */
using UnityEngine;

public class TutWaitWarehouseMenuButtonState : TutWaitActionState {

    public TutWaitWarehouseMenuButtonState() {}
  
    public override string GetState() {
		// The log is written only in debug builds of the flag.
		if (Global.IsDebug) Debug.Log("State: TutWaitWarehouseMenuButtonState");
		return "TutWaitWarehouseMenuButtonState"; }
    public override string GetNextState() {
		return "TutGuideWarehouse1State";
	}

    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(131f, 164f, 128f, 128f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
}
