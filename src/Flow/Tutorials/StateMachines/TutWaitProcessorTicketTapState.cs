/*
 * Waits on the same bottom-anchored 234×122 area as the instant-grow step, then goes to
 * TutGuideProcessor5State. Unlike that step, it leaves touch input enabled and delays the arrow by
 * 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class TutWaitProcessorTicketTapState : TutWaitActionState {

    public TutWaitProcessorTicketTapState() {}
  
    public override string GetState() {
		if (Global.IsDebug) Debug.Log("State: TutWaitProcessorTicketTapState");
		return "TutWaitProcessorTicketTapState"; }
    public override string GetNextState() {
		return "TutGuideProcessor5State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(193f, 221f, 234f, 122f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    /// <summary>
    /// Hidden at start so the delayed ShowArrowManual call is the first time the arrow appears.
    /// </summary>
    protected override bool IsShowArrow() { return false; }
    
	protected override IEnumerator OnStartState()
    {
		// Wait 0.6 second before display hand icon.
		yield return new WaitForSeconds(0.6f);
		ShowArrowManual();
	}
}
