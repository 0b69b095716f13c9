/*
 * Runs the warehouse screen. Set rebuilds the box list from inventory, and each page shows a
 * consecutive slice of that list. Two cabinets take turns: the spare one is filled for the target
 * page, placed at that page's x offset, and cabinetMover is tweened to the opposite offset.
 * Selection is read back from the current cabinet to drive the coin sum and to switch between the
 * sell and select buttons. Selling asks for confirmation first. DoSellSelectFood then commits the
 * sale and queues point totals, which Sell shows one by one as the coins arrive.
 */
using UnityEngine;
using System.Collections.Generic;

public class WareHouseController : SSController
{
	/// <summary>
	/// Page p sits at local x = 640*(p-1), and the mover shows it at -640*(p-1).
	/// </summary>
	const int CABINET_WIDTH = 640;
	const float TIME_CHANGE_PAGE = 0.2f;

	public Transform itemRoot;
	public Transform coinEffectRoot;	
	
	[SerializeField]
	GameObject selectPageCommand;
	
	[SerializeField]
	GameObject sellCommand;
	
	[SerializeField]
	CheckBox selectAll;
	
	[SerializeField]
	UISprite[] pageIcons;
	
	[SerializeField]
	LabelAlignCenter coinSum;
	
	[SerializeField]
	GameObject coinSumRoot;
	
	public CacheManager _cache;
	private int iIndex;
	
	private List<WareHouseBoxInfo> boxsInfo;
	/// <summary>
	/// Point totals returned by SellInvisible, queued in sell order. Sell takes one per arriving
	/// coin, so the displayed points rise step by step.
	/// </summary>
	List<int> nextPoints;
	
	[SerializeField]
	WareHouseCabinet[] cabinets;
	
	[SerializeField]
	GameObject cabinetMover;
	
	/// <summary>
	/// Index 0 or 1 into cabinets. 1 - curCabinet is the spare cabinet, which gets filled for the
	/// next page.
	/// </summary>
	int curCabinet;
	int curPage;
	int maxPage;
	int numberOfSell;
	/// <summary>
	/// Counts Sell calls since DoSellSelectFood reset it. When it reaches numberOfSell, the closing
	/// sound plays.
	/// </summary>
	int numSolded;
	bool isMoving;
	public bool IsMoving { get{ return isMoving; }}
	
	static WareHouseController _instance;
	public static WareHouseController Instance
	{
		get
		{
			return _instance;
		}
	} 
	
	void Awake()
	{
		// Boxes reach the controller through Instance, so this assignment has to happen before any
		// box reports a selection.
		_instance = this;
		maxPage = DWareHouseTable.MaxLevel();
		boxsInfo = new List<WareHouseBoxInfo>();
		nextPoints = new List<int>();
	}
	
	/** static methods **/
	
	public static List<WareHouseBoxInfo> CaculateBoxToGetFood()
	{
		List<WareHouseBoxInfo> boxs = new List<WareHouseBoxInfo>();
		int numberOfBox = Global.WAREHOUSE_MAX_FOOD_IN_BOX;
		List<int> foodIds = GetSortedCurrentFoods();
		
		for(int j = 0; j < foodIds.Count; j++)
		{
			int foodId = foodIds[j];
			int boxNum = DataLogic.GetFoodQuantity(foodId);
			if(boxNum > 0)
			{
				for(int i = 0; i < boxNum/numberOfBox; i++)
				{
					boxs.Add(new WareHouseBoxInfo(foodId, numberOfBox));
				}
				boxNum = boxNum%numberOfBox;
				if(boxNum > 0)
				{	
					boxs.Add(new WareHouseBoxInfo(foodId, boxNum));
				}				
			}
		}	
		
		return boxs;
	}
	
	/// <summary>
	/// Sorts ascending with Compare and then reverses the list. The result puts new foods first,
	/// then higher ranks, then higher ids within a rank.
	/// </summary>
	public static List<int> GetSortedCurrentFoods()
	{
		List<int> foodIds = DataLogic.GetAllFoods();
		foodIds.Sort(Compare);
		foodIds.Reverse();
		return foodIds;
	}
	
	public static int Compare(int x, int y)
	{
		bool  isNewX = DataLogic.IsNewInWareHouse(x);
		bool  isNewY = DataLogic.IsNewInWareHouse(y);
		if(isNewX != isNewY)
			return isNewX? 1 : -1;
		
		DFood foodX = DFoodTable.GetFood(x);
		DFood foodY = DFoodTable.GetFood(y);
		int result = foodX.rank.CompareTo(foodY.rank);
		if(result == 0)
		{
			// During the tutorial, food id 2 compares as the largest within its rank, so after the
			// reversal it leads its rank group.
			if(TutorialManager.Instance.IsRunningTutorial)
			{
				if(x == 2) return 1;
				if(y == 2) return -1;
			}
			return x.CompareTo(y);
		}
		else
			return result;
	}
	
	/// <summary>
	/// Clearing the new flags here changes Compare's ordering the next time Set runs.
	/// </summary>
	void OnFinishHidePanel()
	{
		DataLogic.SetNotNewInWareHouseWithAllCurrentFoods();
	}
	
	public CacheManager GetCacheManager()
	{
		return _cache;
	}
	
	/// <summary>
	/// data, when present, is an isFull bool; null is treated as false.
	/// </summary>
	public override void Set(object data)
	{
		bool isFull = false;
		if(data != null)
			isFull = (bool)data;
		
		boxsInfo = CaculateBoxToGetFood();
		ResetView(isFull);
		
		TutorialManager.Instance.NextState();
		
		GoogleAnalytics.SendViewScreen("Warehouse");
	}
	
	void ResetView(bool isFull)
	{
		if(isFull)
		{
			int maxLevel = DWareHouseTable.MaxLevel();
			int userLevel = DataLogic.GetCurrentWareHourseLevel();
			// When full, the target is the next level's locked purchase page, or the last page
			// once at max level. If GoToPageFar does nothing because we are already on that page
			// and it is unlocked, the current cabinet is refilled instead.
			int toPage = (userLevel < maxLevel) ? userLevel + 1 : maxPage;
			if(!GoToPageFar(toPage) && toPage <= userLevel)
				SetCabinetContent(cabinets[curCabinet], curPage);
		}
		else
		{
			// Stops any running page tween and snaps back to page 1: the current cabinet goes to x
			// 0, the spare is parked one width to the right, and the mover returns to the origin.
			StopTween(cabinetMover);
			curPage = 1;
			curCabinet = 0;
			isMoving = false;
			
			SetCabinetContent(cabinets[curCabinet], curPage);
			
			Vector3 localPossion = cabinets[curCabinet].transform.localPosition;
			localPossion.x = 0;
			cabinets[curCabinet].transform.localPosition = localPossion;
			
			localPossion.x = CABINET_WIDTH;
			cabinets[1 - curCabinet].transform.localPosition = localPossion;
			cabinetMover.transform.localPosition = Vector3.zero;
		}
		
		UpdatePageIndex();
		ChangeDesignIfHaveSelect();
		
		coinSumRoot.SetActive(false);
	}
	
	void StopTween(GameObject obj)
	{
		TweenPosition tween = obj.GetComponent<TweenPosition>();
		if(tween != null)
			Destroy(tween);
	}
	
	void SetCabinetContent(WareHouseCabinet cabinet, int page)
	{
		// A page outside 1..MaxLevel leaves the cabinet untouched.
		if(page <=0 || page > DWareHouseTable.MaxLevel())
			return;
		
		cabinet.UnLock();
		cabinet.BeginSet();
		cabinet.mainController = this;
		// Page p covers indices (p-1)*N up to p*N, exclusive, clipped to the list length; with
		// N=12, page 2 covers 12..23. Sold boxes have quantity 0 and are skipped, but the other
		// boxes keep their indices.
		int begin = (page -1) * Global.WAREHOUSE_MAX_BOX_IN_PAGE;
		int end = Mathf.Min(page * Global.WAREHOUSE_MAX_BOX_IN_PAGE, boxsInfo.Count);
		for(int i = begin; i < end; i++)
		{
			if(boxsInfo[i].quantity > 0)
				cabinet.Put(boxsInfo[i].foodId, boxsInfo[i].quantity, i);
		}
		cabinet.EndSet();
	}

	public void Sell(object[] objs)
	{
		Sell((GameObject)objs[0]);
	}
	
	public void Sell(GameObject itemObject)
	{
		// The last coin of a batch plays the purchase sound. Earlier coins play the coin effect,
		// with true passed when more than 8 boxes are being sold.
		if(++numSolded == numberOfSell)
			SoundManager.Instance.SE("shop_buy");
		else
			SoundManager.Instance.PlayEffectCoin("se_shipping_coin1", numberOfSell > 8);
		
		Transform shine = itemObject.transform.FindChild("ShineTail");
		if(shine != null)
			_cache.Destroy(shine.gameObject);
		
		_cache.Destroy(itemObject);
				
		PlayGetCoinEffect();
		
		int toPoint;
		// Each arriving coin shows the next queued point total. When the queue is empty, the
		// stored user points are shown.
		if(nextPoints.Count > 0)
		{
			toPoint = nextPoints[0];
			nextPoints.RemoveAt(0);
		}
		else
		{
			toPoint = DataLogic.UserPoint;
		}
		GamePanelController.Instance.RefreshPoint(toPoint);
	}
	
	void PlayGetCoinEffect()
	{
		GameObject effectObject = _cache.GetInstanceObject("PointGet");
		effectObject.transform.parent = coinEffectRoot;
		effectObject.transform.localScale = Vector3.one;
		effectObject.transform.localPosition = Vector3.zero;
		
		ParticleSystem[] partices = effectObject.GetComponentsInChildren<ParticleSystem>();
		foreach(var particle in partices)
		{
			particle.Stop();
			particle.Play();
		}
		
		_cache.Destroy(effectObject, 0.6f);
	}
	
	void SelectAll(bool isSelectAll)
	{
		cabinets[curCabinet].SelectAll(isSelectAll);
		ChangeDesignIfHaveSelect();
		
		CaculateCoinSum();
	}
	
	public void NextPage()
	{
		if(isMoving)
			return;
		if(TutorialManager.Instance.IsRunningTutorial)
			return;
		
		if(GoToPage(curPage + 1))
		{
			UpdatePageIndex();
			ChangeDesignIfHaveSelect();
			
			CaculateCoinSum();
		}	
	}
	
	public void PrevPage()
	{
		if(isMoving)
			return;
		if(TutorialManager.Instance.IsRunningTutorial)
			return;
		
		if(GoToPage(curPage - 1))
		{
			UpdatePageIndex();
			ChangeDesignIfHaveSelect();
			
			CaculateCoinSum();
		}	
	}

	public bool HasPageAtSide(SIDE side)
	{
		int userLevel = DataLogic.GetCurrentWareHourseLevel();
		int maxLevel = DWareHouseTable.MaxLevel();
		
		// RIGHT means the previous page and LEFT the next one, the same as in PreDrag. A next page
		// exists unless curPage has reached both the user's level and the max level.
		if(side == SIDE.RIGHT && curPage <= 1)
			return false;
		if(side == SIDE.LEFT && curPage >= userLevel && curPage >= maxLevel)
			return false;
		return true;
	}
	
	public void FixPosition()
	{
		MoveToPage(curPage);
	}
	
	public void StartDrag()
	{
		for(int i = 0; i < cabinets.Length; i++)
			cabinets[i].StartMove();
	}
	
	public void EndDrag()
	{
	}
	
	public void EndMove()
	{
		for(int i = 0; i < cabinets.Length; i++)
			cabinets[i].EndMove();
	}
	
	public bool PreDrag(SIDE direction)
	{
		int userLevel = DataLogic.GetCurrentWareHourseLevel();
		// Reachable pages run from 1 to one past the user's level, capped at maxPage. This only
		// prepares and places the spare cabinet. curPage does not change until a later GoToPage or
		// FixPosition.
		int page = direction == SIDE.LEFT ? curPage + 1 : curPage - 1;
		
		if(page >= 1 && page <= Mathf.Min(userLevel + 1, maxPage))
		{
			int order = SetPage(page);
			if(order != -1)
				SetPossition(cabinets[order].transform, page);
			return true;
		}
		return false;
	}
	
	void SetPossition(Transform trans, int page)
	{
		Vector3 localPossion = trans.localPosition;
		localPossion.x = CABINET_WIDTH*(page - 1);
		trans.localPosition = localPossion;
	}
	
	int SetPage(int page)
	{
		// This local shadows the field but reads the same table value.
		int maxPage = DWareHouseTable.MaxLevel();
		if(page <= 0 || page > maxPage)
			return -1;
		
		// Always fills the spare cabinet, so the visible one stays intact while the mover slides.
		int newOrder = 1 - curCabinet;
		WareHouseCabinet cabinet = cabinets[newOrder];
		int level = DataLogic.GetCurrentWareHourseLevel();
		
		// Owned pages get their boxes, and the first unowned page is shown locked. Anything
		// further returns -1 and the cabinet is not touched.
		if(page <= level)
		{
			SetCabinetContent(cabinet, page);
			return newOrder;
		}
		else if(page == level + 1)
		{		
			cabinet.Lock();
			return newOrder;
		}
		return -1;
	}	
	
	bool GoToPage(int page)
	{
		if(page < 1 || page > maxPage)
			return false;
		
		int result = SetPage(page);
		if(result != -1)
		{
			SetPossition(cabinets[result].transform, page);
			MoveToPage(page);
		}
		else
			return false;	
		
		// The spare becomes current only after it has been placed and the tween started.
		curCabinet = result;
		curPage = page;
		
		UpdatePageIndex();
		
		return true;
	}
	
	bool GoToPageFar(int page)
	{
		if(page < 1)
			page = 1;
		if(page > maxPage)
			page = maxPage;
		
		int result = SetPage(page);
		if(result != -1 && curPage != page)
		{
			SetPossition(cabinets[result].transform, page);
			// For jumps of more than one page, the current cabinet is moved next to the target and
			// the mover is teleported onto it, so the tween slides just one width. From page 1 to
			// 4: the target goes to x 1920, the current cabinet to 1280, the mover is set to -1280
			// and then tweened to -1920.
			int middlePage = (curPage < page) ? page - 1 : page + 1;
			SetPossition(cabinets[curCabinet].transform, middlePage);
			
			Vector3 localPossion = cabinets[curCabinet].transform.localPosition;
			localPossion.x = -localPossion.x;
			cabinetMover.transform.localPosition = localPossion;
			MoveToPage(page);
		}
		else
			return false;	
		
		curCabinet = result;
		curPage = page;
		
		UpdatePageIndex();
		
		return true;
	}
	
	void MoveToPage(int page)
	{
		Vector3 localPossion = cabinetMover.transform.localPosition;
		localPossion.x = -(CABINET_WIDTH*(page - 1));
		
		// isMoving blocks NextPage, PrevPage and BuyWareHouseLevel until MoveCompleted clears it,
		// through the tween's finish message to this object.
		isMoving = true;
		TweenPosition tween = 
			TweenPosition.Begin(cabinetMover, TIME_CHANGE_PAGE, localPossion);
		tween.method = UITweener.Method.EaseOut;
		tween.callWhenFinished = "MoveCompleted";
		tween.eventReceiver = gameObject;
	}
	
	void MoveCompleted()
	{
		isMoving = false;
		EndMove();
	}
	
	void UpdatePageIndex()
	{
		int currentLevel = DataLogic.GetCurrentWareHourseLevel();
		int maxLevel = DWareHouseTable.MaxLevel();
		for(int i = 0; i < maxLevel; i++)
		{
			// i is zero-based, so dots show for pages up to one past the user's level, which
			// includes the locked purchase page. pageIcons needs at least MaxLevel entries.
			if(i <= currentLevel)
			{
				pageIcons[i].gameObject.SetActive(true);
				string spriteName = (i == curPage - 1) ? "pager_on" : "pager_off";
				pageIcons[i].spriteName = spriteName;
			}
			else
			{
				pageIcons[i].gameObject.SetActive(false);
			}
		}
	}
	
	void Cancel()
	{
		cabinets[curCabinet].SelectAll(false);
		coinSumRoot.SetActive(false);
		ChangeDesignIfHaveSelect();
	}
	
	void SellSelectFood()
	{
		// The tutorial advances even when nothing is selected. The gold and count shown in the
		// popup are computed here, but nothing is sold until OK calls DoSellSelectFood.
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		List<int> selectIndexs = cabinets[curCabinet].GetSelectedIndexs();
		
		if(selectIndexs.Count <= 0)
		    return;
		
		int point = 0;
		int quantity = 0;
		
		foreach(int indexOfBox in selectIndexs)
		{
			quantity += boxsInfo[indexOfBox].quantity;
			DFood food = DFoodTable.GetFood(boxsInfo[indexOfBox].foodId);
			point += food.price_sell_gold * boxsInfo[indexOfBox].quantity;
		}
		string caption = string.Format(Localization.instance.Get("shipping_title"), quantity);
		string content = Localization.instance.Get("shipping_info");
		string personName = "character_warehouse";
		
		PersonConfirmData personData = new PersonConfirmData(PopupPersonType.OK_CANCEL, personName);
		personData.price = point;
		personData.title = caption;
		personData.content = content;
		personData.coinImageName = "icon_money";
		personData.onOkClick += DoSellSelectFood;
		if(SSSceneManager.Instance != null)
			SSSceneManager.Instance.ShowPopup("PersonConfirmPanel", gameObject, personData);
	}
	
	void DoSellSelectFood(object obj)
	{
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		// The selection is read again when the user confirms. For each box: sell it through
		// DataLogic, queue the resulting total for Sell, start the cabinet's coin animation, and
		// zero its quantity so redraws and later sums skip it.
		List<int> selectIndexs = cabinets[curCabinet].GetSelectedIndexs();
		
		numberOfSell = selectIndexs.Count;
		numSolded = 0;
		foreach(int indexOfBox in selectIndexs)
		{
			int foodId = boxsInfo[indexOfBox].foodId;
			int quantity = boxsInfo[indexOfBox].quantity;
			int singlePoint = 0;
			int nextPoint = DataLogic.SellInvisible(foodId, quantity, out singlePoint);
			nextPoints.Add(nextPoint);
			
			cabinets[curCabinet].FoodToCoin(indexOfBox);
			
			int pointStaf = DataLogic.AddPointStaf(singlePoint * quantity);
			
			boxsInfo[indexOfBox].quantity = 0;
		}
		ChangeDesignIfHaveSelect();
		coinSumRoot.SetActive(false);
		
		LobiUtil.SubmitScore("food", DataLogic.UserPointStaf);
		
		// Saved once, after the whole batch.
		DataLogic.Save();
		
		// When this flag is set, it is cleared, the boxes are rebuilt from inventory and the view
		// resets to page 1.
		if(UserData.isUpdateBonusMinigame)
		{
			UserData.isUpdateBonusMinigame = false;
			boxsInfo = CaculateBoxToGetFood();
			ResetView(false);
		}
	}

	public void BuyWareHouseLevel()
	{
		if(isMoving || WareHouseDrapManager.Instance.IsDraging)
			return;
		
		int userLevel = DataLogic.GetCurrentWareHourseLevel();
		if(userLevel >= DWareHouseTable.MaxLevel())
			return;
		
		string title = Localization.instance.Get("buy_warehouse_title");
		string content = Localization.instance.Get("q_buy_warehouse");
		string personName = "character_warehouse";
		
		// The confirmation shows the price of the next level, not the current one.
		int ticket = DWareHouseTable.GetWareHouse(userLevel + 1).price_buy_cash;
		GamePopup.ShowConfirm(title, content, personName, "icon_ticket", ticket, DoBuyWareHouseLevel);
	}
	
	void DoBuyWareHouseLevel(object obj)
	{
		int userLevel = DataLogic.GetCurrentWareHourseLevel();
		if(userLevel >= DWareHouseTable.MaxLevel())
			return;
		
		// Progress is read before unlocking, so the completed popup appears only when this
		// purchase brings it to 100.
		int collectedProgress = DataLogic.WorkerCollectedProgress();
		bool canBuy = DataLogic.UnlockLevelWareHouse(userLevel + 1);
		if(canBuy)
		{
			SoundManager.Instance.SE("se6");
			userLevel = DataLogic.GetCurrentWareHourseLevel();
			UpdateCurrentCabinet();
			
			if(collectedProgress < 100)
			{
				collectedProgress = DataLogic.WorkerCollectedProgress();
				if(collectedProgress == 100)
					GamePopup.ShowCompletedPopup(Global.NoteTab.Worker, "character");
			}
			if(UserData.isUpdateBonusMinigame)
			{
				UserData.isUpdateBonusMinigame = false;
				boxsInfo = CaculateBoxToGetFood();
				ResetView(false);
			}
			GoogleAnalytics.SendEvent("Warehouse", "Buy Warehouse_" + userLevel, string.Empty, userLevel);
		}
		else
		{
			DWareHouse curWareHouse = DWareHouseTable.GetWareHouse(userLevel + 1);
			// Uses a price of 5 when the next level has no table entry.
			int ticket = curWareHouse != null ? curWareHouse.price_buy_cash : 5;
			GamePopup.ShowNotEnoughtTicketPopup(ticket);
		}
	}
	
	void UpdateCurrentCabinet()
	{
		SetCabinetContent(cabinets[curCabinet], curPage);
		ChangeDesignIfHaveSelect();
		UpdatePageIndex();
	}
	
	public void ReportSelect(int index, bool isSelected)
	{
		// An index past the list leaves the stored flags unchanged, but the buttons and the sum
		// are still refreshed from the cabinet.
		if(index < boxsInfo.Count)
			boxsInfo[index].isSelected = isSelected;
			
		ChangeDesignIfHaveSelect();
		CaculateCoinSum();
	}
	
	void CaculateCoinSum()
	{
		// Sums sell price times quantity over the current cabinet's selected boxes. Boxes of 10 at
		// 5 gold and 3 at 20 gold give 50 + 60 = 110.
		List<int> selectIndexs = cabinets[curCabinet].GetSelectedIndexs();
		
		if(selectIndexs != null && selectIndexs.Count > 0)
		{
			int point = 0;
			foreach(int indexOfBox in selectIndexs)
			{
				DFood food = DFoodTable.GetFood(boxsInfo[indexOfBox].foodId);
				point += food.price_sell_gold * boxsInfo[indexOfBox].quantity;
			}
			coinSumRoot.SetActive(true);
			coinSum.text = point.ToString();
		}
		else
		{
			coinSumRoot.SetActive(false);
		}
	}
	
	void ChangeDesignIfHaveSelect()
	{
		List<int> selectIndexs = cabinets[curCabinet].GetSelectedIndexs();
		int numOfSelect = selectIndexs.Count;
		int count = cabinets[curCabinet].CountBox();
		// Select-all shows as checked only when every box is selected and there is at least one,
		// so an empty cabinet never shows it checked.
		bool isSelectAll = (numOfSelect == count) && (numOfSelect > 0);
		selectAll.SetViewOnly(isSelectAll);
		if(numOfSelect > 0)
		{
			sellCommand.SetActive(true);
			selectPageCommand.SetActive(false);
		}
		else
		{
			sellCommand.SetActive(false);
			selectPageCommand.SetActive(true);
		}
	}
	
	public WareHouseCabinet GetCurrentCabinet()
	{
		return cabinets[curCabinet];
	}
	
	void OnFocus(bool isFocus)
	{
		// Dragging pages is allowed only while this screen has focus.
		WareHouseDrapManager.SetEnable(isFocus);
	}
}
