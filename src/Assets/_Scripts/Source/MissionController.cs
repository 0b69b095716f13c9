/*
 * Runs the mission screen: `Set` fills each normal slot for the current mission level, then adds,
 * removes or replaces the special item according to `ExchangeManager`. Items make themselves the
 * current choice by writing `selectedItem` through the static `Instance`, so `Awake` must run
 * before any item is used. The exchange and ticket buttons read `selectedItem` and check it
 * through `DataLogic`. They then run a short slide animation guarded by `isFlying`, perform the
 * exchange, and call the item's `SetFinished` so it loads its next exchange or removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shared hub for the normal slots and the special item, which call back into it for selection, the
/// require-food row and the exchange button.
/// </summary>
public class MissionController : SSController
{
	[SerializeField]
	private GameObject specialPrefab;
	[SerializeField]
	private Transform normalContainer;
	[SerializeField]
	private Transform specialContainer;
	[SerializeField]
	private UIImageButton exchangeButton;
	[SerializeField]
	private UISprite exchangeButtonLabel;
	/// <summary>
	/// `Awake` records the positions of entries 0 to 2 only, and `ResetPossitionReqFoods` pairs
	/// each entry with that record by index, so this array is expected to hold exactly three items.
	/// </summary>
	public MissionRequireFood[] requireFood;
	public GameObject unlockHeader;
	public GameObject lockHeader;
	public UILabel lockText;
	public UIPanel uiPanel;
	public MissionItemNormalController[] normalList;
	[HideInInspector]
	public MissionItemSpecialController specialItem;

	/// <summary>
	/// Controls what currentTap mission was selected
	/// </summary>
	[HideInInspector]
	public MissionItemController selectedItem;

	[SerializeField]
	private GameObject requireFoodRoot;
	/// <summary>
	/// Local positions captured in `Awake`; they are restored in `Set` and after every exchange
	/// animation, so the slide always starts from the same layout.
	/// </summary>
	private Vector3[] requireFoodOgiPos;

	/// <summary>
	/// Set when an exchange animation starts and cleared when its coroutine ends; both buttons
	/// return early while it is set, so one selected item cannot start two exchanges at once.
	/// </summary>
	private bool isFlying = false;

	public static MissionController Instance { get { return _instance; } }

	private static MissionController _instance;
	/// <summary>
	/// Stores the singleton before `Start`, so items can reach `Instance` from their own setup.
	/// </summary>
	void Awake () {
		_instance = this;
		requireFoodOgiPos = new Vector3[]{ requireFood [0].transform.localPosition, requireFood [1].transform.localPosition, requireFood [2].transform.localPosition }; 

	}

	/// <summary>
	/// Seconds that foods 1 and 2 take to slide onto food 0's original position;
	/// `DoMissionAnimation` also waits this long before stopping the tweens.
	/// </summary>
	private const float timeSlide = 0.08f;
	private const float timeFoodFly = 0.7f;


	void Start() {
		TutorialManager.Instance.NextState ();
	}

	/// <summary>
	/// Clears `isFlying` and restores positions first, so a panel reopened during an animation
	/// starts clean. Normal slots are filled before `CheckSpecial`, and `SaveNormalList` runs last
	/// because each slot's `SetData` rewrites its entry in the normal list.
	/// </summary>
	public override void Set (object data) {
		isFlying = false;
		ResetPossitionReqFoods ();
		int currentLevelMission = DataLogic.GetCurrentLevelMission ();
		// update normal mission
		normalContainer.gameObject.SetActive(true);
		foreach (MissionItemNormalController item in normalList) {
			item.SetData (currentLevelMission);
		}

		CheckSpecial ();

		if (!TutorialManager.Instance.IsRunningTutorial) {
			// While a tutorial runs, no slot is selected here.
			normalList [0].Select (); // select the 1st by default
		}

		ExchangeManager.Instance.SaveNormalList ();
		GoogleAnalytics.SendViewScreen("Mission");
	}

	/// <summary>
	/// Calls refresh on all normals
	/// </summary>
	private void RefreshAllNormals () {
		foreach (var item in normalList) {
			item.Refresh ();
		}
	}

	/// <summary>
	/// Called by an item's `Select` right after it sets `selectedItem`, so the calling item is also
	/// unselected here before it switches itself into its selected look.
	/// </summary>
	public void SetUnSelectedAll(){
		foreach (var item in normalList) {
			item.UnSelect();
		}
		if (specialItem != null) {
			specialItem.UnSelect();
		}
	}

	private void ShowMissionNotExistPopup() {
		PopupData data = new PopupData(PopupType.OK,
			string.Empty,
			Localization.instance.Get("special_mission_expired"));
		data.onOkClick += OnMissionNotExistOkClick;
		SSSceneManager.Instance.ShowPopup ("PopupPanel", gameObject, data);
	}

	private void OnMissionNotExistOkClick(){
		SSSceneManager.Instance.HidePopup (true);
	}

	/// <summary>
	/// Button on click
	/// Do exchange
	/// </summary>
	public void OnExchangeClick(){
		// With nothing selected, for example right after a special item is finished, the
		// expired-mission popup is shown instead.
		if (selectedItem == null) {
			SoundManager.Instance.SE ("se9");
			ShowMissionNotExistPopup ();
			return;
		}
		if(isFlying){
			return;
		}

		// Codes handled here: 0 or above means the exchange can go ahead, -1 means food is
		// lacking, and -2 means the warehouse is full. Any other negative value does nothing.
		int state = DataLogic.CanDoExchangeEx (selectedItem.exchangeData);
		if(state >= 0){
			isFlying = true;
			StartCoroutine(DoNomalMissionAnimation());
		} else if(state == -1){
			SSPopup.ShowPopup (Localization.instance.Get("not_enought_food"));
		} else if(state == -2){
			GamePopup.ShowFullWareHouse();
		}
	}

	/// <summary>
	/// Button on click
	/// Ask user use ticket to exchange
	/// </summary>
	public void OnTicketClick(){
		// The tutorial step is completed on every click, including clicks ignored below while an
		// animation runs.
		TutorialManager.Instance.SetFinishCurrentAndWaitNextState ();

		if (isFlying) {
			return;
		}

		if (selectedItem != null) {
			string atlas = "character_mission";
			string message = Localization.instance.Get ("confirm_want_use_ticket_to_exchange");
			DExchange exchange = selectedItem.exchangeData;
			// A selected special item only changes the popup's atlas and text; the ticket cost
			// still comes from `selectedItem.exchangeData`.
			if (null != specialItem && specialItem.isSelected) {
				atlas = "charactor_specialfood";
				message = Localization.instance.Get("confirm_want_use_ticket_to_exchange_specialfood");
			}
			GamePopup.ShowConfirm (message,
				Localization.instance.Get ("use_to_exchange"),
				atlas,
				"icon_ticket",
				selectedItem.exchangeData.require_ticket,
				OnTicketConfirmOk,
				HideType.IMMEDIATE_IF_OK_SELECTED, null, OnTicketConfirmShow);
		} else {
			SoundManager.Instance.SE ("se9");
			ShowMissionNotExistPopup ();
		}
	}

	/// <summary>
	/// Checks tickets and warehouse space again when OK is pressed; `DoExchangeByTicket` checks a
	/// third time once the animation has finished.
	/// </summary>
	private void OnTicketConfirmOk(object obj){
		TutorialManager.Instance.SetFinishCurrentAndWaitNextState ();
		if(selectedItem == null){
			return;
		}

		DExchange exchange = selectedItem.exchangeData;
		// check available ticket
		if (DataLogic.UserTicket >= exchange.require_ticket) {
			// food space
			bool canAddFood = DataLogic.CanAddToWareHouse(exchange.get_food_id, exchange.get_food_quantity);
			if(canAddFood) {
				isFlying = true;
				StartCoroutine(DoTicketMissionAnimation());
			} else {
				GamePopup.ShowFullWareHouse();
			}
		} else {
			// not enough ticket
			SoundManager.Instance.SE("se9");
			GamePopup.ShowNotEnoughtTicketPopup(exchange.require_ticket);
		}
	}
		
	/// <summary>
	/// The exchange runs only after the slide has finished. `SetFinished(true)` then lets the item
	/// load its next exchange, or destroy itself if it is the special item. `isFlying` is cleared
	/// only after that, so a click cannot reach a half-updated item.
	/// </summary>
	private IEnumerator DoNomalMissionAnimation(){
		yield return StartCoroutine(DoMissionAnimation());
		DoNomalMisison (ref selectedItem);
		selectedItem.SetFinished(true);
		isFlying = false;
		ResetPossitionReqFoods ();
	}
	private IEnumerator DoTicketMissionAnimation(){
		yield return StartCoroutine(DoMissionAnimation());
		DoTicketMission (ref selectedItem);
		selectedItem.SetFinished(true);
		isFlying = false;
		ResetPossitionReqFoods ();
	}

	/// <summary>
	/// Each tween is stopped before its position is restored, so a running tween cannot move the
	/// food back afterwards.
	/// </summary>
	private void ResetPossitionReqFoods(){
		for(int i = 0; i < requireFood.Length; i++){
			GameObject reqMissionFood = requireFood[i].gameObject;
			TweenSimple.Stop (reqMissionFood);
			reqMissionFood.transform.localPosition = requireFoodOgiPos[i];
		}
	}

	/// <summary>
	/// Slides foods 1 and 2 onto food 0's recorded position over `timeSlide`, stops all three
	/// tweens, then waits one more frame before the caller performs the exchange.
	/// </summary>
	private IEnumerator DoMissionAnimation() {

		TweenSimple.BeginByTime(requireFood[1].gameObject, requireFoodOgiPos[0], timeSlide, TweenSimple.EaseType.Linear, null, null, TweenSimple.CurveType.BezierCurve);
		TweenSimple.BeginByTime(requireFood[2].gameObject, requireFoodOgiPos[0], timeSlide, TweenSimple.EaseType.Linear, null, null, TweenSimple.CurveType.BezierCurve);
		yield return new WaitForSeconds(timeSlide);
		for(int i = 0; i < requireFood.Length; i++){
			TweenSimple.Stop (requireFood [i].gameObject);
		}

		yield return null;
	}

	private void OnTicketConfirmShow(){
		TutorialManager.Instance.NextState ();
	}

	/// <summary>
	/// Decision table. With no `lastExchange`, nothing happens. If no item is shown and a special
	/// exists, one is added. If an item is shown and no special exists, it is deleted. If an item
	/// is shown, a special exists and `newFlag` is set, the item is rebuilt.
	/// </summary>
	public void CheckSpecial() {
		if (ExchangeManager.Instance.lastExchange == null) {
			return;
		}

		bool isExistSpecial = ExchangeManager.Instance.IsExistSpecial ();

		if (specialItem == null) {
			if (isExistSpecial) {
				AddSpecial ();
			}
		} else {
			if (!isExistSpecial) {
				DeleteSpecial ();
			} else {
				if (ExchangeManager.Instance.newFlag) {
					ReplaceSpecial ();
				}
			}
		}
	}

	/// <summary>
	/// Builds the special item under `specialContainer` and fills it from
	/// `ExchangeManager.lastExchange`.
	/// </summary>
	private void CreateSpecial() {
		GameObject go = Instantiate (specialPrefab) as GameObject;
		TransUtil.ResetTransform (go.transform, specialContainer);
		specialItem = go.GetComponent<MissionItemSpecialController> ();
		specialItem.SetData ();
	}

	/// <summary>
	/// Clearing `newFlag` stops later `CheckSpecial` calls from rebuilding the item again.
	/// </summary>
	private void AddSpecial() {
		if (specialItem == null) {
			CreateSpecial ();
			ExchangeManager.Instance.newFlag = false;
		}
	}

	private void DeleteSpecial() {
		if (specialItem != null) {
			Destroy (specialItem.gameObject);
			specialItem = null;
			ExchangeManager.Instance.newFlag = false;
		}
	}

	/// <summary>
	/// `DeleteSpecial` nulls `specialItem`, which lets `AddSpecial` pass its null check and create
	/// a fresh item.
	/// </summary>
	private void ReplaceSpecial() {
		DeleteSpecial ();
		AddSpecial ();
	}

	#region DoMission
	/// <summary>
	/// Do mission by ticket
	/// </summary>
	/// <param name="itemCtrl">Item ctrl.</param>
	private void DoTicketMission(ref MissionItemController itemCtrl){
		DExchange exchangeData = itemCtrl.exchangeData;
		int collectedWorkerProgressBefore = DataLogic.WorkerCollectedProgress ();
		// Codes: 0 means the warehouse is full and -1 means tickets are lacking. Every other value
		// counts as success and is passed to `MissionComplete`.
		int state = DataLogic.DoExchangeByTicket (exchangeData, null != specialItem && specialItem.isSelected);

		if(state == 0){
			SoundManager.Instance.SE ("se9");
			GamePopup.ShowFullWareHouse();
		} else if(state == -1){
			SoundManager.Instance.SE ("se9");
			GamePopup.ShowNotEnoughtTicketPopup(exchangeData.require_ticket);
		} else {
			SoundManager.Instance.SE ("se6");
			MissionComplete(ref itemCtrl, exchangeData, state);
			if (!TutorialManager.Instance.IsRunningTutorial) {
				GoogleAnalytics.SendEvent("Mission", "Do Mission ticket", string.Empty, exchangeData.id);
			}

			// Progress is measured before and after the exchange, so the completed popup shows
			// only on the exchange that reaches 100. For example, 95 before and 100 after shows
			// it; 100 before skips it.
			if (collectedWorkerProgressBefore < 100) {
				collectedWorkerProgressBefore = DataLogic.WorkerCollectedProgress ();
				if (collectedWorkerProgressBefore == 100) {
					GamePopup.ShowCompletedPopup (Global.NoteTab.Worker, "character");
				}
			}
		}
	}

	public bool DoNomalMisison(ref MissionItemController itemCtrl) {
		DExchange exchangeData = itemCtrl.exchangeData;
		int new_food_id;
		// Codes: 1 means success, -2 means success with a new food, and 0 means the warehouse is
		// full. Any other value means food is lacking. The method returns true only on the two
		// success codes.
		int state = DataLogic.DoExchange(exchangeData, out new_food_id, null != specialItem && specialItem.isSelected);
		if(state == 1){
			MissionComplete(ref itemCtrl, exchangeData, state);
			return true;
		}else if(state == 0){
			// full warehouse
			GamePopup.ShowFullWareHouse();
			return false;
		} else if (state == -2) { // complete, new food
			MissionComplete(ref itemCtrl, exchangeData, state);
			return true;
		} else {
			SoundManager.Instance.SE ("se9");
			if(Global.IsDebug){
				Debug.Log (" not enought food xx");
			}

			SSPopup.ShowPopup(Localization.instance.Get ("not_enought_food"));
			return false;
		}
	}

	/// <summary>
	/// Starts the food fly for the exchange's reward. `isNew` is true only when the code is -2, in
	/// either the normal or the ticket path.
	/// </summary>
	private void MissionComplete(ref MissionItemController itemCtrl, DExchange exchangeData, int state) {
		if (itemCtrl != null) {
			int id = exchangeData.get_food_id;
			bool isNew = (state == -2); // specific defind

			FoodFly.Begin (id, isNew, "GetSmokeEffect");
		}
	}

	/// <summary>
	/// Opens the warehouse scene with "bgm4" only when a scene manager instance exists.
	/// </summary>
	private void OnGoWareHouseClick(){
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowSceneLevel0("WareHousePanel",
				gameObject, "bgm4");
		}
	}
		
	#endregion

	/// <summary>
	/// Keeps the label sprite in step with the button state; the special item calls this with the
	/// result of its food check.
	/// </summary>
	public void EnableExchangeButton(bool is_enable) {
		exchangeButton.isEnabled = is_enable;
		if(is_enable){
			exchangeButtonLabel.spriteName = "label_exchange";
		}else{
			exchangeButtonLabel.spriteName = "label_exchange_disable";
		}
	}
}
