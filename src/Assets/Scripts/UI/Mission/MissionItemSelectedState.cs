/*
 * Selected state for a mission item: it marks the item with a frame and a highlighted background
 * and fills the shared MissionController headers. With exchange data, it lists the required foods
 * against the user's stock and enables the exchange button only when every requirement is met.
 * Without exchange data, it shows the lock header with the text on how to get the food. EndState
 * hides the frame, both headers and the new icon, and it resets the background.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionItemSelectedState : MissionItemState
{
	#region implemented abstract members of MissionItemState
	public override void StartState ()
	{
		Refresh ();
		mHost.background.spriteName = "bg_vegetable_on";
	}
	
	public override void EndState ()
	{
		mHost.selectFrame.SetActive (false);
		MissionController.Instance.unlockHeader.SetActive (false);
		MissionController.Instance.lockHeader.SetActive (false);
		mHost.background.spriteName = "bg_vegetable";
		mHost.newIcon.SetActive (false);
	}
	
	public override string GetNameState ()
	{
		return "MissionItemSelectedState";
	}

	public override void Refresh ()
	{
		mHost.selectFrame.SetActive (true);
		if (mHost.exchangeData != null) {
			mHost.SetIconAndName (mHost.exchangeData.get_food_id);
			List<int> requireFoodList = mHost.exchangeData.require_food_list;
			List<int> requireFoodQuantityList = mHost.exchangeData.require_food_list_quantity;

			MissionController.Instance.unlockHeader.SetActive (true);

			bool checkEnough = true;
			int i = 0;
			for (i = 0; i < requireFoodList.Count; i++) {
				int userQuantity = DataLogic.GetFoodQuantity (requireFoodList [i]);
				MissionController.Instance.requireFood [i].Set (requireFoodList [i], requireFoodQuantityList [i], userQuantity);
				MissionController.Instance.requireFood [i].gameObject.SetActive (true);
				if (userQuantity < requireFoodQuantityList [i]) {
					checkEnough = false;
				}
			}

			// i continues from the last filled slot, so with two required foods only slot 2 is
			// hidden.
			for (; i < 3; i++) {
				MissionController.Instance.requireFood [i].gameObject.SetActive (false);
			}

			// The new icon shows while the reward food has not yet been obtained.
			bool showNew = !DataLogic.IsGettedFood(mHost.exchangeData.get_food_id);
			mHost.newIcon.SetActive(showNew);
			MissionController.Instance.EnableExchangeButton (checkEnough);
		} else {
			int foodSlotId = mHost.slotId + 1;
			int foodId = DExchangeTable.GetFoodId (foodSlotId);
			DFood food = DFoodTable.GetFood (foodId);
			MissionController.Instance.lockHeader.SetActive(true);
			MissionController.Instance.lockText.text = food.how_to_get_mission;
		}
	}
	#endregion
}
