/*
 * One normal mission slot whose look is driven by a `MissionItemState` component, added by type
 * name and swapped in `ChangeToState`. `SetData` and `SetFinished` pick the slot's exchange from
 * `DExchangeTable` using key `slotId + 1` and record its id in `ExchangeManager`'s normal list.
 * Selection goes through `MissionController.Instance`, which unselects every other slot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class represent for one of 6 missions (not special mission)
/// </summary>
public class MissionItemNormalController : MissionItemController
{
	public int slotId;
	public GameObject checkEnoughIcon;
	public GameObject lockIcon;
	public GameObject newIcon;

	private MissionItemState currentState;

	/// <summary>
	/// Asking for the current state only refreshes it. Otherwise the old state's `EndState` runs
	/// before the new one's `StartState`, and the old component is destroyed last. `stateName` must
	/// name a `MissionItemState` subclass for the cast to succeed.
	/// </summary>
	void ChangeToState(string stateName){
		// first, compare with the exists one
		if (currentState != null && currentState.GetNameState () == stateName) {
			Refresh ();
			return;
		}

		MissionItemState ogiState = currentState;
		if (ogiState != null) {
			ogiState.EndState ();
		}

		// then, create the new state
		Component state = this.gameObject.AddComponent (stateName);
		currentState = (MissionItemState)state;
		currentState.SetHost (this);
		currentState.StartState ();
		
		// finally, destroy the old one
		if (ogiState != null) {
			Destroy (ogiState);
		}
	}

	public void ChangeToLockState(){
		this.ChangeToState ("MissionItemLockState");
	}
	public void ChangeToUnlockState(){
		this.ChangeToState ("MissionItemUnlockState");
	}
	public void ChangeToSelectedState() {
		// When this slot is already selected, nothing changes, so `selectedItem` and the panel are
		// left as they are.
		if (currentState == null || currentState.GetNameState () != "MissionItemSelectedState") {
			MissionController.Instance.selectedItem = this;
			// This slot is unselected too, moving it briefly to its unlock or lock state before
			// the selected state replaces it.
			MissionController.Instance.SetUnSelectedAll ();
			this.ChangeToState ("MissionItemSelectedState");
			MissionController.Instance.uiPanel.Refresh ();
		}
	}

	public void ChangeToUnSelectedState() {
		int currentLevelMission = DataLogic.GetCurrentLevelMission ();
		bool isUnlock = IsUnlock(currentLevelMission);
		if (isUnlock) {
			// An unlocked slot without exchange data keeps its current state.
			if (exchangeData == null) {
				return;
			}
			ChangeToUnlockState();
		} else {
			ChangeToLockState();
		}
	}

	public void Refresh() {
		if (currentState != null) {
			currentState.Refresh ();
		}
	}

	public override void Select() {
		TutorialManager.Instance.SetFinishCurrentAndNextState ();
		ChangeToSelectedState ();
	}

	public override void UnSelect(){
		ChangeToUnSelectedState ();
	}

	/// <summary>
	/// Reuses the exchange id saved for key `slotId + 1`, for example "1" for slot 0, or asks the
	/// table for a new one. Remove then Add rewrites that key with the chosen id.
	/// </summary>
	public void SetData(int userLevel) {
		bool isUnlock = IsUnlock(userLevel);
		if(isUnlock){
			Dictionary<string, int> normalList = ExchangeManager.Instance.normalList;
			DExchange dataMisison;
			if(!ExchangeManager.Instance.IsExistNormal(slotId + 1)){
				dataMisison = DExchangeTable.GetExchange(slotId + 1, userLevel);
			} else {
				dataMisison = DExchangeTable.GetExchangeById(normalList[(slotId + 1).ToString()]);
			}

			exchangeData = dataMisison;

			ExchangeManager.Instance.RemoveFromNormalList(slotId + 1);
			ExchangeManager.Instance.AddToNormalList(slotId + 1, dataMisison.id);
			ChangeToUnlockState();
		} else {
			ChangeToLockState();
		}
	}

	/// <summary>
	/// Determines whether this instance is unlock, compates with curerentLevel.
	/// </summary>
	/// <returns><c>true</c> if is unlock the specified currentLevel; otherwise, <c>false</c>.</returns>
	/// <param name="currentLevel">Compare with mission.user_level (user_level is userGarde)</param>
	private bool IsUnlock(int currentLevel) {
		// For example, if the table returns 3 for this slot, levels 3 and above unlock it.
		int levelToUnlock = DExchangeTable.GetLevelToUnlock (slotId + 1);
		bool isUnlock = (currentLevel >= levelToUnlock);
		return isUnlock;
	}
	/// <summary>
	/// The sound plays even when `b` is false. On completion, the finished exchange's id is passed
	/// to the table together with the slot and level to choose the next exchange, and that new id
	/// is saved.
	/// </summary>
	public override void SetFinished(bool b) {

		SoundManager.Instance.SE ("se4");

		if (b) { // true = complete exchange
			int level = DataLogic.GetCurrentLevelMission ();
			DExchange newData = null;
			if (exchangeData != null) {
				newData = DExchangeTable.GetExchange (slotId + 1, level, exchangeData.id);
			} else {
				newData = DExchangeTable.GetExchange (slotId + 1, level);
			}
			exchangeData = newData;

			ExchangeManager.Instance.RemoveFromNormalList(slotId + 1);
			ExchangeManager.Instance.AddToNormalList(slotId + 1, newData.id);
			Refresh ();
		}
	}
}
