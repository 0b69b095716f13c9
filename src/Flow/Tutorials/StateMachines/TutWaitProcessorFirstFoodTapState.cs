/*
 * Waits on a tall center-anchored area at (0, -23), size 190×296, with a downward arrow. It then
 * moves on to TutGuideProcessor4State, the same next step as TutWaitProcessorDoTapState.
 */
using UnityEngine;

public class TutWaitProcessorFirstFoodTapState : TutWaitActionState {

    public TutWaitProcessorFirstFoodTapState() {}
  
    public override string GetState() {
		// The log runs on each GetState call when debugging.
		if (Global.IsDebug) Debug.Log("Now state:TutWaitProcessorFirstFoodTapState");
		return "TutWaitProcessorFirstFoodTapState"; }
    public override string GetNextState() {
		return "TutGuideProcessor4State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){ return new Rect(0f, -23f, 190f, 296f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }

}
