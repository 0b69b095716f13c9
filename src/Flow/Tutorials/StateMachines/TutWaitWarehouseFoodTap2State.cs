/*
 * Waits on a center-anchored area at (-225, 280), size 130×99, with a downward arrow shown at
 * once. Warehouse dragging is turned off at start and on at finish, and the next step is
 * TutWaitWarehouseOkTap2State.
 */
using UnityEngine;
using System.Collections;

public class TutWaitWarehouseFoodTap2State : TutWaitActionState {

    public TutWaitWarehouseFoodTap2State() {}
  
    public override string GetState() {
		if (Global.IsDebug) Debug.Log("State: TutWaitWarehouseFoodTap1State");
		return "TutWaitWarehouseFoodTap2State";
	}
    public override string GetNextState() {
		return "TutWaitWarehouseOkTap2State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Center; }
    protected override Rect GetRect(){		return new Rect(-225f, 280f, 130f, 99f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return true; }
	
	protected override IEnumerator OnStartState()
	{
		// Turned off after the shield and arrow are placed, because the base StartState runs
		// first.
		WareHouseDrapManager.SetEnable(false);
		yield return null;
	}
	
	protected override IEnumerator OnFinishState()
	{
		WareHouseDrapManager.SetEnable(true);
		yield return null;
	}
}
