/*
 * Waits on the bottom-anchored 234×122 area at (193, 221), then goes to TutGuideWarehouse3State.
 * Warehouse dragging is off for the whole step, and the arrow appears after 0.6 s.
 */
using UnityEngine;
using System.Collections;

public class TutWaitWarehouseConfirmOkTap2State : TutWaitActionState {

    public TutWaitWarehouseConfirmOkTap2State() {}
  
    public override string GetState() {
		return "TutWaitWarehouseConfirmOkTap2State";
	}
    public override string GetNextState() {
		return "TutGuideWarehouse3State";
	}
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    protected override Rect GetRect(){ return new Rect(193f, 221f, 234f, 122f);  }
    protected override ArrowDirection GetArrowDirection(){ return ArrowDirection.DOWN; }
    protected override bool IsShowArrow() { return false; }
    
	protected override IEnumerator OnStartState()
    {
		// Dragging stays disabled until OnFinishState turns it on again, so any way out of this
		// step must pass through SetFinishState.
		WareHouseDrapManager.SetEnable(false);
		
		// Wait 0.6 second before display hand icon.
		yield return new WaitForSeconds(0.6f);
		ShowArrowManual();
	}
	protected override IEnumerator OnFinishState()
	{
		WareHouseDrapManager.SetEnable(true);
		yield return null;
	}
}
