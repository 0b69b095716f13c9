/*
 * Waits on a center-anchored area at (-160, 262), size 136×160, with a downward arrow. The next
 * step depends on the processor window's state.
 */
using UnityEngine;

public class TutWaitProcessorInstantTapState : TutWaitActionState {

    /// <summary>
    /// Exposes the name so other code can compare against it without an instance.
    /// </summary>
    public const string STATE = "TutWaitProcessorInstantTapState";

    public TutWaitProcessorInstantTapState() {}
  
    public override string GetState() {
		if (Global.IsDebug) Debug.Log("State:TutWaitProcessorInstantTapState");
		return STATE;
	}
    public override string GetNextState() {
		// If the window exists and is not processing, the flow goes to TutGuideProcessor5State.
		// Otherwise, including when the window is null, it goes to TutWaitProcessorTicketTapState
		// first. The base Init stores the result as it is at start, while a direct call checks
		// again.
		if (ProcessorWindowController.Instance!=null && !ProcessorWindowController.Instance.isProcessing()) {
			return "TutGuideProcessor5State";
		} else {
			return "TutWaitProcessorTicketTapState";
		}
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){ return new Rect(-160f, 262f, 136f, 160f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
}
