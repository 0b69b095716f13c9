/*
 * Waits on a bottom-anchored area 166×131 at x 200, with a downward arrow, then goes to
 * TutWaitWarehouseConfirmOkTap1State. Its y follows the scene layout, and warehouse dragging is
 * off during the step.
 */
using UnityEngine;
using System.Collections;

public class TutWaitWarehouseOkTap1State : TutWaitActionState {

    public TutWaitWarehouseOkTap1State() {}
  
    public override string GetState() {
		if (Global.IsDebug) Debug.Log("State: TutWaitWarehouseOkTap1State");
		return "TutWaitWarehouseOkTap1State";
	}
    public override string GetNextState() {
		return "TutWaitWarehouseConfirmOkTap1State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    /// <summary>
    /// The y is read on each call: the local y of the first AutoFixCenterPossition under the
    /// current level-0 scene, plus 535. For example, a local y of -200 gives 335. StartState and
    /// ShowArrowManual each call this, and both get the position as it is at that moment.
    /// </summary>
    protected override Rect GetRect(){
		const float offset = 535f;
		AutoFixCenterPossition af = SSSceneManager.Instance.currentSceneLevel0.GetComponentInChildren<AutoFixCenterPossition>();
		return new Rect(200f, af.transform.localPosition.y + offset, 166f, 131f);
	}
	
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
    
	
	protected override IEnumerator OnStartState()
	{
		// Dragging is turned on again in OnFinishState.
		WareHouseDrapManager.SetEnable(false);
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		WareHouseDrapManager.SetEnable(true);
		yield return null;
	}
	
}
