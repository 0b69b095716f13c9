/*
 * Waits on a bottom-anchored 128×128 area at (-131, 164), with a downward arrow, and then goes to
 * TutGuideProcessor1State. The warehouse menu step uses the mirrored x of 131.
 */
using UnityEngine;

public class TutWaitProcessorMenuButtonState : TutWaitActionState {

    public TutWaitProcessorMenuButtonState() {}
  
    public override string GetState() { return "TutWaitProcessorMenuButtonState"; }
    public override string GetNextState() {
		return "TutGuideProcessor1State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(-131f, 164f, 128f, 128f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
}
