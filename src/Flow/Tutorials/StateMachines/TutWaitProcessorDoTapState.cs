/*
 * Waits on a center-anchored area at (0, -17), size 196×112, with a downward arrow. The next step
 * is TutGuideProcessor4State, which is also where TutWaitProcessorFirstFoodTapState leads.
 */
using UnityEngine;

public class TutWaitProcessorDoTapState : TutWaitActionState {

    public TutWaitProcessorDoTapState() {}
  
    public override string GetState() {
		// The log runs only when Global.IsDebug is set.
		if (Global.IsDebug) Debug.Log("Sate: TutWaitProcessorDoTapState");
		return "TutWaitProcessorDoTapState"; }
    public override string GetNextState() {
		return "TutGuideProcessor4State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){ return new Rect(0f, -17f, 196f, 112f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }

}
