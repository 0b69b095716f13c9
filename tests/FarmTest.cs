/*
 * Builds a farm scene out of plain GameObjects for the farm tests. A hidden prefab root holds
 * children that become the CacheManager's prefab list, and reflection wiring fills inspector
 * fields with new child objects. CreateFarm assembles the Game scene's truck, house, workers,
 * logic, grids and field designs. Prefabs must exist under prefabRoot before Cache runs, because
 * Cache copies the children present at that moment. Controllers are built on inactive objects and
 * switched on only after their fields are set, and the saved animals are handed to DataLogic
 * before the logic controller wakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The farm (Game scene) after the app has started, for the tests on it: the first scene's managers, the cache with
// the prefabs the farm fetches by name, the farm's controllers and the popup scenes it opens (as loaded before).
public abstract class FarmTest : GameTest
{
	/// <summary>
	/// These are set by CreateFarm (gamePanel) and FarmScene (logic and gameUI) for the derived
	/// tests to use.
	/// </summary>
	protected LogicController logic;
	protected GameUIController gameUI;
	protected GamePanelController gamePanel;
	protected readonly GameObject prefabRoot;

	protected FarmTest()
	{
		prefabRoot = new GameObject("Prefabs");
		prefabRoot.SetActive(false);	// prefabs are assets, not running objects
	}

	// A saved animal of the material, grown or just born.
	protected static AgriProductInfo Saved(int materialId, bool grown)
	{
		DMaterial m = DMaterialTable.GetMaterial(materialId);
		AgriProductInfo info = new AgriProductInfo();
		info.materialId = m.id;
		info.foodId = m.food_id;
		info.fieldId = m.field_id;
		info.foodQuantity = m.quantity;
		info.originTotalTime = 3600f;
		info.initTime = 10f;
		// A grown animal started two hours ago, well past its 10 s start time plus its 3600 s
		// total; a young one starts now.
		info.startTime = grown ? DateTime.Now.AddHours(-2) : DateTime.Now;
		return info;
	}

	// The Game scene as the app leaves it after the start, LogicController.Start run; with no saved animals each
	// field is stocked anew.
	protected void CreateFarm(params AgriProductInfo[] saved)
	{
		UnityEngine.Object.DestroyImmediate(FirstScene.Create().gameObject);
		gamePanel = NewGamePanel();
		FarmScene(Add<GameUIController>("Game"), saved);
		// Two frames are stepped so the newly activated controllers have started before a test
		// touches them.
		FrameRunner.Step();
		FrameRunner.Step();
	}

	// The GamePanel scene's controller, woken with its fields wired.
	protected static GamePanelController NewGamePanel()
	{
		// The panel object is inactive while the controller is added and wired, so the controller
		// wakes with its fields already set.
		GameObject panelObj = Inactive("GamePanel");
		GamePanelController panel = panelObj.AddComponent<GamePanelController>();
		WireGamePanel(panel);
		panelObj.SetActive(true);
		return panel;
	}

	protected static void WireGamePanel(GamePanelController panel)
	{
		Wire(panel, "m_Coin", "m_Ticket", "m_TabController", "m_MissionNotif", "m_ProcessorNotify", "m_WareHouse");
	}

	// The Game scene's objects below its controller, the saved animals and the prefabs in the game's cache.
	protected void FarmScene(GameUIController ui, params AgriProductInfo[] saved)
	{
		// EventData.Instance is shared, so an event set by an earlier test is switched off here.
		EventData.Instance.hasEvent = false;
		Dictionary<int, AgriProductInfo> infos = new Dictionary<int, AgriProductInfo>();
		// The saved animals are keyed 0, 1, 2, … in the order given.
		for (int i = 0; i < saved.Length; i++) {
			infos.Add(i, saved[i]);
		}
		DataLogic.SetAgriInfoList(infos);
		FarmPrefabs();
		// The prefabs are made and cached before any controller below is activated.
		Cache();

		Transform scene = ui.transform;
		GameObject truckObj = Inactive("Truck", scene);
		TruckController truck = truckObj.AddComponent<TruckController>();
		Wire(truck, "m_Camera", "way", "meatSlider", "truckBalloon", "foregroundMeat", "backgroundMeat");
		Way way = (Way)Get(truck, "way");
		// Wire does not give the Way its limits, so two children are made for them here.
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
			// Each field design gets five level prefabs, Level1 to Level5, made under the prefab
			// root.
			designs[i].levelPrefabs = Enumerable.Range(1, 5).Select(l => Child(prefabRoot.transform, "Level" + l)).ToArray();
			designObj.SetActive(true);
		}
		Set(logic, "m_Grids", grids);
		Set(logic, "m_LevelDesign", designs);
		Set(logic, "m_Agri", new List<AgriProduct>());
		Set(logic, "specItemsView", new SpecialItemView[0]);
		Set(logic, "materialList", new List<Material>());
		logicObj.SetActive(true);

		gameUI = ui;
		Wire(gameUI, "noTruckMessage", "mEventGroup", "mEventMessage", "tutorialMessage", "growRemainTime");
		Wire(Get(gameUI, "noTruckMessage"), "label");
		Wire(Get(gameUI, "tutorialMessage"), "label");
		Wire(Get(gameUI, "growRemainTime"), "growingRoot", "allGrowedRoot", "farmNameImg", "remainTime");
		Set(gameUI, "logicCtrl", logic);

		Add<TouchController>();
	}

	// The prefabs of CacheManager.prefabs that the farm fetches by name.
	void FarmPrefabs()
	{
		AnimalPrefab();
		// Each young material gets three prefabs, for example "101", "101young" and
		// "GetMaterial101".
		foreach (int young in new[] { 101, 201, 301, 401, 501 }) {
			Prefab(young.ToString(), typeof(Animation));
			Prefab(young + "young", typeof(Animation));
			Prefab("GetMaterial" + young);
		}
		Prefab("GrowUp");
		Prefab("GetSmokeEffect");
		TruckPrefabs();
		WorkerPrefabs();
	}

	protected void WorkerPrefabs()
	{
		GameObject worker = Prefab("Worker", typeof(BoxCollider), typeof(Worker));
		Transform scaler = Child(worker.transform, "Scaler").transform;
		GameObject talker = Child(worker.transform, "Talker");
		GameObject msg = Child(talker.transform, "Msg");
		msg.SetActive(false);
		TextMsgAutoSize text = msg.AddComponent<TextMsgAutoSize>();
		Set(text, "bg", Child(msg.transform, "Bg").transform);
		Set(text, "msg", Child(msg.transform, "Label").AddComponent<UISysFontLabel>());
		Talker t = talker.AddComponent<Talker>();
		Set(t, "msgDialogRoot", msg);
		Set(t, "talkMsg", text);
		Worker w = worker.GetComponent<Worker>();
		Set(w, "scaler", scaler);
		Set(w, "animationRoot", Child(scaler, "Animation").transform);
		Set(w, "rotationRoot", Child(worker.transform, "Rotation").transform);
		Set(w, "talker", t);
		// The character prefabs are named after the workers; the helper tests find the spawned one
		// through its CharactorController.
		foreach (string name in new[] { "Mikage", "Hachiken", "Komaba", "Aikawa", "Yoshino", "Tokiwa" }) {
			Prefab(name, typeof(Animation), typeof(CharactorController));
		}
	}

	protected GameObject AnimalPrefab()
	{
		GameObject go = Prefab("Animal", typeof(BoxCollider));
		GrowUp grow = go.AddComponent<GrowUp>();
		Animal animal = go.AddComponent<Animal>();
		UISprite sprite = Child(Child(go.transform, "Panel").transform, "Sprite").AddComponent<UISprite>();
		go.AddComponent<GridItem>().sprite = sprite;
		// Wire gives the GrowUp small and big child objects, and the Animal its x2 and x3 sprites
		// and its move rotation.
		Wire(grow, "small", "big");
		Wire(animal, "x2Sprite", "x3Sprite", "moveRotation");
		Set(grow, "sprite", sprite);
		Set(animal, "m_Growup", grow);
		Set(animal, "m_Sprite", sprite);
		return go;
	}

	protected void TruckPrefabs()
	{
		GameObject truck = Prefab("TruckContainer", typeof(BoxCollider), typeof(LookAtCamera));
		Set(truck.AddComponent<TruckContainer>(), "rotationFixTransform", Child(truck.transform, "Rotation").transform);
		GameObject track = Prefab("Track");
		Child(track.transform, "Vehicle").AddComponent<Animation>();
	}

	protected GameObject Prefab(string name, params Type[] components)
	{
		// Children of the inactive prefab root stay inactive, so their components do not run.
		GameObject go = Child(prefabRoot.transform, name);
		foreach (Type t in components) {
			go.AddComponent(t);
		}
		return go;
	}

	// The cache with every prefab made, as its inspector array lists them (TopController.Set makes it the game's cache).
	protected void Cache()
	{
		List<GameObject> list = new List<GameObject>();
		// Only the children present now are listed, so prefabs made after this call are not in
		// this cache.
		foreach (Transform t in prefabRoot.transform) {
			list.Add(t.gameObject);
		}
		GameObject go = Inactive("CacheManager");
		// The CacheManager object is inactive while its prefab list is set, so the manager wakes
		// with the list in place.
		Global.gameCacheCtrl = go.AddComponent<CacheManager>();
		Global.gameCacheCtrl.prefabs = list.ToArray();
		go.SetActive(true);
	}

	protected List<AgriProduct> Animals(int fieldId)
	{
		// Field ids start at 1, so field 1 is grid 0.
		GridAuto grid = ((GridAuto[])Get(logic, "m_Grids"))[fieldId - 1];
		// Only living products on active objects count as the field's animals.
		return grid.GetComponentInProducts<AgriProduct>().Where(a => a.isLiving && a.gameObject.activeInHierarchy).ToList();
	}

	protected List<AgriProduct> AllAnimals()
	{
		return Animals(1).Concat(Animals(2)).Concat(Animals(3)).ToList();
	}

	// Inspector fields holding plain child objects (arrays get six).
	protected static void Wire(object target, params string[] fields)
	{
		Transform parent = ((Component)target).transform;
		foreach (string name in fields) {
			FieldInfo f = FirstScene.Field(target, name);
			if (f.FieldType.IsArray) {
				// Array elements are named after the field plus an index, for example m_Point0 to
				// m_Point5.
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
		// A GameObject field gets the new child itself, a Transform field gets its transform, and
		// any other type gets a component of that type added to the child.
		return type == typeof(Transform) ? go.transform : (object)go.AddComponent(type);
	}
}
