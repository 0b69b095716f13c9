/*
 * Static helpers that build popup data objects and hand them to SSSceneManager.ShowPopup under
 * named panels, covering confirmations, bonus rewards, level-ups, warehouse and money warnings,
 * events and version notices. Awake stores the component in a static field. The helpers that wire
 * OK buttons to OpenTickerShop or OnGoWareHouseClick go through that field, so a GamePopup must
 * have run Awake in the scene before they are called. Most helpers fill a PopupData subtype, add
 * the caller's callbacks and return nothing.
 */
using UnityEngine;
using System;

public class GamePopup : MonoBehaviour
{

    /// <summary>
    /// Set to the last GamePopup to run Awake; a later instance replaces an earlier one.
    /// </summary>
    static GamePopup _instance;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Bound as the OK callback of the not-enough-ticket popup.
    /// </summary>
    void OpenTickerShop() {
        SSSceneManager.Instance.ShowPopup("TicketShopPanel", this.gameObject, null);
    }

    void OnGoWareHouseClick() {
        if (SSSceneManager.Instance != null) {
            SSSceneManager.Instance.ShowSceneLevel0("WareHousePanel", gameObject, "bgm4", true);
        }       
    }

    /// <summary>
    /// Hiện thông báo xác nhận
    /// </summary>
    public static Coroutine ShowConfirm(string title, string content, string personImage, string coinName, int price, Action<object> OkAction = null, object param = null, Action OnShowFinish = null)
    {
        // Returns the coroutine from ShowPopup so callers can yield on it, or null when no scene
        // manager exists and nothing is shown. Callbacks are added with +=, so a null argument
        // leaves the delegate unchanged.
        PersonConfirmData data = new PersonConfirmData(PopupPersonType.OK_CANCEL, personImage);
        data.coinImageName = coinName;
        data.price = price;
        data.onOkClick += OkAction;

        data.title = title;
        data.content = content;
        data.param = param;
        data.onShowFinish += OnShowFinish;

        if (SSSceneManager.Instance != null)
        {
            return SSSceneManager.Instance.ShowPopup("PersonConfirmPanel", null, data);
        }
        return null;
    }

    /// <summary>
    /// Hiện thông báo xác nhận
    /// </summary>
    public static Coroutine ShowConfirm(string title, string content, string personImage, string coinName, int price, Action<object> OkAction, HideType hideType, object param = null, Action OnShowFinish = null)
    {
        PersonConfirmData data = new PersonConfirmData(PopupPersonType.OK_CANCEL, personImage);
        data.coinImageName = coinName;
        data.price = price;
        data.onOkClick += OkAction;

        data.title = title;
        data.content = content;
        data.param = param;
        // Differs from the other overload only by setting hideType; the other keeps whatever
        // default PersonConfirmData has.
        data.hideType = hideType;
        data.onShowFinish += OnShowFinish;

        if (SSSceneManager.Instance != null)
        {
            return SSSceneManager.Instance.ShowPopup("PersonConfirmPanel", null, data);
        }

        return null;
    }

    public static void ShowBonusKeyWord(int bonusId, int bonusQuantity)
    {
        ShowBonus(bonusId, bonusQuantity, "title_keyword");
    }

    public static void ShowBonusLogin(int bonusId, int bonusQuantity)
    {
        ShowBonus(bonusId, bonusQuantity, "title_loginbonus");
    }

    public static void ShowBonusInputInvite(int ticketQuantity)
    {
        // Invite-input bonuses always grant tickets, identified by Global.TICKET_CODE.
        ShowBonus(Global.TICKET_CODE, ticketQuantity, "title_input");
    }

    public static void ShowBonusInvite(int peopleCount, int ticketQuantity)
    {
        string text = Localization.instance.Get("bonus_invite");
        // The localized text receives peopleCount as format argument 0 and ticketQuantity as
        // argument 1.
        text = string.Format(text, peopleCount, ticketQuantity);

        PopupBonusData data = new PopupBonusData("title_invite", text);
        SSSceneManager.Instance.ShowPopup("PopupBonusPanel", null, data);
    }

    public static void ShowBonusNewFood(int foodId, int remain)
    {
        NewFoodPopupData data = new NewFoodPopupData(PopupType.OK, string.Empty, string.Empty);
        data.foodId = foodId;
        data.remain = remain;

        SSSceneManager.Instance.ShowPopup("PopupNewFoodPanel", null, data);
    }

    public static void ShowCompletedPopup(Global.NoteTab type,string type_key)
    { 
        // A per-key PlayerPrefs flag lets this popup show only once: -1 (never stored) or any
        // value other than 1 lets it through, and the flag is written before the popup opens. For
        // type_key "abc" the key is "pref_is_shown_completed_popup" followed by "abc". The
        // wallpaper unlock below also runs only on that first call.
        int shown_completed_popup = PlayerPrefs.GetInt("pref_is_shown_completed_popup"+type_key, -1);
        if (shown_completed_popup == 1) return;
        // update
        PlayerPrefs.SetInt("pref_is_shown_completed_popup"+type_key, 1);
        // show popup
        string text = Localization.instance.Get(type_key);
        PopupData data = new PopupData(PopupType.OK, text, string.Empty);
        SSSceneManager.Instance.ShowPopup("PopupCompletedPanel", null, data);
        // unlock
        DataLogic.SetUnlockWallpaper(type,true);
    }

    public static void ShowNotEnoughtTicketPopup(int ticketNeed) {

        string text = Localization.instance.Get("not_enough_ticket");
        text = string.Format(text, ticketNeed);

        PopupData data = new PopupData(PopupType.OK_CANCEL, string.Empty, text);
        // Hides at once when OK is pressed, and the OK handler then opens the ticket shop through
        // the stored instance.
        data.hideType = HideType.IMMEDIATE_IF_OK_SELECTED;
        data.onOkClick += _instance.OpenTickerShop;
        SSSceneManager.Instance.ShowPopup("PopupTicketPanel", null, data);
    }

    public static void ShowWorkerLevelupPopup(int workerId, int level, System.Action onOkClick = null) {
        LevelupPopupData data = new LevelupPopupData(workerId, level, PopupType.OK, string.Empty, string.Empty);
        data.onOkClick += onOkClick;

        SSSceneManager.Instance.ShowPopup("PopupWorkerLevelupPanel", null, data);
    }
    
	public static void ShowFieldLevelupPopup(int fieldId, int level, System.Action onOkClick = null) {
		LevelupPopupData data = new LevelupPopupData(fieldId, level, PopupType.OK, string.Empty, string.Empty);
		data.onOkClick += onOkClick;
		
		SSSceneManager.Instance.ShowPopup("PopupFieldLevelupPanel", null, data);
	}

    static void ShowBonus(int bonusId, int bonusQuantity,string titleImageName)
    {
        PopupBonusData data = new PopupBonusData(titleImageName,bonusId, bonusQuantity);
        SSSceneManager.Instance.ShowPopup("PopupBonusPanel", null, data);
    }

	public static void ShowFullWareHouse()
    {
        int warehouseLevel = DataLogic.GetCurrentWareHourseLevel();
        string message = string.Empty;
        // One message is used while the current warehouse level is below the table's maximum, and
        // a different one at or above it.
        if (warehouseLevel < DWareHouseTable.MaxLevel())
        {
            message = Localization.instance.Get("full_warehouse");
        }
        else
        {
            message = Localization.instance.Get("full_warehouse_can_not_update");
        }

        PopupData data = new PopupData(PopupType.OK, string.Empty, message);
        // OK leads to the warehouse scene through the stored instance, which is also passed as the
        // popup's owner object below.
        data.onOkClick += _instance.OnGoWareHouseClick;
        data.popupOkText = Localization.instance.Get("ok");
        data.hideType = HideType.IMMEDIATE_IF_OK_SELECTED;

        if (SSSceneManager.Instance != null)
        {
			SSSceneManager.Instance.ShowPopup("PopupPanel", _instance.gameObject, data);
        }
    }
	
	public static void ShowPopupNotMoney()
    {
        PopupData data = new PopupData(PopupType.OK, string.Empty, Localization.instance.Get("not_enough_money"));

	 	if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.ShowPopup("PopupPanel", null, data);
        }
    }

    public static void ShowUpdateMessagePopup(string message, Action onOkClick = null)
    {
        PopupData data = new PopupData(PopupType.OK, string.Empty, message);
        data.onOkClick += onOkClick;
        SSSceneManager.Instance.ShowPopup("PopupPanel", null, data);
    }

    public static void ShowEventPopup(Action onImageClick = null)
    {
        EventData eventData = EventData.Instance;
        PopupEventData data = new PopupEventData(eventData.event_type, eventData.from, eventData.to);
        data.onImageClick += onImageClick;

        SSSceneManager.Instance.ShowPopup("PopupEventPanel", null, data);
        // Set after the event popup is requested; the flag lives in PopupController and is not
        // reset here.
        PopupController.isWorkingNow = true;
    }

    public static void ShowVersionUpForcePopup(Action onOkClick = null)
    {
        PopupData data = new PopupData(PopupType.OK, string.Empty, Localization.instance.Get("has_new_version"));
        // NO_HIDE keeps the forced-update popup up after OK, while the optional one below uses
        // IMMEDIATE and closes.
        data.hideType = HideType.NO_HIDE;
        data.onOkClick += onOkClick;
        SSSceneManager.Instance.ShowPopup("PopupPanel", null, data);
    }
    public static void ShowVersionUpNoForcePopup(Action onOkClick = null)
    {
        PopupData data = new PopupData(PopupType.OK, string.Empty, Localization.instance.Get("has_new_version"));
        data.hideType = HideType.IMMEDIATE;
        data.onOkClick += onOkClick;
        SSSceneManager.Instance.ShowPopup("PopupPanel", null, data);
    }
}
