/*
 * Waits for a tap on a bottom-anchored area at (193, 221), size 234×122. Touch input is locked
 * while it waits, and the arrow appears only 0.3 s after the step starts. Finishing unlocks touch,
 * and the flow moves to TutGuideFarm1State.
 */
using UnityEngine;
using System.Collections;

public class TutWaitInstantGrowOkState : TutWaitActionState {

    public TutWaitInstantGrowOkState() {}
  
    public override string GetState() { return "TutWaitInstantGrowOkState"; }
    public override string GetNextState() { return "TutGuideFarm1State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(193f, 221f, 234f, 122f); }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    /// <summary>
    /// The arrow starts hidden so that OnStartState can show it after the delay.
    /// </summary>
    protected override bool IsShowArrow() { return false; }
    
	/// <summary>
	/// This runs after the base StartState has placed the shield.
	/// </summary>
	protected override IEnumerator OnStartState()
    {
		// Lock touch controller
		TouchController.Instance.enabled = false;
		
		// Wait 0.3 second before display hand icon.
		yield return new WaitForSeconds(0.3f);
		ShowArrowManual();
		
		yield return null;
	}
	
	/// <summary>
	/// Touch is re-enabled only here, so TouchController stays disabled until this step is finished
	/// through SetFinishState.
	/// </summary>
	protected override IEnumerator OnFinishState()
	{
		// Unlock touch controller
		TouchController.Instance.enabled = true;
		
		yield return null;
	}
	
}
