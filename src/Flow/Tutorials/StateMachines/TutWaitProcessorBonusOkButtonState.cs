/*
 * Waits on a center-anchored area at (0, -305), size 230×118, with a downward arrow, and then
 * leads to TutGuideProcessor6State. It has no start or finish hook beyond the base behaviour.
 */
using UnityEngine;

public class TutWaitProcessorBonusOkButtonState : TutWaitActionState {

    public TutWaitProcessorBonusOkButtonState() {}
  
    public override string GetState() {
		// The log is written on every call, including the one made by the base Init.
		if (Global.IsDebug) Debug.Log("State: TutWaitProcessorBonusOkButtonState");
		return "TutWaitProcessorBonusOkButtonState"; }
    public override string GetNextState() {
		return "TutGuideProcessor6State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){ return new Rect(0f, -305f, 230f, 118f);}
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }

}
