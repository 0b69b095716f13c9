/*
 * Waits on a bottom-anchored area at (-228, 354), size 140×128, with a downward arrow, then goes
 * to TutGuideProcessor3State. There is no debug log and no hook.
 */
using UnityEngine;

public class TutWaitProcessorHouse1TapState : TutWaitActionState {

    public TutWaitProcessorHouse1TapState() {}
  
    public override string GetState() {
		return "TutWaitProcessorHouse1TapState";
	}
    public override string GetNextState() {
		return "TutGuideProcessor3State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(-228f, 354f, 140f, 128f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
}
