/*
 * The time-limited special mission item, built from `ExchangeManager.lastExchange` with a
 * countdown. Selecting it fills the controller's shared require-food row and the exchange button.
 * Finishing it marks the exchange done, destroys the item and moves the selection to normal slot
 * 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionItemSpecialController : MissionItemController
{
	[SerializeField]
	private AutoCountDown countDownTime;
	[SerializeField]
	private UILabel quantityLabel;

	public bool isSelected;

	/// <summary>
	/// `SetUnSelectedAll` calls this item's own `UnSelect` (it is `specialItem`), which hides the
	/// header and clears `isSelected`. For that reason the header is shown again in
	/// `SetRequireFood`, and `isSelected` is set last.
	/// </summary>
	public override void Select() {
		MissionController.Instance.selectedItem = this;
		MissionController.Instance.SetUnSelectedAll ();
		base.Select ();
		MissionController.Instance.EnableExchangeButton(IsEnoughFood());
		SetRequireFood ();
		background.spriteName = "bg_vegetable_on";
		MissionController.Instance.uiPanel.Refresh();
		isSelected = true;
	}

	public override void UnSelect() {
		MissionController.Instance.unlockHeader.SetActive (false);
		background.spriteName = "bg_vegetable";
		base.UnSelect ();
		isSelected = false;
	}

	/// <summary>
	/// `specialItem` is nulled before slot 0 is selected, so that selection's `SetUnSelectedAll` no
	/// longer touches this object.
	/// </summary>
	public override void SetFinished(bool b) {
		SoundManager.Instance.SE ("se8");
		if (b) {
			ExchangeManager.Instance.SetDone ();
			MissionController.Instance.specialItem = null;
			MissionController.Instance.normalList [0].Select ();
			Destroy (this.gameObject);
		}
	}


	public void SetData() {
		DExchangeSpecialSave d = ExchangeManager.Instance.lastExchange;
		exchangeData = d;
		selectFrame.SetActive (false);
		SetIconAndName (exchangeData.get_food_id);
		quantityLabel.text = "x" + exchangeData.get_food_quantity.ToString ();
		countDownTime.StartCountDown (d.startTime, d.limit_time);
	}

	private void SetRequireFood(){
		List<int> ids = exchangeData.require_food_list;
		List<int> quantities = exchangeData.require_food_list_quantity;
		MissionController.Instance.unlockHeader.SetActive(true);
		// Hides all three food slots, then shows one per required food; `ids` and `quantities` are
		// parallel lists.
		for (int i = 0; i < 3; i++) {
			MissionController.Instance.requireFood[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < ids.Count; i++) {
			MissionController.Instance.requireFood[i].gameObject.SetActive(true);
			MissionController.Instance.requireFood[i].Set(ids[i], quantities[i], DataLogic.GetFoodQuantity(ids[i]));
		}
	}

	/// <summary>
	/// Returns false on the first shortfall; for example, a need of 2 with only 1 held gives false.
	/// Without exchange data it also returns false.
	/// </summary>
	private bool IsEnoughFood() {
		if (exchangeData != null) {
			List<int> ids = exchangeData.require_food_list;
			List<int> quantities = exchangeData.require_food_list_quantity;
			for (int i = 0; i < ids.Count; i++) {
				if (DataLogic.GetFoodQuantity(ids[i]) < quantities[i]) {
					return false;
				}
			}

			return true;
		}
		return false;
	}
}
