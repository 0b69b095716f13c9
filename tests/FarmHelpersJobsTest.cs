/*
 * Tests the farm's paid harvest helpers, the login-bonus dog, tapping workers and the truck's meat
 * round. Each test builds only the controllers its path reaches, using FarmTest's prefab and cache
 * helpers, then advances game time with FrameRunner. The setup helpers (SpecialShop, Workers,
 * Farmyard, Road) make their prefabs before calling Cache, because Cache copies the prefab root's
 * children as they are at that moment. Popups are read back from the popup manager through
 * Popups(), and Confirm presses OK by invoking the stored data's callback. Private fields are
 * reached by reflection through Get and Set, and Until steps frames until a condition holds or a
 * game-time limit runs out.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Farm jobs: the harvest helpers bought for tickets, the login-bonus dog, poking the workers, the truck's round.
// The Game scene is not written: each test creates the controllers these paths reach, the plain GameObjects
// their inspector fields hold, and the cached prefabs (plain GameObjects with the components fetched from them).
public class FarmHelpersJobsTest : FarmTest
{
	public FarmHelpersJobsTest()
	{
		// A fixed seed makes random draws repeat from run to run; SeedFirstRange replaces it where
		// a test needs one particular draw.
		UnityEngine.Random.seed = 7;
		// Every test starts with the tutorial done; DogDoesNotComeDuringTheTutorial sets it back
		// to 0 before it builds the farm.
		PlayerPrefs.SetInt("done_tutorial", 1);
	}

	// ---- the harvest helpers ----

	[Fact]
	public void ChickenHelperForAnHourTakesTicketsAndBringsTokiwaToTheCoop()
	{
		LevelupController levelup = SpecialShop();

		levelup.SendMessage("EffectHarvestChicken");
		PersonConfirmData confirm = Confirm();

		// The 40 checks here and in the next test both fit a starting balance of 50: 50 − 10 here,
		// and 50 + 100 − 10 − 100 in the cow test.
		Assert.Equal(10, confirm.price);
		Assert.Equal("character_6", confirm.personImageName);
		Assert.Equal(40, DataLogic.UserTicket);
		ItemInfo item = DataLogic.GetItems().Find(i => i.id == 2);
		// The item lasts one hour; the 59 to 60 minute range allows for the time spent between the
		// purchase and this check.
		Assert.InRange((item.endTime - DateTime.Now).TotalMinutes, 59, 60);
		Assert.True(DataLogic.IsEffectX2(3));
		Assert.Contains(6, DataLogic.UnlockedWorkers());
		// SpecialShop gave the CoopView's SpecialItemView worker id 6, so the unlocked worker is
		// expected to be spawned under that view.
		Worker tokiwa = GameObject.Find("CoopView").GetComponentInChildren<Worker>();
		Assert.Equal(6, tokiwa.Id);
		Assert.Contains(Localization.instance.Get("levelup_effect_havest"), PopupTexts());
		Assert.Contains(string.Format(Localization.instance.Get("new_worker_unlock"), "Tokiwa"), PopupTexts());
	}

	[Fact]
	public void CowHelperForeverReplacesTheTimedOneAndShowsItsPageAsMax()
	{
		LevelupController levelup = SpecialShop();
		// The extra 100 tickets make both the 10-ticket timed helper and the 100-ticket forever
		// helper affordable.
		DataLogic.AddTicket(100);
		levelup.SendMessage("EffectHarvestCow");
		Confirm();

		levelup.SendMessage("EffectHarvestCowForever");
		PersonConfirmData confirm = Confirm();

		Assert.Equal(100, confirm.price);
		Assert.Equal(40, DataLogic.UserTicket);
		List<ItemInfo> items = DataLogic.GetItems();
		// The forever item (id 8) never ends, and buying it removes the timed cow item (id 4).
		Assert.Equal(DateTime.MaxValue, items.Find(i => i.id == 8).endTime);
		Assert.Null(items.Find(i => i.id == 4));
		// The first of the three pages built in SpecialShop: after the forever purchase its
		// Buttons child is hidden and its Max child is shown.
		Transform page = LevelupPageRoot.Instance.pages[0];
		Assert.False(page.FindChild("Buttons").gameObject.activeSelf);
		Assert.True(page.FindChild("Max").gameObject.activeSelf);
		Assert.Contains(Localization.instance.Get("levelup_effect_havest_forever"), PopupTexts());
	}

	[Fact]
	public void HelperIsRefusedWhenShortOfTicketsOrAlreadyHelping()
	{
		LevelupController levelup = SpecialShop();
		// 9 tickets is one short of the 10-ticket price.
		DataLogic.SetTicket(9);
		levelup.SendMessage("EffectHarvestPig");
		// OK is still pressed, so the refusal comes after the confirm and not before it.
		Confirm();

		Assert.Equal(9, DataLogic.UserTicket);
		Assert.False(DataLogic.HasItem(3));
		Assert.Contains(string.Format(Localization.instance.Get("not_enough_ticket"), 10), PopupTexts());

		DataLogic.SetTicket(50);
		levelup.SendMessage("EffectHarvestPig");
		Confirm();
		// The popup count is taken before the third request, so the single new popup can be found
		// at index popups.
		int popups = Popups().Count;
		levelup.SendMessage("EffectHarvestPig");

		// 50 − 10 = 40: only the second request was charged, and the third charged nothing.
		Assert.Equal(40, DataLogic.UserTicket);
		Assert.Equal(popups + 1, Popups().Count);	// no second confirm, only the notice
		Assert.Equal(Localization.instance.Get("already_has_item"), PopupTexts()[popups]);
	}

	// ---- the login-bonus dog ----

	[Fact]
	public void DogBringsTheDueLoginBonusAndPaysItWhenTapped()
	{
		Farmyard();
		FrameRunner.Run(10f);	// past the bonus controller's start delay
		// The bonus became due one minute ago, so the bonus controller's next check sends the dog.
		SetNextLoginBonus(DateTime.Now.AddMinutes(-1));
		SeedFirstRange(100, r => r < 20);	// the treasure table's ticket row (rate 20 of 100)

		BonusContainer dog = UntilDogWaits();
		Assert.Equal(1001, dog.treasure.item_id);
		// Collecting the bonus reschedules it into a window of about 7 to 13 hours from now.
		Assert.InRange((DataLogic.NextLoginBonus() - DateTime.Now).TotalMinutes, 419, 781);

		// A zero drag vector counts as a tap, and TouchObject reports that the dog took it.
		Assert.True(TouchController.Instance.TouchObject(dog.gameObject, Vector3.zero));

		// 50 + 1: the ticket row pays a quantity of 1, as the bonus popup below also shows.
		Assert.Equal(51, DataLogic.UserTicket);
		Assert.Contains(DPerson.PERSON_ID_DOG, DataLogic.UnlockedWorkers());
		PopupBonusData shown = (PopupBonusData)Popups().FindLast(p => p.sceneName == "PopupBonusPanel").data;
		Assert.Equal(1001, shown.bonusId);
		Assert.Equal(1, shown.bonusQuantity);
		// Eight more seconds give the dog time to walk away and be deactivated.
		FrameRunner.Run(8f);
		Assert.False(dog.gameObject.activeSelf);	// gone out of the farm
	}

	[Fact]
	public void DogDoesNotComeBeforeTheBonusIsDue()
	{
		Farmyard();
		// The bonus is due a minute from now, which is more than the 20 seconds of game time the
		// frames run.
		SetNextLoginBonus(DateTime.Now.AddMinutes(1));

		FrameRunner.Run(20f);

		Assert.Null(UnityEngine.Object.FindObjectOfType<BonusContainer>());
	}

	[Fact]
	public void DogDoesNotComeDuringTheTutorial()
	{
		PlayerPrefs.SetInt("done_tutorial", 0);
		Farmyard();
		SetNextLoginBonus(DateTime.Now.AddMinutes(-1));

		FrameRunner.Run(20f);

		Assert.Null(UnityEngine.Object.FindObjectOfType<BonusContainer>());
		// The bonus stays due, so the dog can still come once the tutorial is done.
		Assert.True(DataLogic.NextLoginBonus() < DateTime.Now);	// still due
	}

	[Fact]
	public void FoodBonusIntoAFullWarehouseKeepsTheDogWaiting()
	{
		Farmyard();
		FrameRunner.Run(10f);
		DataLogic.AddFood(2, 42);	// food 2 fills its box
		DataLogic.AddFood(1, 592);	// 16 boxes in all: the warehouse is full
		SetNextLoginBonus(DateTime.Now.AddMinutes(-1));
		SeedFirstRange(100, r => r >= 20 && r < 60);	// 5 of food 2

		BonusContainer dog = UntilDogWaits();
		TouchController.Instance.TouchObject(dog.gameObject, Vector3.zero);
		// Three seconds let the refused payment show its notice.
		FrameRunner.Run(3f);

		// No bonus food is added to food 2.
		Assert.Equal(50, DataLogic.GetFoodQuantity(2));
		Assert.Contains(Localization.instance.Get("full_warehouse"), PopupTexts());
		Assert.DoesNotContain(Popups(), p => p.sceneName == "PopupBonusPanel");
		// The dog's collider stays enabled, so the bonus can be tapped again once there is room.
		Assert.True(dog.GetComponent<BoxCollider>().enabled);	// still there to be tapped
		Assert.True(dog.gameObject.activeSelf);
	}

	// ---- poking the workers ----

	[Fact]
	public void TappedWorkerStopsToWonderThenGoesOn()
	{
		// Init spawns the workers from the cached Worker and character prefabs.
		Workers().Init();
		FrameRunner.Run(0.2f);
		Worker mikage = WorkerOf(1);
		Vector3 walking = mikage.transform.localPosition;
		// Between the two readings the worker has moved, so it was walking when it is tapped.
		FrameRunner.Run(0.2f);
		Assert.NotEqual(walking, mikage.transform.localPosition);

		// A zero drag vector counts as a tap on the worker.
		Assert.True(TouchController.Instance.TouchObject(mikage.gameObject, Vector3.zero));
		Vector3 stopped = mikage.transform.localPosition;
		FrameRunner.Run(1f);

		Assert.Equal(stopped, mikage.transform.localPosition);
		// The collider is disabled while the worker wonders, so it cannot be tapped a second time.
		Assert.False(mikage.GetComponent<BoxCollider>().enabled);

		// The test raises the wonder animation's end event itself, on the character object found
		// under the worker.
		BoneOf(mikage).GetComponent<UnityAnimationEventListener>().OnAnimationEvent("wonder_end");
		FrameRunner.Run(0.2f);

		Assert.True(mikage.GetComponent<BoxCollider>().enabled);
		Assert.NotEqual(stopped, mikage.transform.localPosition);
	}

	[Fact]
	public void FlickAcrossAWorkerDoesNotStopIt()
	{
		Workers().Init();
		FrameRunner.Run(0.2f);
		Worker hachiken = WorkerOf(2);

		// A 30-unit drag is treated as a flick rather than a tap, so the worker keeps walking.
		TouchController.Instance.TouchObject(hachiken.gameObject, new Vector3(30f, 0f, 0f));

		Assert.True(hachiken.GetComponent<BoxCollider>().enabled);
	}

	// ---- the truck's round ----

	[Fact]
	public void TruckTakesTheMeatOutAndBringsTheFoodBackThenComesAgain()
	{
		TruckController truck = Road();
		// Record adds each distinct state in the order it is seen, so this list shows the truck's
		// whole round.
		List<string> states = new List<string>();
		truck.Init();
		Until(() => Record(truck, states) == "TruckWaitMaterialState", 5f);
		// One more frame passes after the change into the wait state before any meat is added; the
		// next test does the same.
		FrameRunner.Step();

		// The meats are foods 1 and 3, which Meat places in fields 1 and 3.
		Assert.True(truck.AddMaterial(Meat(1)));
		Assert.True(truck.AddMaterial(Meat(3)));
		Set(Get(truck, "currentState"), "time", DateTime.Now.AddSeconds(-5));	// 5 s with no more meat
		// The loop keeps recording states while it waits for the balloon to show.
		Until(() => Record(truck, states) != null && truck.truckBalloon.activeSelf, 5f);
		// The balloon's sprite name combines the two loaded meats, 1 and 3.
		Assert.Equal("meat1_3", truck.foregroundMeat.spriteName);
		Until(() => Record(truck, states) == "TruckGoOutByeByeState", 20f);
		Assert.Equal(new[] { "f1", "f3" }, SpritesIn(LogicController.Instance.GetBasket()));	// the food flies to the warehouse button
		Until(() => Record(truck, states) == "TruckComeWaitMaterialState", 20f);

		// The full round in order: wait, take the meat out, return with food, leave, and come
		// again.
		Assert.Equal(new[] { "TruckComeWaitMaterialState", "TruckWaitMaterialState", "TruckGoBringMaterialOutState",
			"TruckComeReturnFoodState", "TruckWaitReturnFoodState", "TruckGoOutByeByeState", "TruckComeWaitMaterialState" }, states);
		Assert.False(truck.truckBalloon.activeSelf);
		// The food container was emptied when the food was handed over.
		Assert.Empty(truck.Truck.foodContainer);
		Assert.Empty(SpritesIn(LogicController.Instance.GetBasket()));	// landed, back in the cache
		Until(() => StateOf(truck) == "TruckWaitMaterialState", 5f);
		// Back in the wait state, the truck accepts meat again.
		Assert.True(truck.IsCanAddMaterial());
	}

	[Fact]
	public void TruckTakesMeatOnlyWhileWaitingAndLeavesOnlyWithMeat()
	{
		TruckController truck = Road();
		truck.Init();

		Assert.False(truck.AddMaterial(Meat(2)));	// still driving in
		Until(() => StateOf(truck) == "TruckWaitMaterialState", 5f);
		FrameRunner.Step();
		// The wait time is set 60 seconds back, but with no meat loaded the truck does not leave.
		Set(Get(truck, "currentState"), "time", DateTime.Now.AddSeconds(-60));
		FrameRunner.Run(3f);

		Assert.Equal("TruckWaitMaterialState", StateOf(truck));	// nothing to bring out
		Assert.True(truck.AddMaterial(Meat(2)));
		FrameRunner.Run(3f);
		Assert.Equal("TruckWaitMaterialState", StateOf(truck));	// a new meat restarts the 5 s wait
	}

	// ---- the special shop tab of LevelupPanel, on the farm ----

	LevelupController SpecialShop()
	{
		// FirstScene.Create sets up the first scene's managers, including the popup manager that
		// Popups() reads.
		FirstScene.Create();
		FrameRunner.Run(0.2f);	// the warning panel's load never finishes: popups wait in the manager's queue with their data
		// The worker prefabs are made before Cache so that the cache lists them, which unlocking
		// Tokiwa needs.
		WorkerPrefabs();
		GameObject pagePrefab = Prefab("Page", typeof(PageContent));
		Cache();
		WorkerController workers = Fields();
		LogicController logic = Logic();
		// The only special item view, CoopView, covers items 2 and 10 and worker 6; the logic's
		// specItemsView list holds just this view.
		SpecialItemView coop = Child(workers.transform, "CoopView").AddComponent<SpecialItemView>();
		Set(coop, "itemIds", new[] { 2, 10 });
		Set(coop, "workerId", 6);
		Set(logic, "specItemsView", new[] { coop });

		// There are three level-up pages, each with a Buttons child and a hidden Max child; the
		// cow test checks the first page's pair.
		LevelupPageRoot pageRoot = Add<LevelupPageRoot>("Pages");
		pageRoot.pages = new Transform[3];
		for (int i = 0; i < 3; i++) {
			pageRoot.pages[i] = Child(pageRoot.transform, "Page" + (i + 1)).transform;
			Child(pageRoot.pages[i], "Buttons");
			Child(pageRoot.pages[i], "Max").SetActive(false);
		}

		GameObject panel = new GameObject("LevelupPanel");
		// The panel is kept inactive while its components are added and wired, so their Awake and
		// OnEnable run only at the SetActive(true) below, with every field already set.
		panel.SetActive(false);
		PageManager pager = Child(panel.transform, "Pager").AddComponent<PageManager>();
		Set(pager, "moveTarget", Child(pager.transform, "Move").transform);
		Set(pager, "pagePrefab", pagePrefab);
		Set(pager, "maxPage", 1);
		LevelupController levelup = panel.AddComponent<LevelupController>();
		Set(levelup, "pageManager", pager);
		Set(levelup, "logicCtrl", logic);	// what LevelupController.Set receives from the farm
		panel.SetActive(true);
		return levelup;
	}

	// The PersonConfirmPanel's OK: the popup calls back with its param once hidden.
	PersonConfirmData Confirm()
	{
		// FindLast picks the newest confirm popup, the one the latest request queued.
		PersonConfirmData data = (PersonConfirmData)Popups().FindLast(p => p.sceneName == "PersonConfirmPanel").data;
		data.OnOkClick();
		return data;
	}

	static List<string> PopupTexts()
	{
		// Popups whose data is not PopupData map to null, so the indexes stay the same as in
		// Popups(); the helper test relies on this when it reads PopupTexts()[popups].
		return Popups().ConvertAll(p => p.data is PopupData ? ((PopupData)p.data).popupContent : null);
	}

	// ---- prefabs and the cache ----

	void BonusPrefabs()
	{
		// The BonusContainer's BoxCollider is what UntilDogWaits polls: the dog can be tapped only
		// while it is enabled.
		GameObject container = Prefab("BonusContainer", typeof(BoxCollider), typeof(LookAtCamera), typeof(BonusContainer));
		Set(container.GetComponent<BonusContainer>(), "msgObj", Child(container.transform, "Msg"));
		Set(container.GetComponent<BonusContainer>(), "rotationFixTransform", Child(container.transform, "Rotation").transform);
		Prefab("Dog", typeof(Animation), typeof(UnityAnimationEventListener));
	}

	// ---- the farm's objects ----

	LogicController Logic()
	{
		LogicController logic = Add<LogicController>("Game");
		// The controller is disabled, so its Start does not run; the fields below are set by hand
		// instead.
		logic.enabled = false;	// its Start lays out the whole farm, not needed here
		Set(logic, "m_FlyingContainer", Child(logic.transform, "Flying").transform);
		GameObject basket = Child(logic.transform, "WareHouseButton");
		basket.AddComponent<UIPanel>();
		Set(logic, "m_BasketContainer", basket.transform);
		// There are three flying points, P0 to P2.
		Set(logic, "m_Point", new[] { Child(logic.transform, "P0").transform, Child(logic.transform, "P1").transform, Child(logic.transform, "P2").transform });
		Set(logic, "m_WarehousePoint", Child(basket.transform, "Point").transform);
		Set(logic, "m_EffectCtrl", Child(logic.transform, "Effects").AddComponent<EffectController>());
		// The empty view array and product list leave the code that loops over them nothing to do.
		Set(logic, "specItemsView", new SpecialItemView[0]);
		Set(logic, "m_Agri", new List<AgriProduct>());
		return logic;
	}

	WorkerController Fields()
	{
		// A TutorialManager is added only when none exists yet.
		if (TutorialManager.Instance == null) {
			Add<TutorialManager>();
		}
		Add<TouchController>();
		WorkerController workers = Add<WorkerController>("Workers");
		// Three fields, each with a TopLeft and BottomRight limit at (−300, 200) and (300, −200).
		// The limits array is interleaved: field i uses entries 2i and 2i + 1, so Field2 uses
		// limits[2] and limits[3].
		Transform[] fields = new Transform[3];
		Transform[] limits = new Transform[6];
		for (int i = 0; i < 3; i++) {
			fields[i] = Child(workers.transform, "Field" + (i + 1)).transform;
			limits[2 * i] = Child(fields[i], "TopLeft").transform;
			limits[2 * i].localPosition = new Vector3(-300f, 200f, 0f);
			limits[2 * i + 1] = Child(fields[i], "BottomRight").transform;
			limits[2 * i + 1].localPosition = new Vector3(300f, -200f, 0f);
		}
		Set(workers, "fields", fields);
		Set(workers, "limitPoints", limits);
		return workers;
	}

	WorkerController Workers()
	{
		// The prefabs come first and then the cache, so the controller built by Fields finds them.
		WorkerPrefabs();
		Cache();
		return Fields();
	}

	static Worker WorkerOf(int id)
	{
		// Returns the first worker with the id, or null when none is spawned.
		foreach (Worker w in UnityEngine.Object.FindObjectsOfType(typeof(Worker))) {
			if (w.Id == id) {
				return w;
			}
		}
		return null;
	}

	static GameObject BoneOf(Worker worker)
	{
		// This is the character object, made from the named prefab, that carries the animation
		// event listener.
		return worker.GetComponentInChildren<CharactorController>().gameObject;
	}

	// ---- the dog's way and the bonus controller ----

	BonusController Farmyard()
	{
		FirstScene.Create();
		FrameRunner.Run(0.2f);
		// The dog prefabs go in before Cache for the same reason as in SpecialShop.
		BonusPrefabs();
		Cache();
		Add<TouchController>();
		BonusController bonus = Add<BonusController>("Bonus");
		Set(bonus, "way", Way());
		Set(bonus, "m_Camera", Camera.main);
		return bonus;
	}

	Way Way()
	{
		Way way = Add<Way>("Way");
		way.limit1 = Child(way.transform, "Limit1").transform;
		// The two limits span a 400 by 200 rectangle around the Way's origin.
		way.limit1.localPosition = new Vector3(-200f, 100f, 0f);
		way.limit2 = Child(way.transform, "Limit2").transform;
		way.limit2.localPosition = new Vector3(200f, -100f, 0f);
		return way;
	}

	BonusContainer UntilDogWaits()
	{
		BonusContainer dog = null;
		// The assignment inside the condition keeps the found container. The wait ends when the
		// dog exists and its collider is enabled, that is, when it can be tapped, and fails after
		// 10 seconds.
		Until(() => (dog = UnityEngine.Object.FindObjectOfType<BonusContainer>()) != null && dog.GetComponent<BoxCollider>().enabled, 10f);
		return dog;
	}

	static void SetNextLoginBonus(DateTime when)
	{
		// DataLogic keeps the user data in a private static field, which is read by reflection so
		// that the due time can be set directly.
		UserData user = (UserData)typeof(DataLogic).GetField("userData", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		user.NextLoginBonus = when;
	}

	// Seeds the engine's random numbers so that the next Random.Range(0, max) satisfies the condition.
	static void SeedFirstRange(int max, Func<int, bool> wanted)
	{
		// Seeds 1, 2, 3, … are tried, with one draw each. On the first seed whose draw passes,
		// that seed is set again so the game's next draw repeats it. For example, if seed 3 draws
		// 12 and the condition is r < 20, the loop stops at 3 and Random is reseeded with 3.
		int seed = 0;
		do {
			UnityEngine.Random.seed = ++seed;
		} while (!wanted(UnityEngine.Random.Range(0, max)));
		UnityEngine.Random.seed = seed;
	}

	// ---- the truck's road ----

	TruckController Road()
	{
		Add<TutorialManager>();
		TruckPrefabs();
		// AnimalPrefab and GetSmokeEffect are made alongside the truck prefabs before the cache is
		// built.
		AnimalPrefab();
		Prefab("GetSmokeEffect");
		Cache();
		// Logic supplies the LogicController whose basket the returned food flies into.
		Logic();
		TruckController truck = Add<TruckController>("Truck");
		Set(truck, "way", Way());
		truck.meatSlider = Child(truck.transform, "Slider").AddComponent<UISlider>();
		truck.truckBalloon = Child(truck.transform, "Balloon");
		// The balloon starts hidden; the truck round test expects it to be shown once meat is
		// loaded and hidden again after the round.
		truck.truckBalloon.SetActive(false);
		truck.foregroundMeat = Child(truck.truckBalloon.transform, "Fore").AddComponent<UISprite>();
		truck.backgroundMeat = Child(truck.truckBalloon.transform, "Back").AddComponent<UISprite>();
		return truck;
	}

	static AgriProductInfo Meat(int foodId)
	{
		AgriProductInfo info = new AgriProductInfo();
		info.foodId = foodId;
		// Food 3 goes to field 3, food 2 to field 2, and every other food to field 1; so Meat(1)
		// is food 1 in field 1.
		info.fieldId = foodId == 3 ? 3 : (foodId == 2 ? 2 : 1);
		info.foodQuantity = 1;
		return info;
	}

	static List<string> SpritesIn(Transform t)
	{
		List<string> names = new List<string>();
		// GetComponentsInChildren without includeInactive skips inactive objects, so sprites that
		// have landed and been deactivated are not listed.
		foreach (UISprite sprite in t.GetComponentsInChildren<UISprite>()) {
			names.Add(sprite.spriteName);
		}
		return names;
	}

	static string StateOf(TruckController truck)
	{
		SSTouchableObjectState state = (SSTouchableObjectState)Get(truck, "currentState");
		// The result is null until the truck has a current state.
		return state == null ? null : state.GetState();
	}

	static string Record(TruckController truck, List<string> states)
	{
		string state = StateOf(truck);
		// A state is added only when it differs from the last one recorded, so repeated polls of
		// the same state make a single entry.
		if (state != null && (states.Count == 0 || states[states.Count - 1] != state)) {
			states.Add(state);
		}
		return state;
	}

	// Runs frames (game time) until the condition holds.
	static void Until(Func<bool> done, float maxSeconds)
	{
		// The limit is measured in game time (Time.time), which FrameRunner advances.
		double end = Time.time + maxSeconds;
		// The condition is checked before each step, so one that already holds costs no frames.
		while (!done()) {
			Assert.True(Time.time < end, "condition not reached in " + maxSeconds + " s");
			FrameRunner.Step();
		}
	}

}
