/*
 * Waits on a bottom-anchored area 166×131 at the fixed position (200, 347), then goes to
 * TutWaitWarehouseConfirmOkTap2State. Unlike the first OK step, y does not depend on the scene
 * layout. Warehouse dragging is disabled while it runs.
 */
using UnityEngine;
using System.Collections;

public class TutWaitWarehouseOkTap2State : TutWaitActionState {

    public TutWaitWarehouseOkTap2State() {}
  
    public override string GetState() {
		if (Global.IsDebug) Debug.Log("State: TutWaitWarehouseOkTap1State");
		return "TutWaitWarehouseOkTap2State";
	}
    public override string GetNextState() {
		return "TutWaitWarehouseConfirmOkTap2State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ 
		const float offset = 347f;
		
		return new Rect(200, offset, 166f, 131f);  
	}
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
	
	protected override IEnumerator OnStartState()
	{
		// Dragging stays disabled until OnFinishState turns it on again.
		WareHouseDrapManager.SetEnable(false);
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		WareHouseDrapManager.SetEnable(true);
		yield return null;
	}
    protected override bool IsShowArrow() { return true; }
}
