/*
 * Drives the warehouse, mission and notebook screens on hand-built GameObjects and checks what
 * they change in DataLogic and PlayerPrefs, often again after Reload. Managers sets up the shared
 * scene managers and the inactive prefab holder, so every test calls it before any builder.
 * WareHouse, Mission and Note each create an inactive root, assign the fields the test relies on
 * with Set, let Wire fill the rest, activate the root and then call its Set(null). Popups never
 * open here; a test finds a requested popup's data in SSSceneManager's popupsWaiting list and
 * calls its OK handler itself.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Warehouse (sell, enlarge), missions (food, tickets, the special exchange) and the notebook (browse, a collection
// finished). The panels are built as their scenes would hold them; every popup is kept in
// SSSceneManager's waiting list (its scene load never finishes here) and read back from there.
public class WarehouseMissionNoteJobsTest : GameTest
{
	/// <summary>
	/// Inactive holder created by Managers; Prefab parents every prefab under it, so it must be set
	/// before WareHouse, Mission or Note run.
	/// </summary>
	Transform prefabs;

	#region scene

	/// <summary>
	/// Reads DataLogic's private static userData by reflection so tests can call UserData methods
	/// such as BuyProcessor and UnlockLevelWarehouse directly.
	/// </summary>
	static UserData User {
		get { return (UserData)typeof(DataLogic).GetField("userData", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null); }
	}

	// The first scene's managers (tutorial done) without the app's own start (the title scenes), popups held in the
	// queue; the static flags a popup left set (its load never finishes) back as at the app's start.
	AppController Managers()
	{
		// Set before FirstScene.Create so the managers it builds already find the tutorial
		// finished.
		PlayerPrefs.SetInt("done_tutorial", 1);
		AppController app = FirstScene.Create();
		app.enabled = false;
		// With this flag up the scene manager acts as if a load is under way, which is why later
		// popups land in popupsWaiting, where Popups reads them.
		Set(SSSceneManager.Instance, "_isShowing", true);
		GameObject holder = new GameObject("Prefabs");
		holder.SetActive(false);
		prefabs = holder.transform;
		// Cleared so the selling test's Assert.Single sees only the score that test submits.
		LobiUtil.SubmittedScores.Clear();
		WareHouseDrapManager.SetEnable(true);
		return app;
	}

	/// <summary>
	/// Filters the waiting list by scene name; an empty result means nothing asked for that popup.
	/// </summary>
	static List<SSPopupData> Popups(string scene)
	{
		return ((List<SSPopupData>)Get(SSSceneManager.Instance, "popupsWaiting")).FindAll(p => p.sceneName == scene);
	}

	/// <summary>
	/// Returns the data of the newest queued popup for the scene; the cast throws if the popup
	/// carries another data type, and an empty queue fails the test.
	/// </summary>
	static T Popup<T>(string scene)
	{
		List<SSPopupData> list = Popups(scene);
		Assert.NotEmpty(list);
		return (T)list[list.Count - 1].data;
	}

	/// <summary>
	/// Makes children named name plus index, e.g. count 2 with "Cabinet" gives Cabinet0 and
	/// Cabinet1, each with a new T that is then wired.
	/// </summary>
	static T[] Children<T>(Component parent, string name, int count) where T : Component
	{
		T[] list = new T[count];
		for (int i = 0; i < count; i++) {
			list[i] = Wire(Child(parent, name + i).AddComponent<T>());
		}
		return list;
	}

	// The inspector fields still empty (public or [SerializeField], not [HideInInspector]) get plain children
	// holding what they ask for: objects, transforms, widgets and small parts (wired the same way).
	static T Wire<T>(T c, int depth = 2) where T : Component
	{
		// Walks from the runtime type through its base types and stops at the first one from the
		// assembly that defines MonoBehaviour, so only the game's own fields are filled;
		// DeclaredOnly visits each field once.
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				bool shown = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(HideInInspector), false);
				// Fields that already hold a value are skipped, so anything a builder Set before
				// calling Wire is kept; value-type fields box to a non-null value and are never
				// touched.
				if (!shown || f.GetValue(c) != null) {
					continue;
				}
				Type ft = f.FieldType;
				if (ft == typeof(GameObject)) {
					f.SetValue(c, Child(c, f.Name));
				} else if (ft == typeof(Transform)) {
					f.SetValue(c, Child(c, f.Name).transform);
				} else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && depth > 0
						&& !typeof(SSController).IsAssignableFrom(ft) && !ft.Name.EndsWith("Manager")
						&& (!ft.Name.EndsWith("Controller") || ft == typeof(TabController))) {
					f.SetValue(c, Wire(Child(c, f.Name).AddComponent(ft), depth - 1));
				}
			}
		}
		return c;
	}

	// A prefab: kept under an inactive holder, so only its clones wake.
	GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = prefabs;
		foreach (Type t in components) {
			Wire(go.AddComponent(t));
		}
		return go;
	}

	static CacheManager Cache(params GameObject[] list)
	{
		// AddComponent on an inactive object holds back Awake until activation, so the prefab list
		// is in place when the cache first wakes.
		GameObject go = new GameObject("Cache");
		go.SetActive(false);
		CacheManager cache = go.AddComponent<CacheManager>();
		cache.prefabs = list;
		go.SetActive(true);
		return cache;
	}

	static GamePanelController GamePanel(AppController app)
	{
		GameObject go = new GameObject("GamePanel");
		// Kept inactive until the app's gamePanel field points at it; the Step afterwards runs one
		// frame so its Start has run before the test uses it.
		go.SetActive(false);
		GamePanelController panel = Wire(go.AddComponent<GamePanelController>());
		Set(app, "gamePanel", panel);
		go.SetActive(true);
		FrameRunner.Step();
		return panel;
	}

	WareHouseController WareHouse()
	{
		GameObject box = Prefab("WareHouseBox", typeof(WareHouseBox), typeof(CheckBox));
		// The box's CheckBox reports a tap by sending OnSelectedChange to the box itself.
		Set(box.GetComponent<CheckBox>(), "objectReceiveMessage", box);
		Set(box.GetComponent<CheckBox>(), "functionName", "OnSelectedChange");

		GameObject root = new GameObject("WareHousePanel");
		root.SetActive(false);
		WareHouseController c = root.AddComponent<WareHouseController>();
		c._cache = Cache(box, Prefab("WareHouseCoin"), Prefab("ShineTail", typeof(ParticleSystem)), Prefab("PointGet"));
		GameObject mover = Child(root.transform, "CabinetMover");
		Set(c, "cabinetMover", mover);
		// Two cabinets, each given four row transforms as its separators.
		WareHouseCabinet[] cabinets = Children<WareHouseCabinet>(mover.transform, "Cabinet", 2);
		foreach (WareHouseCabinet cabinet in cabinets) {
			Transform[] rows = new Transform[4];
			for (int i = 0; i < 4; i++) {
				rows[i] = Child(cabinet, "Row" + i).transform;
			}
			Set(cabinet, "separators", rows);
		}
		Set(c, "cabinets", cabinets);
		// One page icon for each warehouse level in DWareHouseTable.
		Set(c, "pageIcons", Children<UISprite>(root.transform, "Page", DWareHouseTable.MaxLevel()));
		CheckBox all = Child(root.transform, "SelectAll").AddComponent<CheckBox>();
		Set(all, "objectReceiveMessage", root);
		Set(all, "functionName", "SelectAll");
		Set(c, "selectAll", all);
		// Called after the explicit Sets above, so only the fields still empty get plain children.
		Wire(c);
		WareHouseDrapManager drag = Child(root.transform, "Drag").AddComponent<WareHouseDrapManager>();
		Set(drag, "wareHouseController", c);
		Set(drag, "cabinetMover", mover.transform);
		Wire(drag);
		root.SetActive(true);
		// Runs after activation so the controller lays out the current page from the saved data.
		c.Set(null);
		return c;
	}

	static WareHouseBox Box(WareHouseController c, int foodId)
	{
		// Finds the active box holding the food on the current cabinet; a null result makes the
		// caller's .gameObject throw.
		return ((List<WareHouseBox>)Get(c.GetCurrentCabinet(), "boxs")).Find(b => b.IsActive && b.foodId == foodId);
	}

	MissionController Mission()
	{
		GameObject fly = new GameObject("FoodFly");
		fly.SetActive(false);
		FoodFly foodFly = fly.AddComponent<FoodFly>();
		Set(foodFly, "cache", Cache(Prefab("Food", typeof(SpriteResizer)), Prefab("ExchangeEffect"),
			Prefab("GlowBallTail", typeof(ParticleSystem)), Prefab("GetSmokeEffect")));
		Wire(foodFly);
		fly.SetActive(true);

		// Init runs before the panel wakes; SavedMissions must already have written the saved
		// slots.
		ExchangeManager.Instance.Init();
		GameObject root = new GameObject("MissionPanel");
		root.SetActive(false);
		MissionController m = root.AddComponent<MissionController>();
		m.requireFood = Children<MissionRequireFood>(root.transform, "Require", 3);
		// One item per exchange slot from DExchangeTable, with slotId matching its index.
		m.normalList = Children<MissionItemNormalController>(root.transform, "Item", DExchangeTable.GetSlotQuantity());
		for (int i = 0; i < m.normalList.Length; i++) {
			m.normalList[i].slotId = i;
		}
		Set(m, "specialPrefab", Prefab("Special", typeof(MissionItemSpecialController)));
		Wire(m);
		root.SetActive(true);
		FrameRunner.Step();
		m.Set(null);
		return m;
	}

	static void SavedMissions(string json)
	{
		// Slot number to exchange id as JSON, e.g. {"1":111} puts exchange 111 in slot 1; tests
		// write it before calling Mission.
		PlayerPrefs.SetString("normal_exchange_key", json);
	}

	// Processors 2..upTo bought (processor 1 is the one a new game has).
	static void BuyProcessors(int upTo)
	{
		DataLogic.GetBoughtProcessors();
		for (int id = 2; id <= upTo; id++) {
			// Buys each processor at price 0 and fails the test if a purchase is refused;
			// BuyProcessors(5) buys 2, 3, 4 and 5.
			Assert.True(User.BuyProcessor(id, 0));
		}
	}

	NoteController Note()
	{
		GameObject page = Prefab("Page", typeof(NotePageContent));
		NotePageContent content = page.GetComponent<NotePageContent>();
		// Six stickers per page, each pointing back at the page content that owns it.
		NoteStickItem[] stickers = Children<NoteStickItem>(content, "Stick", 6);
		foreach (NoteStickItem stick in stickers) {
			Set(stick, "pageContent", content);
		}
		Set(content, "stickers", stickers);

		GameObject root = new GameObject("NotePanel");
		root.SetActive(false);
		NoteController n = root.AddComponent<NoteController>();
		NotePageManager pages = Child(root.transform, "Pages").AddComponent<NotePageManager>();
		Set(pages, "pagePrefab", page);
		Set(pages, "pageWidth", 640);
		Set(pages, "pageIcons", Children<UISprite>(pages, "Pager", 6));
		Wire(pages);
		TabController tabs = Child(root.transform, "Tabs").AddComponent<TabController>();
		Children<TabItem>(tabs, "Tab", 3);
		// The tabs report a click by sending TabClick to the notebook's root.
		Set(tabs, "_eventReceiver", root);
		Set(tabs, "_functionName", "TabClick");
		Set(n, "pageManager", pages);
		Set(n, "tabControl", tabs);
		// Three index labels and three new marks, one per tab; tab 0 is the food index in the
		// tests below.
		n.indexButtonTexts = Children<UILabel>(root.transform, "IndexText", 3);
		n.indexNewImgs = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			n.indexNewImgs[i] = Child(root.transform, "IndexNew" + i);
		}
		Wire(n);
		root.SetActive(true);
		FrameRunner.Step();
		n.Set(null);
		return n;
	}

	#endregion

	#region warehouse

	[Fact]
	public void SellingATappedBoxPaysItsPriceSubmitsTheFoodScoreAndFliesTheCoins()
	{
		GamePanelController panel = GamePanel(Managers());
		WareHouseController c = WareHouse();

		// A tap on the food 3 box selects it and shows its price, 120, in the coin sum.
		UICamera.Click(Box(c, 3).gameObject);
		Assert.Equal("120", ((UILabel)Get(Get(c, "coinSum"), "label")).text);
		Assert.True(((GameObject)Get(c, "sellCommand")).activeSelf);

		c.SendMessage("SellSelectFood");
		PersonConfirmData confirm = Popup<PersonConfirmData>("PersonConfirmPanel");
		Assert.Equal(120, confirm.price);
		// The confirm only queues; calling OnOkClick makes the sale happen.
		confirm.OnOkClick();

		Assert.Equal(0, DataLogic.GetFoodQuantity(3));
		Assert.Equal(120, DataLogic.UserPoint);
		Assert.Equal(new KeyValuePair<string, long>("food", 120), Assert.Single(LobiUtil.SubmittedScores));
		// Two seconds lets the coin flight end, after which the GamePanel's coin label shows 120.
		FrameRunner.Run(2f);
		Assert.Equal("120", ((UILabel)Get(panel, "m_Coin")).text);
		Reload();
		Assert.Equal(120, DataLogic.UserPoint);
		Assert.Equal(120, DataLogic.UserPointStaf);
	}

	[Fact]
	public void SelectAllSumsThePageAndCancelClearsIt()
	{
		Managers();
		WareHouseController c = WareHouse();

		UICamera.Click(((CheckBox)Get(c, "selectAll")).gameObject);
		// On the starting page five boxes are selected, worth 424 in all.
		Assert.Equal(5, c.GetCurrentCabinet().GetSelectedIndexs().Count);
		Assert.Equal("424", ((UILabel)Get(Get(c, "coinSum"), "label")).text);

		c.SendMessage("Cancel");
		Assert.Empty(c.GetCurrentCabinet().GetSelectedIndexs());
		Assert.False(((GameObject)Get(c, "coinSumRoot")).activeSelf);
		Assert.True(((GameObject)Get(c, "selectPageCommand")).activeSelf);
	}

	[Fact]
	public void PagingStopsAtTheLockedPageBeyondTheWarehouseLevel()
	{
		Managers();
		WareHouseController c = WareHouse();
		UISprite[] icons = (UISprite[])Get(c, "pageIcons");
		Assert.True(c.HasPageAtSide(SIDE.LEFT));
		Assert.False(c.HasPageAtSide(SIDE.RIGHT));

		// The next page is past the current warehouse level, so it shows the lock; the third
		// page's icon stays hidden.
		c.NextPage();
		FrameRunner.Run(0.5f);
		Assert.True(((GameObject)Get(c.GetCurrentCabinet(), "lockContent")).activeSelf);
		Assert.Equal("pager_on", icons[1].spriteName);
		Assert.False(icons[2].gameObject.activeSelf);

		// A second NextPage leaves curPage at 2: paging does not go beyond the locked page.
		c.NextPage();
		FrameRunner.Run(0.5f);
		Assert.Equal(2, (int)Get(c, "curPage"));

		c.PrevPage();
		FrameRunner.Run(0.5f);
		Assert.Equal(1, (int)Get(c, "curPage"));
		Assert.Equal("pager_on", icons[0].spriteName);
	}

	[Fact]
	public void OpeningTheFullWarehouseAgainOnItsLastPageShowsItsFoodAnew()
	{
		Managers();
		for (int level = 2; level <= DWareHouseTable.MaxLevel(); level++) {
			User.UnlockLevelWarehouse(level, 0);
		}
		for (int i = 0; i < 3; i++) {
			DataLogic.DebugAddFood(1, 1000);
		}
		DataLogic.DebugAddFood(1, 300);
		WareHouseController c = WareHouse();
		c.Set(true);
		int price;
		// Sells 150 of food 1 without going through the panel, before the same page is opened
		// again.
		DataLogic.SellInvisible(1, 150, out price);

		c.Set(true);	// opened from the full-warehouse notice again, on the same last page

		Assert.Equal(WareHouseController.CaculateBoxToGetFood().Count - 64,
			((List<WareHouseBox>)Get(c.GetCurrentCabinet(), "boxs")).FindAll(b => b.IsActive).Count);
	}

	[Fact]
	public void DraggingTheCabinetLeftPastItsLimitTurnsToTheNextPage()
	{
		Managers();
		WareHouseController c = WareHouse();
		Camera ui = UICamera.mainCamera;
		// An orthographic camera of size 1 with limits at x plus or minus 0.25 makes a drag from
		// mid-screen to an eighth of the width carry the cabinet past its left limit.
		ui.orthographic = true;
		ui.orthographicSize = 1f;
		WareHouseDrapManager drag = WareHouseDrapManager.Instance;
		((Transform)Get(drag, "limitTopLeft")).position = new Vector3(-0.25f, 1f, 0f);
		((Transform)Get(drag, "limitBottomRight")).position = new Vector3(0.25f, -1f, 0f);

		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		Input.SetMouseButton(0, true);
		FrameRunner.Step();
		Input.mousePosition = new Vector3(Screen.width / 8, Screen.height / 2, 0f);
		FrameRunner.Step();
		Assert.True(drag.IsDraging);
		Input.SetMouseButton(0, false);
		FrameRunner.Run(0.5f);

		Assert.False(drag.IsDraging);
		Assert.Equal(2, (int)Get(c, "curPage"));
		Assert.True(((GameObject)Get(c.GetCurrentCabinet(), "lockContent")).activeSelf);
	}

	[Fact]
	public void BuyingTheLockedPageAddsSixteenBoxesAndUnlocksThePorter()
	{
		Managers();
		WareHouseController c = WareHouse();
		c.NextPage();
		FrameRunner.Run(0.5f);

		c.GetCurrentCabinet().SendMessage("BuyWareHouseLevel");
		PersonConfirmData confirm = Popup<PersonConfirmData>("PersonConfirmPanel");
		// The page costs 10 tickets; the balance goes from 50 to 40 and room grows to 32 boxes.
		Assert.Equal(10, confirm.price);
		confirm.OnOkClick();

		Assert.Equal(2, DataLogic.GetCurrentWareHourseLevel());
		Assert.Equal(32, DataLogic.MaxBoxInWareHouse());
		Assert.Equal(40, DataLogic.UserTicket);
		Assert.False(((GameObject)Get(c.GetCurrentCabinet(), "lockContent")).activeSelf);
		Assert.True(DataLogic.IsUnlockedPerson(9));
		Reload();
		Assert.Equal(2, DataLogic.GetCurrentWareHourseLevel());
	}

	[Fact]
	public void BuyingAPageWithoutEnoughTicketsOffersTheTicketShop()
	{
		Managers();
		// Five tickets are under the price of 10, so the level and balance stay the same and the
		// ticket shop popup names the price.
		DataLogic.SetTicket(5);
		WareHouseController c = WareHouse();
		c.NextPage();
		FrameRunner.Run(0.5f);

		c.BuyWareHouseLevel();
		Popup<PersonConfirmData>("PersonConfirmPanel").OnOkClick();

		Assert.Equal(1, DataLogic.GetCurrentWareHourseLevel());
		Assert.Equal(5, DataLogic.UserTicket);
		Assert.Contains("10", Popup<PopupData>("PopupTicketPanel").popupContent);
	}

	#endregion

	#region missions

	[Fact]
	public void CompletingAMissionWithFoodTradesItAndDrawsANewMissionForTheSlot()
	{
		GamePanel(Managers());
		// Slot 1 holds exchange 111; trading it leaves 5 each of foods 3 and 5, gives one food 6
		// with its first_bonus in points, and draws 112 for the slot.
		SavedMissions("{\"1\":111}");
		MissionController m = Mission();
		Assert.Same(m.normalList[0], m.selectedItem);

		m.OnExchangeClick();
		FrameRunner.Run(1.5f);

		Assert.Equal(5, DataLogic.GetFoodQuantity(3));
		Assert.Equal(5, DataLogic.GetFoodQuantity(5));
		Assert.Equal(1, DataLogic.GetFoodQuantity(6));
		Assert.Equal(DFoodTable.GetFood(6).first_bonus, DataLogic.UserPoint);
		Assert.Equal(112, m.normalList[0].exchangeData.id);
		Assert.Equal(112, ExchangeManager.Instance.normalList["1"]);
		Assert.Equal(6, Popup<NewFoodPopupData>("PopupNewFoodPanel").foodId);
	}

	[Fact]
	public void MissionSlotsUnlockWithTheNumberOfProcessors()
	{
		GamePanel(Managers());
		MissionController m = Mission();
		// With only processor 1, slot index 1 has a mission and index 2 is locked; buying
		// processor 2 and refreshing opens index 2 at level 2, slot 3, while index 4 stays locked.
		Assert.NotNull(m.normalList[1].exchangeData);
		Assert.True(m.normalList[2].lockIcon.activeSelf);
		Assert.Null(m.normalList[2].exchangeData);

		BuyProcessors(2);
		m.Set(null);
		Assert.False(m.normalList[2].lockIcon.activeSelf);
		Assert.Equal(2, m.normalList[2].exchangeData.level);
		Assert.Equal(3, m.normalList[2].exchangeData.slot);
		Assert.True(m.normalList[4].lockIcon.activeSelf);
	}

	[Fact]
	public void AMissionIsRefusedWithoutTheFoodOrRoomForTheReward()
	{
		GamePanel(Managers());
		// Exchange 112 fails for lack of food and keeps food 4 at 8; switching to 111 after adding
		// 592 of food 1 fails for lack of room instead.
		SavedMissions("{\"1\":112}");
		MissionController m = Mission();
		m.OnExchangeClick();
		FrameRunner.Run(0.5f);
		Assert.Equal(Localization.instance.Get("not_enought_food"), Popup<PopupData>("PopupPanel").popupContent);
		Assert.Equal(8, DataLogic.GetFoodQuantity(4));

		m.normalList[0].exchangeData = DExchangeTable.GetExchangeById(111);
		DataLogic.DebugAddFood(1, 592);
		m.OnExchangeClick();
		FrameRunner.Run(0.5f);
		Assert.Equal(Localization.instance.Get("full_warehouse"), Popup<PopupData>("PopupPanel").popupContent);
		Assert.Equal(8, DataLogic.GetFoodQuantity(3));
		Assert.Equal(0, DataLogic.GetFoodQuantity(6));
	}

	[Fact]
	public void CompletingAMissionWithTicketsSpendsThemAndUnlocksTheTrader()
	{
		GamePanel(Managers());
		SavedMissions("{\"1\":112}");
		MissionController m = Mission();

		m.OnTicketClick();
		PersonConfirmData confirm = Popup<PersonConfirmData>("PersonConfirmPanel");
		Assert.Equal(10, confirm.price);
		// Paying 10 tickets takes the balance to 40, gives food 6 without touching food 4, unlocks
		// person 11 and draws 111 for the slot.
		confirm.OnOkClick();
		FrameRunner.Run(1.5f);

		Assert.Equal(40, DataLogic.UserTicket);
		Assert.Equal(1, DataLogic.GetFoodQuantity(6));
		Assert.Equal(8, DataLogic.GetFoodQuantity(4));
		Assert.True(DataLogic.IsUnlockedPerson(11));
		Assert.Equal(111, m.normalList[0].exchangeData.id);
	}

	[Fact]
	public void AMissionForTicketsWithoutEnoughTicketsOffersTheTicketShop()
	{
		GamePanel(Managers());
		DataLogic.SetTicket(5);
		SavedMissions("{\"1\":112}");
		MissionController m = Mission();

		m.OnTicketClick();
		Popup<PersonConfirmData>("PersonConfirmPanel").OnOkClick();
		FrameRunner.Run(0.5f);

		Assert.Equal(5, DataLogic.UserTicket);
		Assert.Equal(0, DataLogic.GetFoodQuantity(6));
		Assert.NotEmpty(Popups("PopupTicketPanel"));
	}

	[Fact]
	public void TheSpecialExchangeArmedAtProcessorFiveOpensAfterSixHoursUntilItsLimit()
	{
		GamePanelController panel = GamePanel(Managers());
		ExchangeManager ex = ExchangeManager.Instance;
		ex.Init();
		BuyProcessors(5);
		// Set up right after processor 5 is bought; it is not open yet on the next frame.
		ex.SetupSpecialExchange();
		FrameRunner.Step();
		Assert.False(ex.IsExistSpecial());

		// Moving the start time ten seconds earlier is enough for the next frame to open it, at
		// level 5 with the mission badge shown and saved as not done.
		ex.lastExchange.startTime = ex.lastExchange.startTime.AddSeconds(-10);
		FrameRunner.Step();
		Assert.True(ex.IsExistSpecial());
		Assert.Equal(5, ex.lastExchange.level);
		Assert.True(((UISprite)Get(panel, "m_MissionNotif")).gameObject.activeSelf);
		Assert.Contains("\"done\":false", PlayerPrefs.GetString("special_exchange_key"));
		FrameRunner.Run(3.5f);
		Assert.True(PopupTopController.isWorking);

		// A start older than limit_time plus one minute makes the next frame end it and raise
		// notifiedTimeOver.
		ex.lastExchange.startTime = DateTime.Now.AddMinutes(-ex.lastExchange.limit_time - 1);
		FrameRunner.Step();
		Assert.True(ex.notifiedTimeOver);
		Assert.False(ex.IsExistSpecial());
	}

	[Fact]
	public void TheSpecialExchangeInTheMissionPanelUnlocksOnichanAndIsDone()
	{
		GamePanel(Managers());
		BuyProcessors(5);
		MissionController m = Mission();
		ExchangeManager.Instance.SetupSpecialExchange();
		ExchangeManager.Instance.StartNewSpecial();
		DExchangeSpecialSave special = ExchangeManager.Instance.lastExchange;
		// Gives the player exactly the foods and amounts the special exchange asks for.
		for (int i = 0; i < special.require_food_list.Count; i++) {
			DataLogic.DebugAddFood(special.require_food_list[i], special.require_food_list_quantity[i]);
		}
		Assert.NotNull(m.specialItem);
		Assert.Equal(special.id, m.specialItem.exchangeData.id);

		m.specialItem.SendMessage("OnMissionClick");
		Assert.Same(m.specialItem, m.selectedItem);
		m.OnExchangeClick();
		FrameRunner.Run(1.5f);

		Assert.True(DataLogic.IsUnlockedPerson(DPerson.PERSON_ID_ONICHAN));
		Assert.Equal(special.get_food_quantity, DataLogic.GetFoodQuantity(special.get_food_id));
		Assert.True(ExchangeManager.Instance.lastExchange.done);
		Assert.False(ExchangeManager.Instance.IsExistSpecial());
		// Once done the special item is removed and the selection falls back to the first normal
		// slot.
		Assert.Null(m.specialItem);
		Assert.Same(m.normalList[0], m.selectedItem);
	}

	#endregion

	#region notebook

	[Fact]
	public void BrowsingTheNotebookShowsProgressAndClearsTheNewMarksWhenSeen()
	{
		Managers();
		// Food 6 is added without the bonus popup; the index percentages below are checked against
		// that state.
		DataLogic.AddFoodNoShowBonus(6, 1);
		NoteController n = Note();
		Assert.EndsWith("  19%", n.indexButtonTexts[0].text);
		Assert.EndsWith("  12%", n.indexButtonTexts[1].text);
		Assert.EndsWith("  30%", n.indexButtonTexts[2].text);
		Assert.True(n.indexNewImgs[0].activeSelf);

		TabController tabs = (TabController)Get(n, "tabControl");
		UICamera.Click(tabs.transform.GetChild(0).gameObject);
		Assert.False(n.indexNewImgs[0].activeSelf);
		Assert.False(DataLogic.IsNewInNoteIndex(Global.NoteTab.Food));
		// Sticker index 5 stands for food id 6, as the popup data shows; ids start at 1.
		NoteStickItem stick = Stickers(n)[5];
		UISprite newIcon = (UISprite)Get(stick, "newIcon");
		Assert.True(newIcon.gameObject.activeSelf);

		UICamera.Click(stick.gameObject);
		Assert.False(newIcon.gameObject.activeSelf);
		NotePopupData data = Popup<NotePopupData>("NotePopupPanel");
		Assert.Equal(6, data.id);
		GameObject go = new GameObject("NotePopupPanel");
		go.SetActive(false);
		// Built by hand because the queue holds only the popup's data; Set on it is what clears
		// food 6's new mark.
		NotePopupController popup = Wire(go.AddComponent<NotePopupController>());
		go.SetActive(true);
		popup.Set(data);
		Assert.Equal(DFoodTable.GetFood(6).name, ((UISysFontLabel)Get(popup, "itemNameTxt")).Text);
		Assert.False(DataLogic.IsNewInNote(Global.NoteTab.Food, 6));
	}

	[Fact]
	public void OnlyCollectedEntriesOpenTheirPage()
	{
		Managers();
		NoteController n = Note();
		TabController tabs = (TabController)Get(n, "tabControl");
		UICamera.Click(tabs.transform.GetChild(0).gameObject);

		// Without food 6 its sticker opens nothing, while sticker 0 opens food 1.
		UICamera.Click(Stickers(n)[5].gameObject);
		Assert.Empty(Popups("NotePopupPanel"));
		UICamera.Click(Stickers(n)[0].gameObject);
		Assert.Equal(1, Popup<NotePopupData>("NotePopupPanel").id);
	}

	static NoteStickItem[] Stickers(NoteController n)
	{
		// Returns the stickers of the page at the manager's curIndex.
		NotePageManager pages = (NotePageManager)Get(n, "pageManager");
		PageContent[] contents = (PageContent[])Get(pages, "pages");
		return (NoteStickItem[])Get(contents[(int)Get(pages, "curIndex")], "stickers");
	}

	[Fact]
	public void FinishingTheFoodCollectionShowsTheCompletedPopupOnceAndUnlocksTheWallpaper()
	{
		Managers();
		// Every warehouse level is unlocked so all foods fit; all but the last are added with
		// DebugAddFood.
		for (int level = 2; level <= DWareHouseTable.MaxLevel(); level++) {
			User.UnlockLevelWarehouse(level, 0);
		}
		List<int> ids = DFoodTable.GetAllFoodIds();
		for (int i = 0; i < ids.Count - 1; i++) {
			DataLogic.DebugAddFood(ids[i], 1);
		}
		Assert.False(DataLogic.IsUnlockWallpaperBefore(Global.NoteTab.Food));

		// AddFood on the last food completes the collection: the completed popup is queued, its
		// pref is set and the wallpaper unlocks.
		DataLogic.AddFood(ids[ids.Count - 1], 1);
		Assert.Equal(Localization.instance.Get("food"), Popup<PopupData>("PopupCompletedPanel").popupTitle);
		Assert.Equal(1, PlayerPrefs.GetInt("pref_is_shown_completed_popupfood"));
		Assert.True(DataLogic.IsUnlockWallpaperBefore(Global.NoteTab.Food));

		// Running the check again leaves only one completed popup in the queue.
		DataLogic.CheckFoodColectionProgress();
		Assert.Single(Popups("PopupCompletedPanel"));
		DataLogic.Save();
		Reload();
		Assert.True(DataLogic.IsUnlockWallpaperBefore(Global.NoteTab.Food));
	}

	#endregion
}
