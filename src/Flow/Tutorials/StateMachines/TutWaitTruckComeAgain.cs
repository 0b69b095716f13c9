/*
 * Ends by itself instead of waiting for a tap. After 1.2 s it shows a localized message and turns
 * the scene shield on. After 3.6 s more the message is hidden, and after another 2 s it asks
 * TutorialManager to finish and advance to TutGuideFarm2State, about 6.8 s in all.
 */
using UnityEngine;
using System.Collections;

public class TutWaitTruckComeAgain : TutWaitActionState
{
	public TutWaitTruckComeAgain()
	{}
  
    public override string GetState() { return "TutWaitTruckComeAgain"; }
    public override string GetNextState() { return "TutGuideFarm2State"; }
    
    protected override UIAnchor.Side GetAnchor(){ return UIAnchor.Side.Bottom; }
    /// <summary>
    /// A 1×1 mask at the origin, with no arrow.
    /// </summary>
    protected override Rect GetRect(){ return new Rect(0, 0, 1, 1); }
	protected override bool IsShowArrow() { return false; }
    
	protected override IEnumerator OnStartState()
	{
		yield return new WaitForSeconds(1.2f);
		
		GameUIController.Instance.ShowTutorialMessage(Localization.instance.Get("please_wait_truck_come"));
		SSSceneManager.Instance.ShieldOn(true);
		
		yield return new WaitForSeconds(3.6f);
		GameUIController.Instance.HideTutorialMessage();
		
		yield return new WaitForSeconds(2);
		
		// Finishing goes through TutorialManager, which is expected to call back into
		// SetFinishState.
		TutorialManager.Instance.SetFinishCurrentAndNextState();
	}
	
	protected override IEnumerator OnFinishState()
	{
		// The shield is turned off but touch is disabled, and it stays disabled when the flow
		// moves to the next step.
		SSSceneManager.Instance.ShieldOff();
		TouchController.Instance.enabled = false;
		yield return null;	
	}
}
