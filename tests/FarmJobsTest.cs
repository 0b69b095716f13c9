using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The farm (Game scene) after the app has started: the first scene's managers, the cache with the
// prefabs the farm fetches by name, the farm's controllers and the popups it opens (as loaded before).
public class FarmJobsTest : GameTest
{
	LogicController logic;
	GameUIController gameUI;
	GameObject prefabRoot;

	[Fact]
	public void TappingOrFlickingGrownHensStoresTheirEggsAndRestocksTheField()
	{
		CreateFarm(Saved(501, true), Saved(501, true), Saved(501, true));
		int eggs = DataLogic.GetFoodQuantity(4);

		Assert.True(TouchController.Instance.TouchObject(Animals(3)[0].gameObject, Vector3.zero));
		Assert.True(TouchController.Instance.TouchObject(Animals(3)[0].gameObject, new Vector3(12f, 0f, 0f)));
		FrameRunner.Run(3f);

		Assert.Equal(eggs + 2, DataLogic.GetFoodQuantity(4));
		List<AgriProduct> field = Animals(3);
		Assert.Equal(3, field.Count);
		Assert.Equal(1, field.Count(a => a.isAdult()));
		Assert.All(field, a => Assert.Contains(a.dataMaterial.id, new[] { 401, 501 }));
	}

	[Fact]
	public void AnimalsStillGrowingOrMeatWithNoTruckAreNotHarvested()
	{
		CreateFarm(Saved(501, false), Saved(401, true));
		int eggs = DataLogic.GetFoodQuantity(4), chicken = DataLogic.GetFoodQuantity(1);
		AgriProduct hen = Animals(3).First(a => a.dataMaterial.id == 501);
		AgriProduct broiler = Animals(3).First(a => a.dataMaterial.id == 401);

		TouchController.Instance.TouchObject(hen.gameObject, Vector3.zero);
		Assert.Equal(Localization.instance.Get("wait_grow_animal_touch"), NoticeText());
		TouchController.Instance.TouchObject(broiler.gameObject, Vector3.zero);
		Assert.Equal(Localization.instance.Get("wait_truck_animal_touch"), NoticeText());
		Assert.Equal(eggs, DataLogic.GetFoodQuantity(4));
		Assert.Equal(chicken, DataLogic.GetFoodQuantity(1));

		FrameRunner.Run(3f);	// the truck has come and waits for meat
		TouchController.Instance.TouchObject(broiler.gameObject, Vector3.zero);
		Assert.Equal(chicken + 1, DataLogic.GetFoodQuantity(1));
		Assert.Single(TruckController.Instance.Truck.foodContainer);
	}

	[Fact]
	public void HelperItemsAndTheEventMultiplyTheHarvest()
	{
		CreateFarm(Saved(101, true), Saved(101, true));
		DataLogic.SetTicket(50);
		Popup unlocked = Panel("PopupPanel");
		Assert.True(DataLogic.BuyItem(4));	// the cow helper: milk ×2; Aikawa joins
		FrameRunner.Run(1f);
		unlocked.Ok();
		FrameRunner.Run(1f);
		int milk = DataLogic.GetFoodQuantity(5);

		TouchController.Instance.TouchObject(Animals(1).First(a => a.isAdult()).gameObject, Vector3.zero);
		Assert.Equal(milk + 2, DataLogic.GetFoodQuantity(5));

		EventData.Instance.hasEvent = true;
		EventData.Instance.event_type = EventData.EVENT_DOUBLE_MILK;
		EventData.Instance.from_local = DateTime.Now.AddHours(-1);
		EventData.Instance.to_local = DateTime.Now.AddHours(1);
		TouchController.Instance.TouchObject(Animals(1).First(a => a.isAdult()).gameObject, Vector3.zero);
		Assert.Equal(milk + 5, DataLogic.GetFoodQuantity(5));
	}

	[Fact]
	public void AFullWarehouseRefusesTheHarvestAndOffersTheWarehouse()
	{
		CreateFarm(Saved(501, true));
		DataLogic.AddFoodNoShowBonus(4, 50 - DataLogic.GetFoodQuantity(4));	// a full box of eggs
		for (int food = 6; DataLogic.CanAddToWareHouse(food, 50); food++) {
			DataLogic.AddFoodNoShowBonus(food, 50);
		}
		EventData.Instance.hasEvent = true;	// double eggs
		EventData.Instance.event_type = EventData.EVENT_DOUBLE_EGG;
		EventData.Instance.from_local = DateTime.Now.AddHours(-1);
		EventData.Instance.to_local = DateTime.Now.AddHours(1);
		Popup popup = Panel("PopupPanel");
		AgriProduct hen = Animals(3)[0];

		TouchController.Instance.TouchObject(hen.gameObject, Vector3.zero);
		FrameRunner.Run(1f);

		Assert.Equal(50, DataLogic.GetFoodQuantity(4));
		Assert.True(hen.isAdult() && hen.isLiving);
		Assert.Equal(1, hen.foodQuantity);	// the refused harvest is not multiplied again on the next tap
		Assert.Equal(Localization.instance.Get("full_warehouse"), ((PopupData)popup.data).popupContent);
	}

	[Fact]
	public void NewAnimalsFollowTheFieldLevelsRates()
	{
		HashSet<int> materials = new HashSet<int>();
		for (int i = 0; i < 300; i++) {
			DFood food;
			DMaterial material;
			DataLogic.CreateNextFood(1, out food, out material);
			Assert.Equal(material.food_id, food.id);
			materials.Add(material.id);
		}

		Assert.Equal(new[] { 101, 201 }, materials.OrderBy(id => id).ToArray());	// level 1: 50/50, the big ones 0
	}

	[Fact]
	public void TheFarmClockGrowsEveryAnimalForTickets()
	{
		CreateFarm(Saved(101, false), Saved(301, false), Saved(501, false));
		DataLogic.SetTicket(50);
		Popup confirm = Panel("PersonConfirmPanel"), unlocked = Panel("PopupPanel");

		logic.SendMessage("OnTimeButtonClick");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(45, DataLogic.UserTicket);
		Assert.Equal(3, AllAnimals().Count(a => a.isAdult()));
		Assert.Contains(DPersonTable.GetPersonByUnlockItem(1).name, ((PopupData)unlocked.data).popupContent);	// the farmhand joins
	}

	[Fact]
	public void GrowingInstantlyWithTooFewTicketsOffersTheTicketShop()
	{
		CreateFarm(Saved(101, false));
		DataLogic.SetTicket(2);
		Popup confirm = Panel("PersonConfirmPanel"), tickets = Panel("PopupTicketPanel");

		logic.SendMessage("OnTimeButtonClick");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(2, DataLogic.UserTicket);
		Assert.False(AllAnimals()[0].isAdult());
		Assert.Equal(string.Format(Localization.instance.Get("not_enough_ticket"), 5), ((PopupData)tickets.data).popupContent);
	}

	[Fact]
	public void AFieldLevelUpForCoinsAddsAnAnimalToTheField()
	{
		CreateFarm();
		DataLogic.SetPoint(300);
		LevelupController levelup = LevelupPanel();
		Popup confirm = Panel("PersonConfirmPanel"), done = Panel("PopupFieldLevelupPanel");

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		Assert.Equal("200", ((NomalFieldViewer)Get(levelup, "fieldViewer")).fieldPrice.text);
		levelup.SendMessage("OnBuyLevelupField");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);
		Assert.Equal(2, ((LevelupPopupData)done.data).level);
		done.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(100, DataLogic.UserPoint);
		Assert.Equal(2, DataLogic.GetCurrentLevelField(1).level);
		Assert.Equal(4, Animals(1).Count);
		Assert.Equal("100", ((UILabel)Get(GamePanelController.Instance, "m_Coin")).text);
	}

	[Fact]
	public void AFieldLevelUpWithTooFewCoinsIsRefused()
	{
		CreateFarm();
		DataLogic.SetPoint(150);
		LevelupController levelup = LevelupPanel();
		Popup confirm = Panel("PersonConfirmPanel"), notice = Panel("PopupPanel");

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		levelup.SendMessage("OnBuyLevelupField");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(1, DataLogic.GetCurrentLevelField(1).level);
		Assert.Equal(150, DataLogic.UserPoint);
		Assert.Equal(Localization.instance.Get("not_enough_money"), ((PopupData)notice.data).popupContent);
	}

	[Fact]
	public void AWorkerLevelUpForTicketsSpeedsUpItsField()
	{
		CreateFarm(Saved(301, false));
		DataLogic.SetTicket(50);
		LevelupController levelup = LevelupPanel();
		Popup confirm = Panel("PersonConfirmPanel"), done = Panel("PopupWorkerLevelupPanel");
		AgriProduct pig = Animals(2)[0];
		float before = pig.GetRemainTime();

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		levelup.OnSelectTab(1);
		levelup.SendMessage("OnBuyLevelupWorker");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(45, DataLogic.UserTicket);
		Assert.Equal(2, DataLogic.GetCurrentLevelWoker(2).level);
		Assert.Equal(2, ((LevelupPopupData)done.data).id);
		Assert.True(pig.GetRemainTime() < before / 1.1f);
	}

	[Fact]
	public void AWorkerLevelUpWithTooFewTicketsOffersTheTicketShop()
	{
		CreateFarm();
		DataLogic.SetTicket(3);
		LevelupController levelup = LevelupPanel();
		Popup confirm = Panel("PersonConfirmPanel"), tickets = Panel("PopupTicketPanel");

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		levelup.SendMessage("OnBuyLevelupWorker");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		Assert.Equal(1, DataLogic.GetCurrentLevelWoker(1).level);
		Assert.Equal(3, DataLogic.UserTicket);
		Assert.Equal(string.Format(Localization.instance.Get("not_enough_ticket"), 5), ((PopupData)tickets.data).popupContent);
	}

	#region the farm

	// A saved animal of the material, grown or just born.
	static AgriProductInfo Saved(int materialId, bool grown)
	{
		DMaterial m = DMaterialTable.GetMaterial(materialId);
		AgriProductInfo info = new AgriProductInfo();
		info.materialId = m.id;
		info.foodId = m.food_id;
		info.fieldId = m.field_id;
		info.foodQuantity = m.quantity;
		info.originTotalTime = 3600f;
		info.initTime = 10f;
		info.startTime = grown ? DateTime.Now.AddHours(-2) : DateTime.Now;
		return info;
	}

	// The Game scene as the app leaves it after the start; with no saved animals each field is stocked anew.
	void CreateFarm(params AgriProductInfo[] saved)
	{
		PlayerPrefs.SetInt("done_tutorial", 1);
		UnityEngine.Object.DestroyImmediate(FirstScene.Create().gameObject);
		EventData.Instance.hasEvent = false;
		Dictionary<int, AgriProductInfo> infos = new Dictionary<int, AgriProductInfo>();
		for (int i = 0; i < saved.Length; i++) {
			infos.Add(i, saved[i]);
		}
		DataLogic.SetAgriInfoList(infos);

		prefabRoot = new GameObject("Prefabs");
		prefabRoot.SetActive(false);
		GameObject cacheObj = Inactive("GameCache", null);
		CacheManager cache = cacheObj.AddComponent<CacheManager>();
		cache.prefabs = Prefabs();
		cacheObj.SetActive(true);
		Global.gameCacheCtrl = cache;

		Transform scene = new GameObject("Game").transform;
		GameObject panelObj = Inactive("GamePanel", scene);
		GamePanelController gamePanel = panelObj.AddComponent<GamePanelController>();
		Wire(gamePanel, "m_Coin", "m_Ticket", "m_TabController", "m_ProcessorNotify", "m_WareHouse");
		panelObj.SetActive(true);

		GameObject truckObj = Inactive("Truck", scene);
		TruckController truck = truckObj.AddComponent<TruckController>();
		Wire(truck, "m_Camera", "way", "meatSlider", "truckBalloon", "foregroundMeat", "backgroundMeat");
		Way way = (Way)Get(truck, "way");
		way.limit1 = Child(way.transform, "Limit1").transform;
		way.limit2 = Child(way.transform, "Limit2").transform;
		truckObj.SetActive(true);

		HouseController house = Child(scene, "House").AddComponent<HouseController>();
		Wire(house, "house", "house2d", "milkSlider", "eggSlider", "houseBalloon");
		((UISlider)Get(house, "milkSlider")).gameObject.AddComponent<TwoPosition>();
		((UISlider)Get(house, "eggSlider")).gameObject.AddComponent<TwoPosition>();

		GameObject workersObj = Inactive("Workers", scene);
		Wire(workersObj.AddComponent<WorkerController>(), "limitPoints", "fields");
		workersObj.SetActive(true);

		GameObject logicObj = Inactive("Logic", scene);
		logic = logicObj.AddComponent<LogicController>();
		Wire(logic, "m_FlyingContainer", "m_EffectMatCtrl", "m_EffectCtrl", "m_Camera", "m_Panel", "m_BasketContainer",
			"m_Point", "m_WarehousePoint", "m_FieldLimitPoints");
		((Transform)Get(logic, "m_BasketContainer")).gameObject.AddComponent<UIPanel>();
		GridAuto[] grids = new GridAuto[3];
		LevelDesignController[] designs = new LevelDesignController[3];
		for (int i = 0; i < 3; i++) {
			grids[i] = Child(scene, "Grid" + (i + 1)).AddComponent<GridAuto>();
			GameObject designObj = Inactive("Field" + (i + 1), scene);
			designs[i] = designObj.AddComponent<LevelDesignController>();
			designs[i].fieldId = i + 1;
			designs[i].levelPrefabs = Enumerable.Range(1, 5).Select(l => Child(prefabRoot.transform, "Level" + l)).ToArray();
			designObj.SetActive(true);
		}
		Set(logic, "m_Grids", grids);
		Set(logic, "m_LevelDesign", designs);
		Set(logic, "m_Agri", new List<AgriProduct>());
		Set(logic, "specItemsView", new SpecialItemView[0]);
		Set(logic, "materialList", new List<Material>());
		logicObj.SetActive(true);

		gameUI = Child(scene, "GameUI").AddComponent<GameUIController>();
		Wire(gameUI, "noTruckMessage", "mEventGroup", "mEventMessage", "tutorialMessage", "growRemainTime");
		Wire(Get(gameUI, "noTruckMessage"), "label");
		Wire(Get(gameUI, "growRemainTime"), "growingRoot", "allGrowedRoot", "farmNameImg", "remainTime");
		Set(gameUI, "logicCtrl", logic);

		Add<TouchController>();
		FrameRunner.Step();
		FrameRunner.Step();
	}

	// The prefabs of CacheManager.prefabs that the farm fetches by name.
	GameObject[] Prefabs()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(AnimalPrefab());
		foreach (int young in new[] { 101, 201, 301, 401, 501 }) {
			list.Add(Prefab(young.ToString(), typeof(Animation)));
			list.Add(Prefab(young + "young", typeof(Animation)));
			list.Add(Prefab("GetMaterial" + young));
		}
		list.Add(Prefab("GrowUp"));
		list.Add(Prefab("GetSmokeEffect"));
		GameObject truck = Prefab("TruckContainer", typeof(LookAtCamera));
		Set(truck.AddComponent<TruckContainer>(), "rotationFixTransform", Child(truck.transform, "Rotation").transform);
		list.Add(truck);
		GameObject track = Prefab("Track");
		Child(track.transform, "Vehicle").AddComponent<Animation>();
		list.Add(track);
		GameObject worker = Prefab("Worker", typeof(BoxCollider));
		Wire(worker.AddComponent<Worker>(), "scaler", "animationRoot", "rotationRoot", "talker");
		Wire(Get(worker.GetComponent<Worker>(), "talker"), "msgDialogRoot", "talkMsg");
		Wire(Get(Get(worker.GetComponent<Worker>(), "talker"), "talkMsg"), "bg", "msg");
		list.Add(worker);
		foreach (string name in new[] { "Mikage", "Hachiken", "Komaba" }) {
			list.Add(Prefab(name, typeof(Animation), typeof(CharactorController)));
		}
		return list.ToArray();
	}

	GameObject AnimalPrefab()
	{
		GameObject go = Prefab("Animal", typeof(BoxCollider));
		GrowUp grow = go.AddComponent<GrowUp>();
		Animal animal = go.AddComponent<Animal>();
		UISprite sprite = Child(Child(go.transform, "Panel").transform, "Sprite").AddComponent<UISprite>();
		go.AddComponent<GridItem>().sprite = sprite;
		Wire(grow, "small", "big", "sprite");
		Wire(animal, "x2Sprite", "x3Sprite", "moveRotation");
		Set(animal, "m_Growup", grow);
		Set(animal, "m_Sprite", sprite);
		return go;
	}

	GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = Child(prefabRoot.transform, name);
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	// The LevelupPanel as loaded before: its controller with the views it fills.
	LevelupController LevelupPanel()
	{
		LevelupController levelup = Register<LevelupController>("LevelupPanel");
		Wire(levelup, "tabController", "fieldViewer", "specialViewer", "nomalField", "specialShop");
		NomalFieldViewer viewer = (NomalFieldViewer)Get(levelup, "fieldViewer");
		Wire(viewer, "fieldLevels", "fieldName", "fieldPrice", "fieldDescription", "fieldMaterial1", "fieldMaterial2", "fieldBuyButton",
			"workerLevels", "workerName", "workerPrice", "workerDescription", "workerSprite", "workerBuyButton", "fieldMaxLevel", "workerMaxLevel");
		viewer.fieldPrice.gameObject.AddComponent<UILabelAutoSize>();
		return levelup;
	}

	List<AgriProduct> Animals(int fieldId)
	{
		GridAuto grid = ((GridAuto[])Get(logic, "m_Grids"))[fieldId - 1];
		return grid.GetComponentInProducts<AgriProduct>().Where(a => a.isLiving && a.gameObject.activeInHierarchy).ToList();
	}

	List<AgriProduct> AllAnimals()
	{
		return Animals(1).Concat(Animals(2)).Concat(Animals(3)).ToList();
	}

	string NoticeText()
	{
		return ((UILabel)Get(Get(gameUI, "noTruckMessage"), "label")).text;
	}

	#endregion

	#region scene objects

	// A popup scene as SSSceneManager keeps it once loaded: root, SSPanel and controller.
	Popup Panel(string sceneName)
	{
		return Register<Popup>(sceneName);
	}

	T Register<T>(string sceneName) where T : SSController
	{
		GameObject root = new GameObject(sceneName);
		GameObject panel = Inactive("Panel", root.transform);
		SSPanel ssPanel = panel.AddComponent<SSPanel>();
		T controller = panel.AddComponent<T>();
		((Dictionary<string, SSPanel>)Get(SSSceneManager.Instance, "_sceneDict"))[sceneName] = ssPanel;
		return controller;
	}

	// Inspector fields holding plain child objects (arrays get six).
	static void Wire(object target, params string[] fields)
	{
		Transform parent = ((Component)target).transform;
		foreach (string name in fields) {
			FieldInfo f = FirstScene.Field(target, name);
			if (f.FieldType.IsArray) {
				Array array = Array.CreateInstance(f.FieldType.GetElementType(), 6);
				for (int i = 0; i < 6; i++) {
					array.SetValue(Make(parent, name + i, f.FieldType.GetElementType()), i);
				}
				f.SetValue(target, array);
			} else {
				f.SetValue(target, Make(parent, name, f.FieldType));
			}
		}
	}

	static object Make(Transform parent, string name, Type type)
	{
		GameObject go = Child(parent, name);
		if (type == typeof(GameObject)) {
			return go;
		}
		return type == typeof(Transform) ? go.transform : (object)go.AddComponent(type);
	}

	// A popup that only shows its data; Ok is its OK button: it hides, then answers OK.
	class Popup : SSController
	{
		public object data;
		bool ok;

		public override void Set(object data)
		{
			this.data = data;
		}

		public void Ok()
		{
			ok = true;
			SSSceneManager.Instance.HidePopup(true);
		}

		void OnFinishHidePanel()
		{
			if (ok && data is PopupPersonData) {
				((PopupPersonData)data).OnOkClick();
			} else if (ok && data is PopupData) {
				((PopupData)data).OnOkClick();
			}
			ok = false;
		}
	}

	#endregion
}
