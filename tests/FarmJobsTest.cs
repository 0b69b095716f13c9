/*
 * Tests the farm's harvest, growth and level-up flows on a farm built by FarmTest.CreateFarm,
 * using saved animals from Saved. Input goes through TouchController.Instance.TouchObject, or
 * through SendMessage to the controllers' button handlers. FrameRunner advances time, OK is
 * pressed on popups registered with Panel or Register, and the checks read DataLogic's stored
 * foods, tickets, coins and levels. Event multipliers are set directly on EventData.Instance;
 * FarmScene resets it to no event each time a farm is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Farm jobs on the farm as the app leaves it after the start (FarmTest), the tutorial done.
public class FarmJobsTest : FarmTest
{
	public FarmJobsTest()
	{
		PlayerPrefs.SetInt("done_tutorial", 1);
	}

	[Fact]
	public void TappingOrFlickingGrownHensStoresTheirEggsAndRestocksTheField()
	{
		// Three grown hens (material 501) are placed in field 3.
		CreateFarm(Saved(501, true), Saved(501, true), Saved(501, true));
		int eggs = DataLogic.GetFoodQuantity(4);

		// The first hen is tapped, and the first hen in the list is then dragged by 12 units; both
		// gestures harvest.
		Assert.True(TouchController.Instance.TouchObject(Animals(3)[0].gameObject, Vector3.zero));
		Assert.True(TouchController.Instance.TouchObject(Animals(3)[0].gameObject, new Vector3(12f, 0f, 0f)));
		FrameRunner.Run(3f);

		Assert.Equal(eggs + 2, DataLogic.GetFoodQuantity(4));
		List<AgriProduct> field = Animals(3);
		// The field is restocked to three animals: the untouched grown hen plus two young ones of
		// material 401 or 501.
		Assert.Equal(3, field.Count);
		Assert.Equal(1, field.Count(a => a.isAdult()));
		Assert.All(field, a => Assert.Contains(a.dataMaterial.id, new[] { 401, 501 }));
	}

	[Fact]
	public void AnimalsStillGrowingOrMeatWithNoTruckAreNotHarvested()
	{
		// A hen that is still growing, and a grown 401 animal whose harvest goes to food 1 and the
		// truck.
		CreateFarm(Saved(501, false), Saved(401, true));
		int eggs = DataLogic.GetFoodQuantity(4), chicken = DataLogic.GetFoodQuantity(1);
		AgriProduct hen = Animals(3).First(a => a.dataMaterial.id == 501);
		AgriProduct broiler = Animals(3).First(a => a.dataMaterial.id == 401);

		TouchController.Instance.TouchObject(hen.gameObject, Vector3.zero);
		Assert.Equal(Localization.instance.Get("wait_grow_animal_touch"), NoticeText());
		TouchController.Instance.TouchObject(broiler.gameObject, Vector3.zero);
		// Unlike the growing notice, this text is compared as a literal string rather than read
		// from Localization.
		Assert.Equal("The truck is not here to take the meat. Wait for it to come.", NoticeText());
		Assert.Equal(eggs, DataLogic.GetFoodQuantity(4));
		Assert.Equal(chicken, DataLogic.GetFoodQuantity(1));

		FrameRunner.Run(3f);	// the truck has come and waits for meat
		TouchController.Instance.TouchObject(broiler.gameObject, Vector3.zero);
		Assert.Equal(chicken + 1, DataLogic.GetFoodQuantity(1));
		// The one harvested meat is now in the truck's food container.
		Assert.Single(TruckController.Instance.Truck.foodContainer);
	}

	[Fact]
	public void HelperItemsAndTheEventMultiplyTheHarvest()
	{
		CreateFarm(Saved(101, true), Saved(101, true));
		DataLogic.SetTicket(50);
		Popup unlocked = Panel("PopupPanel");
		Assert.True(DataLogic.BuyItem(4));	// the cow helper: milk ×2; Aikawa joins
		Assert.NotNull(DataLogic.GetItem(4));
		FrameRunner.Run(1f);
		// Presses OK on the popup announcing the worker who joined.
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
		// The second harvest adds 3 (5 − 2) while both the item and the event are active.
		Assert.Equal(milk + 5, DataLogic.GetFoodQuantity(5));
	}

	[Fact]
	public void AFullWarehouseRefusesTheHarvestAndOffersTheWarehouse()
	{
		CreateFarm(Saved(501, true));
		// Tops food 4 up to exactly 50.
		DataLogic.AddFoodNoShowBonus(4, 50 - DataLogic.GetFoodQuantity(4));	// a full box of eggs
		// Fills the warehouse with boxes of 50 of foods 6, 7, … until CanAddToWareHouse refuses
		// the next one.
		for (int food = 6; DataLogic.CanAddToWareHouse(food, 50); food++) {
			DataLogic.AddFoodNoShowBonus(food, 50);
		}
		EventData.Instance.hasEvent = true;	// double eggs
		EventData.Instance.event_type = EventData.EVENT_DOUBLE_EGG;
		EventData.Instance.from_local = DateTime.Now.AddHours(-1);
		EventData.Instance.to_local = DateTime.Now.AddHours(1);
		// The warehouse popup is registered in the level-0 scene dictionary; OK on the
		// full-warehouse notice is expected to open it.
		Popup popup = Panel("PopupPanel"), warehouse = Register<Popup>("WareHousePanel", null, "_sceneLevel0Dict");
		SSPanel header = gamePanel.gameObject.AddComponent<SSPanel>();	// the GamePanel, shown as the app shows it after Top
		header.transform.parent = new GameObject("GamePanel").transform;
		((Dictionary<string, SSPanel>)Get(SSSceneManager.Instance, "_sceneDict"))["GamePanel"] = header;
		Set(SSSceneManager.Instance, "_currentLevel", 0);	// as the closed Opening leaves it
		// The GamePanel is shown first so that the test can check it is still current after the
		// warehouse opens.
		SSSceneManager.Instance.ShowPopup("GamePanel", null);
		FrameRunner.Run(1f);
		AgriProduct hen = Animals(3)[0];

		TouchController.Instance.TouchObject(hen.gameObject, Vector3.zero);
		FrameRunner.Run(1f);

		Assert.Equal(50, DataLogic.GetFoodQuantity(4));
		Assert.True(hen.isAdult() && hen.isLiving);
		Assert.Equal(1, hen.foodQuantity);	// the refused harvest is not multiplied again on the next tap
		Assert.Equal(Localization.instance.Get("full_warehouse"), ((PopupData)popup.data).popupContent);

		popup.Ok();
		FrameRunner.Run(1f);
		// OK on the notice opened the warehouse, and the GamePanel stays shown as the current
		// panel.
		Assert.True(warehouse.gameObject.activeInHierarchy);
		Assert.True(header.gameObject.activeInHierarchy);
		Assert.Same(header, SSSceneManager.Instance.currentPanel);
	}

	[Fact]
	public void NewAnimalsFollowTheFieldLevelsRates()
	{
		HashSet<int> materials = new HashSet<int>();
		for (int i = 0; i < 300; i++) {
			DFood food;
			DMaterial material;
			// CreateNextFood picks a material for field 1 and the food that material yields.
			DataLogic.CreateNextFood(1, out food, out material);
			Assert.Equal(material.food_id, food.id);
			materials.Add(material.id);
		}

		Assert.Equal(new[] { 101, 201 }, materials.OrderBy(id => id).ToArray());	// level 1: 50/50, the big ones 0
	}

	[Fact]
	public void TheFarmClockGrowsEveryAnimalForTickets()
	{
		// One young animal per field: 101, 301 and 501.
		CreateFarm(Saved(101, false), Saved(301, false), Saved(501, false));
		DataLogic.SetTicket(50);
		Popup confirm = Panel("PersonConfirmPanel"), unlocked = Panel("PopupPanel");

		logic.SendMessage("OnTimeButtonClick");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		// The clock cost 5 tickets: 50 − 5 = 45.
		Assert.Equal(45, DataLogic.UserTicket);
		Assert.Equal(3, AllAnimals().Count(a => a.isAdult()));
		Assert.Contains(DPersonTable.GetPersonByUnlockItem(1).name, ((PopupData)unlocked.data).popupContent);	// the farmhand joins
	}

	[Fact]
	public void GrowingInstantlyWithTooFewTicketsOffersTheTicketShop()
	{
		CreateFarm(Saved(101, false));
		DataLogic.SetTicket(2);
		// The confirm controller is registered so that OK can be sent straight to its OnOkClick.
		PersonConfirmController confirm = Confirm();
		Popup tickets = Panel("PopupTicketPanel");

		logic.SendMessage("OnTimeButtonClick");
		FrameRunner.Run(1f);
		confirm.SendMessage("OnOkClick");
		FrameRunner.Run(1f);

		Assert.Equal(2, DataLogic.UserTicket);
		Assert.False(AllAnimals()[0].isAdult());
		// 2 tickets is below the 5-ticket price, so the ticket shop is offered with the price in
		// its text.
		Assert.Equal(string.Format(Localization.instance.Get("not_enough_ticket"), 5), ((PopupData)tickets.data).popupContent);

		PressBack();	// the offer closed; the same confirm again, closed by Back: neither OK nor Cancel
		FrameRunner.Run(1f);
		// The offer's data is cleared, so any new offer on the second attempt would show up as
		// non-null data.
		tickets.data = null;
		logic.SendMessage("OnTimeButtonClick");
		FrameRunner.Run(1f);
		PressBack();
		FrameRunner.Run(1f);
		Assert.False(confirm.gameObject.activeInHierarchy);
		Assert.Null(tickets.data);
	}

	[Fact]
	public void AFieldLevelUpForCoinsAddsAnAnimalToTheField()
	{
		// With no saved animals, each field is stocked anew.
		CreateFarm();
		DataLogic.SetPoint(300);
		LevelupController levelup = LevelupPanel();
		Popup confirm = Panel("PersonConfirmPanel"), done = Panel("PopupFieldLevelupPanel");

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		// The next field level costs 200 coins.
		Assert.Equal("200", ((NomalFieldViewer)Get(levelup, "fieldViewer")).fieldPrice.text);
		levelup.SendMessage("OnBuyLevelupField");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);
		Assert.Equal(2, ((LevelupPopupData)done.data).level);
		done.Ok();
		FrameRunner.Run(1f);

		// 300 − 200 = 100, and the coin label below shows the same amount.
		Assert.Equal(100, DataLogic.UserPoint);
		Assert.Equal(2, DataLogic.GetCurrentLevelField(1).level);
		// Level 2 of field 1 holds 4 animals.
		Assert.Equal(4, Animals(1).Count);
		Assert.Equal("100", ((UILabel)Get(GamePanelController.Instance, "m_Coin")).text);
	}

	[Fact]
	public void AFieldOverItsMaximumLosesOnlyItsOwnExtraAnimals()
	{
		// Three young cows in field 1 and three grown hens in field 3.
		CreateFarm(Saved(101, false), Saved(101, false), Saved(101, false), Saved(501, true), Saved(501, true), Saved(501, true));
		DLevelField henHouse = DataLogic.GetCurrentLevelField(3);
		int max = henHouse.total_material;
		henHouse.total_material = 1;	// its level data changed after the hens came
		// The finally block restores the shared level data even when the touch throws, so later
		// tests see the real maximum.
		try {
			TouchController.Instance.TouchObject(Animals(3)[0].gameObject, Vector3.zero);
		} finally {
			henHouse.total_material = max;
		}

		Assert.Single(Animals(3));
		// Field 1's three cows are untouched.
		Assert.Equal(3, Animals(1).Count);
	}

	[Fact]
	public void AFieldLevelUpWithTooFewCoinsIsRefused()
	{
		CreateFarm();
		// 150 coins is short of the 200 price.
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
		// The young pig in field 2, whose remaining time is measured before the worker's level-up.
		AgriProduct pig = Animals(2)[0];
		float before = pig.GetRemainTime();

		logic.SendMessage("OnShopButtonClick");
		FrameRunner.Run(1f);
		// Tab 1 is the worker tab.
		levelup.OnSelectTab(1);
		levelup.SendMessage("OnBuyLevelupWorker");
		FrameRunner.Run(1f);
		confirm.Ok();
		FrameRunner.Run(1f);

		// The level-up cost 5 tickets: 50 − 5 = 45.
		Assert.Equal(45, DataLogic.UserTicket);
		Assert.Equal(2, DataLogic.GetCurrentLevelWoker(2).level);
		Assert.Equal(2, ((LevelupPopupData)done.data).id);
		// The remaining time drops by more than a factor of 1.1.
		Assert.True(pig.GetRemainTime() < before / 1.1f);
	}

	[Fact]
	public void SavedAnimalsKeepTheirWorkersSpeedUpWhenTheFarmStartsAgain()
	{
		DataLogic.SetTicket(50);
		Assert.True(DataLogic.UnlockLevelWorker(2, 2));	// the pig field's worker: 1.2× faster

		CreateFarm(Saved(301, false));

		// Saved gives a 10 s start time and a 3600 s total, started just now: 10 + 3600 / 1.2 =
		// 3010 s, less up to 5 s for time that passes before this check.
		Assert.InRange(Animals(2)[0].GetRemainTime(), 10f + 3600f / 1.2f - 5f, 10f + 3600f / 1.2f);
	}

	[Fact]
	public void AWorkerLevelUpWithTooFewTicketsOffersTheTicketShop()
	{
		CreateFarm();
		// 3 tickets is short of the 5-ticket price.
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

	// The LevelupPanel as loaded before: its controller with the views it fills.
	LevelupController LevelupPanel()
	{
		LevelupController levelup = Register<LevelupController>("LevelupPanel");
		// Wire fills each field with a new child object; array fields get six elements.
		Wire(levelup, "tabController", "fieldViewer", "specialViewer", "nomalField", "specialShop");
		NomalFieldViewer viewer = (NomalFieldViewer)Get(levelup, "fieldViewer");
		Wire(viewer, "fieldLevels", "fieldName", "fieldPrice", "fieldDescription", "fieldMaterial1", "fieldMaterial2", "fieldBuyButton",
			"workerLevels", "workerName", "workerPrice", "workerDescription", "workerSprite", "workerBuyButton", "fieldMaxLevel", "workerMaxLevel");
		viewer.fieldPrice.gameObject.AddComponent<UILabelAutoSize>();
		return levelup;
	}

	// The PersonConfirmPanel as loaded before.
	PersonConfirmController Confirm()
	{
		PersonConfirmController confirm = Register<PersonConfirmController>("PersonConfirmPanel");
		Wire(confirm, "coinImage", "dialogRoot", "buttonsObj");
		Set(confirm, "price", Child<UILabel>(confirm.gameObject, "Price").gameObject.AddComponent<LabelAlignCenter>());
		return confirm;
	}

	string NoticeText()
	{
		// Reads the text of the notice label inside gameUI's noTruckMessage; both notices in the
		// growing test appear there.
		return ((UILabel)Get(Get(gameUI, "noTruckMessage"), "label")).text;
	}

	#endregion
}
