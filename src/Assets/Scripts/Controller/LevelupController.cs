/*
 * Drives the level-up screen. Set receives the LogicController and opens the first tab, and tab
 * selections switch between three normal fields and a special shop at field 4. Field and worker
 * buttons open a confirm popup whose OK handler re-reads the current level, asks DataLogic to
 * unlock the next one, then plays a sound, shows a result popup and informs the LogicController.
 * Item buttons use the same confirm-then-buy path for instant growth, timed harvest items and
 * forever items. The shared fieldId set by the last tab change decides which field every later
 * button acts on, and TutorialManager is advanced at fixed points along these popups.
 */
using UnityEngine;
using System.Collections;

public class LevelupController : SSController
{
	[SerializeField] private TabController tabController;
	[SerializeField] private NomalFieldViewer fieldViewer;
	[SerializeField] private SpecialShopViewer specialViewer;
	[SerializeField] private GameObject nomalField;
	[SerializeField] private GameObject specialShop;
    [SerializeField] private PageManager pageManager;
    /// <summary>
    /// Field currently shown, counting from 1, where 4 selects the special shop instead of a normal
    /// field; every buy handler reads it.
    /// </summary>
    private int fieldId = 1;
	LogicController logicCtrl;
    int fieldLevelUnlock;
    int workerLevelUnlock;

	bool hasNewMaterial = false;
    #region implemented abstract members of SSController

    /// <summary>
    /// Must run before any buy handler, since those use logicCtrl. Resets to field 1 with the
    /// normal view, so a reopened screen starts on the first tab rather than the last one used.
    /// </summary>
    public override void Set (object data)
	{
		logicCtrl = (LogicController)data;
		nomalField.SetActive(true);
		specialShop.SetActive(false);
		tabController.ChangeTabView(0, true);
		fieldId = 1;
		StartCoroutine(IEChangeToField(fieldId, false));
		TutorialManager.Instance.NextState();
	}

	/// <summary>
	/// Tab input is off while the views are rebuilt and back on afterwards; the change itself runs
	/// synchronously before the single yield. The font refresh is requested only by tab selection,
	/// not by the first Set.
	/// </summary>
	IEnumerator IEChangeToField (int field, bool isResetFont)
	{
		tabController.IsEnable = false;
		ChangeToField(field);
		tabController.IsEnable = true;
        if (isResetFont)
        {
            DynamicFontBugFix.Refresh();
        }
        yield return null;
    }

	/// <summary>
	/// Field 4 shows the special shop; any other value shows the normal field and fills both its
	/// field and worker panels for that id.
	/// </summary>
	void ChangeToField (int field)
	{
		fieldId = field;
		if (fieldId == 4) {
			nomalField.SetActive(false);
			specialShop.SetActive(true);
			SetSpecialView();
		} else {
			specialShop.SetActive(false);
			nomalField.SetActive(true);
			SetFieldView();
			SetWorkerView();
		}
	}

	public void OnSelectTab (object obj)
	{
		// Tabs count from 0 and fields from 1: tab 0 opens field 1, and tab 3 opens the special
		// shop (field 4).
		int index = (int)obj;
		StartCoroutine(IEChangeToField(index + 1, true));
	}
		
	void SetSpecialView ()
	{
		specialViewer.Set();
	}

	void SetFieldView ()
	{
		fieldViewer.SetFieldView(fieldId);
	}

	void SetWorkerView ()
	{
		fieldViewer.SetWorkerView(fieldId);
	}

	/// <summary>
	/// Only offers an upgrade when DLevelFieldTable has a next level; at max level the press does
	/// nothing. Field 3 uses its own confirm text key. The current tutorial step is finished here,
	/// and OnShowFinish is handed to the popup as a callback that advances it. OK leads to
	/// DoBuyLevelField with the next level's gold price.
	/// </summary>
	void OnBuyLevelupField ()
	{
		TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
		DLevelField currentLevel = DataLogic.GetCurrentLevelField(fieldId);
		DLevelField nextLevel = DLevelFieldTable.GetLevelField(fieldId, currentLevel.level + 1);
		if (nextLevel != null) {
			DField fieldInfo = DFieldTable.GetField(fieldId);
            string levelupConfirmString = fieldId == 3 ? "chiken_levelup_confirm" : "levelup_confirm";
            string confirString = string.Format(Localization.instance.Get(levelupConfirmString), fieldInfo.name, "\n");
			string person = "character_" + fieldId;
			string confirmString2 = Localization.instance.Get("levelup_will_use");
			GamePopup.ShowConfirm (confirString, confirmString2, person, "icon_money", nextLevel.price_buy_gold, DoBuyLevelField, null, OnShowFinish);
		}
	}

	void OnShowFinish ()
	{
		TutorialManager.Instance.NextState();
	}

    /// <summary>
    /// Static form of the field upgrade that needs no controller instance: the same unlock as
    /// DoBuyLevelField but with no popup, and it notifies LogicController.Instance rather than
    /// logicCtrl. Nothing happens when the unlock returns false.
    /// </summary>
    public static void SetFieldLevelUp(int fieldId)
    {
        DLevelField currentLevel = DataLogic.GetCurrentLevelField(fieldId);
        int nextLevelId = currentLevel.level + 1;
        bool resultCheck = DataLogic.UnlockLevelField(fieldId, nextLevelId);
        if (resultCheck)
        {
            SoundManager.Instance.SE("se5");
            int newLevel = DataLogic.GetCurrentLevelField(fieldId).level;
            LogicController.Instance.OnBuyFieldLevel(fieldId, newLevel);
        }
    }

	/// <summary>
	/// Recomputes the next level from stored data at the moment of purchase. A false result from
	/// UnlockLevelField is reported as not enough money. On success the confirm popup is hidden
	/// first, then a level-up popup opens with OnFieldLevelup as its callback.
	/// </summary>
	void DoBuyLevelField (object obj)
	{
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		DLevelField currentLevel = DataLogic.GetCurrentLevelField(fieldId);
		int nextLevelId = currentLevel.level + 1;
		bool resultCheck = DataLogic.UnlockLevelField(fieldId, nextLevelId);
		if (resultCheck) {
			SoundManager.Instance.SE ("se5");
			SSSceneManager.Instance.HidePopup (true);
			GamePopup.ShowFieldLevelupPopup (fieldId, nextLevelId, OnFieldLevelup);
		} else {
			ShowPopupNotMoney();
		}
	}

	/// <summary>
	/// Reads the level after the unlock, so upgrading from level 2 reports 3 to logicCtrl.
	/// </summary>
	void OnFieldLevelup ()
	{
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		int newLevel = DataLogic.GetCurrentLevelField (fieldId).level;
		logicCtrl.OnBuyFieldLevel (fieldId, newLevel);
	}

	/// <summary>
	/// Worker ids equal field ids, so the worker offered belongs to the current field. The confirm
	/// text key is built per field; for example, field 2 uses worker2_levelup_confirm.
	/// </summary>
	void OnBuyLevelupWorker ()
	{
		int field = fieldId;
		DLevelWorker currentLevel = DataLogic.GetCurrentLevelWoker(field);
		DLevelWorker nextLevel = DLevelWorkerTable.GetLevelWorker(field, currentLevel.level + 1);
		if (nextLevel != null) {
			DWorker worker = DWorkerTable.GetWorker(field);
			string confirString = string.Format(Localization.instance.Get("worker" + field + "_levelup_confirm"), worker.name, "\n");
			string person = "character_" + fieldId;
			string use = Localization.instance.Get("worker_levelup_will_use");
            GamePopup.ShowConfirm(confirString, use, person, "icon_ticket", nextLevel.price_buy_gold, DoBuyLevelupWorker);
		}
	}

	/// <summary>
	/// Copies fieldId first so every step uses the same field, and returns quietly if the worker is
	/// already at max level. On success logicCtrl is told before the level-up popup opens. An
	/// analytics event is then sent, named per field with the new level appended, so level 3 gives
	/// a name ending in _3. On failure the ticket popup shows the needed price_buy_gold.
	/// </summary>
	void DoBuyLevelupWorker (object obj)
	{
		int field = fieldId;
		DLevelWorker currentLevel = DataLogic.GetCurrentLevelWoker(field);
		DLevelWorker nextLevel = DLevelWorkerTable.GetLevelWorker(field, currentLevel.level + 1);
		if (nextLevel == null) {
			return;
		}

		bool resultCheck = DataLogic.UnlockLevelWorker(field, nextLevel.level);
		if (resultCheck) {
			SSSceneManager.Instance.HidePopup (true);
            SoundManager.Instance.SE("se5");
            logicCtrl.WorkerLevelUp(field);
			GamePopup.ShowWorkerLevelupPopup (field, nextLevel.level);

            string evtName = (field == 1) ? "Levelup Mikage" : ((field == 2) ? "Levelup Hachiken" : "Levelup Komaba");
            evtName = evtName + "_" + nextLevel.level.ToString();
            GoogleAnalytics.SendEvent("Farm", evtName, string.Empty, nextLevel.level);
        } else {
			GamePopup.ShowNotEnoughtTicketPopup(nextLevel.price_buy_gold);
		}
	}

	/// <summary>
	/// Shown only when a scene manager exists; the popup is opened with this controller's game
	/// object.
	/// </summary>
	void ShowPopupNotMoney ()
	{
		string okString = Localization.instance.Get("not_enough_money");
		PopupData popup = new PopupData(PopupType.OK, string.Empty, okString);
		popup.popupOkText = Localization.instance.Get("ok");
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowPopup("PopupPanel", this.gameObject, popup);
		}
	}

	void OnCloseClick ()
	{
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.HidePopup (false);
		}
	}

	/// <summary>
	/// Instant growth (shop item 1) is offered only while some field still has remaining time; at
	/// zero or less the player gets the full-farm notice instead.
	/// </summary>
	void GrowUpInstantly ()
	{
		float minutes = logicCtrl.GetTotalRemainTimeOfAllFields();
		if (minutes > 0) {
			ShowConfirmItem(1, "character_7", DoGrowUpInstantly);
		} else {
			SSPopup.ShowPopup(Localization.instance.Get("notification_full_farm"));
		}
	}

	/// <summary>
	/// Does nothing when the id is missing from DItemShopTable. itemId is also handed to
	/// ShowConfirm, and BuySpecialItem reads its object argument back as that id.
	/// </summary>
	void ShowConfirmItem (int itemId, string person, System.Action<object> OkAction)
	{
		DItemShop item = DItemShopTable.GetItemShop(itemId);
		if (item != null) {
			string confirString = string.Format(Localization.instance.Get("buy_item" + itemId + "_confirm"), "\n");
			string use = Localization.instance.Get("i_will_help_you");
            GamePopup.ShowConfirm(confirString, use, person, "icon_ticket", item.price_buy_cash, OkAction, itemId);
        }
	}

	/// <summary>
	/// Same as ShowConfirmItem except for the help text key used for permanent items.
	/// </summary>
	void ShowConfirmItemForever (int itemId, string person, System.Action<object> OkAction)
	{
		DItemShop item = DItemShopTable.GetItemShop(itemId);
		if (item != null) {
			string confirString = string.Format(Localization.instance.Get("buy_item" + itemId + "_confirm"), "\n");
			string use = Localization.instance.Get("i_will_help_you_forever");
            GamePopup.ShowConfirm(confirString, use, person, "icon_ticket", item.price_buy_cash, OkAction, itemId);
		}
	}

	/// <summary>
	/// Progress is sampled before buying, so the completed popup appears only when this purchase
	/// moved worker collection from below 100 to exactly 100. If BuyItem fails, the ticket popup
	/// shows item 1's cash price.
	/// </summary>
	void DoGrowUpInstantly (object obj)
	{       
		DItemShop growUp = DItemShopTable.GetItemShop(1);
        int progress = DataLogic.WorkerCollectedProgress();
		if (DataLogic.BuyItem(1)) {
			logicCtrl.GrowUpInstantly();

            if (progress < 100 && DataLogic.WorkerCollectedProgress() == 100)
            {
                GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
            }
        } else {
			GamePopup.ShowNotEnoughtTicketPopup(growUp.price_buy_cash);
		}
	}

	/// <summary>
	/// Ignored while the page manager is moving. The timed harvest buttons map chicken, pig and cow
	/// to items 2, 3 and 4.
	/// </summary>
	void EffectHarvestChicken()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOk(2, "character_6");
	}

	void EffectHarvestPig()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOk(3, "character_5");
	}

	void EffectHarvestCow()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOk(4, "character_4");
	}

	/// <summary>
	/// The forever buttons map chicken, pig and cow to items 10, 9 and 8, each with the same person
	/// as its timed counterpart.
	/// </summary>
	void EffectHarvestChickenForever()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOkForever(10, "character_6");
	}
	
	void EffectHarvestPigForever()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOkForever(9, "character_5");
	}
	
	void EffectHarvestCowForever()
	{
		if (pageManager.IsMoving)
		{
			return;
		}
		BuyItemIfOkForever(8, "character_4");
	}

	/// <summary>
	/// An owned item is never offered again; the player sees the already-has-item message instead.
	/// </summary>
	void BuyItemIfOk (int id, string personName)
	{
		if (!DataLogic.HasItem(id)) {
			ShowConfirmItem(id, personName, BuySpecialItem);
		} else {
			string message = Localization.instance.Get("already_has_item");
			SSPopup.ShowPopup(message);
		}
	}

	void BuyItemIfOkForever (int id, string personName)
	{
		if (!DataLogic.HasItem(id)) {
			ShowConfirmItemForever(id, personName, BuySpecialItemForever);
		} else {
			string message = Localization.instance.Get("already_has_item");
			SSPopup.ShowPopup(message);
		}
	}

	/// <summary>
	/// Compares the user's ticket count with the item's cash price; an id missing from the table
	/// counts as not affordable.
	/// </summary>
	bool IsEnoughTicket (int id)
	{
		DItemShop item = DItemShopTable.GetItemShop(id);
		if (item != null) {
			return DataLogic.UserTicket >= item.price_buy_cash;		
		}

		return false;
	}

	/// <summary>
	/// Tickets and ownership are checked again here, after the confirm popup. If BuyItem returns
	/// false, nothing is shown. The analytics name comes from a world number (item 2 → 6, item 3 →
	/// 5, any other → 4). If the item is missing from the table, the not-enough popup falls back to
	/// 5.
	/// </summary>
	void BuySpecialItem (object obj)
	{
		int id = (int)obj;
		if (IsEnoughTicket(id)) {
			if (!DataLogic.HasItem(id)) {
                int progress = DataLogic.WorkerCollectedProgress();
                if (DataLogic.BuyItem(id)) {
					SoundManager.Instance.SE ("se6");
					string message = Localization.instance.Get("levelup_effect_havest");
					SSPopup.ShowPopup(message);
					logicCtrl.OnBuySpecialItem (id);
				    if (progress < 100 && DataLogic.WorkerCollectedProgress() == 100)
				    {
				        GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
				    }

                    int worldId = (id == 2) ? 6 : ((id == 3) ? 5 : 4);
                    string evtName = (worldId == 4) ? "Buy Aikawa" : ((worldId == 5) ? "Buy Yoshino" : "Buy Tokiwa");
                    GoogleAnalytics.SendEvent("Farm", evtName, string.Empty, 0);
                }
			} else {
				string message = Localization.instance.Get("already_has_item");
				SSPopup.ShowPopup(message);
			}
		} else {
			DItemShop item = DItemShopTable.GetItemShop(id);
			int need = (item != null) ? item.price_buy_cash : 5;
			GamePopup.ShowNotEnoughtTicketPopup(need);
		}
	}

	/// <summary>
	/// Maps item 8, 9 and 10 to pages 1, 2 and 3 of LevelupPageRoot, activates that page and
	/// switches it to its max state, since HasItem now reports it owned. Unlike BuySpecialItem, an
	/// already owned item shows no message here. Analytics maps item 10 → 6, item 9 → 5 and any
	/// other id → 4.
	/// </summary>
	void BuySpecialItemForever (object obj)
	{
		int id = (int)obj;
		if (IsEnoughTicket(id)) {
			if (!DataLogic.HasItem(id)) {
                int progress = DataLogic.WorkerCollectedProgress();
                if (DataLogic.BuyItem(id))
                {
					SoundManager.Instance.SE ("se6");
                    int worldId = 0;
                    if (id == 8)
                    {
                        worldId = 1;
                    }
                    if (id == 9)
                    {
                        worldId = 2;
                    }
                    if (id == 10)
                    {
                        worldId = 3;
                    }
                    Transform pageItem = LevelupPageRoot.Instance.pages[worldId - 1];
                    pageItem.gameObject.SetActive(true);

                    if (worldId == 1)
                    {
                        SetMax(pageItem, DataLogic.HasItem(8));
                    }
                    if (worldId == 2)
                    {
                        SetMax(pageItem, DataLogic.HasItem(9));
                    }
                    if (worldId == 3)
                    {
                        SetMax(pageItem, DataLogic.HasItem(10));
                    }

					string message = Localization.instance.Get("levelup_effect_havest_forever");
					SSPopup.ShowPopup(message);
					logicCtrl.OnBuySpecialItem (id);
				    if (progress < 100 && DataLogic.WorkerCollectedProgress() == 100)
				    {
				        GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
				    }

                    int worldId2 = (id == 10) ? 6 : ((id == 9) ? 5 : 4);
                    string evtName = (worldId2 == 4) ? "Buy Aikawa Forever" : ((worldId2 == 5) ? "Buy Yoshino Forever" : "Buy Tokiwa Forever");
                    GoogleAnalytics.SendEvent("Farm", evtName, string.Empty, 0);
                }
			}
		} else {
			DItemShop item = DItemShopTable.GetItemShop(id);
			int need = (item != null) ? item.price_buy_cash : 5;
			GamePopup.ShowNotEnoughtTicketPopup(need);
		}
	}

    /// <summary>
    /// Shows the Max child in place of the Buttons child when isMax is true; both children must
    /// exist under t.
    /// </summary>
    void SetMax(Transform t, bool isMax)
    {
        Transform button = t.FindChild("Buttons");
        Transform max = t.FindChild("Max");
        button.gameObject.SetActive(!isMax);
        max.gameObject.SetActive(isMax);
    }
    #endregion
}
