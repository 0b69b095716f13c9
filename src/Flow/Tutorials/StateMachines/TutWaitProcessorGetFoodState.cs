/*
 * Waits on a small center-anchored area at (-160, 252), size 58×98, with a downward arrow. Its
 * next step is TutWaitProcessorBonusOkButtonState, so these two wait steps run back to back.
 */
using UnityEngine;

public class TutWaitProcessorGetFoodState : TutWaitActionState {

    public TutWaitProcessorGetFoodState() {}
  
    public override string GetState() {
		// The log runs on each GetState call when debugging.
		if (Global.IsDebug) Debug.Log("State: TutWaitProcessorGetFoodState");
		return "TutWaitProcessorGetFoodState"; }
    public override string GetNextState() {
		return "TutWaitProcessorBonusOkButtonState"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){ return new Rect(-160f, 252f, 58f, 98f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }

}
