/*
 * Lock state for a mission item: it dims the icon and shows the lock and the food for its slot.
 * Ending it hides the lock icon and the shared lock header.
 */
using UnityEngine;

public class MissionItemLockState : MissionItemState
{
	#region implemented abstract members of MissionItemState

	public override void StartState ()
	{
		mHost.icon.color = new Color (0.25f, 0.25f, 0.25f, 1.0f);
		mHost.lockIcon.SetActive (true);
		mHost.selectFrame.SetActive (false);
		mHost.newIcon.SetActive (false);
		// Slot 0 maps to food slot 1.
		int foodSlotId = mHost.slotId + 1;
		int foodId = DExchangeTable.GetFoodId (foodSlotId);
		mHost.SetIconAndName (foodId);
	}

	public override void EndState ()
	{
		mHost.lockIcon.SetActive (false);
		MissionController.Instance.lockHeader.SetActive (false);
	}

	public override string GetNameState ()
	{
		return "MissionItemLockState";
	}

	#endregion

}
