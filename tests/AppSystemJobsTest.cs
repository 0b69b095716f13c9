/*
 * These xUnit facts exercise the app's system-level jobs by building Unity scene objects by hand,
 * stepping frames through FrameRunner, and checking the side effects that get recorded: scheduled
 * notifications, requested levels, opened URLs, Android calls and saved PlayerPrefs. xUnit runs
 * the constructor once per fact, and it empties the static singletons and recorded lists so no
 * state carries over from the previous fact. Helpers assemble only the controllers a fact needs,
 * setting their private fields by reflection before they wake. Facts that need a server response
 * call UseServer and then poll with RunUntil until the coroutine has stored its result. Popups are
 * captured rather than shown: the scene manager is marked busy, so each request lands in its
 * waiting queue with its data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// App / system jobs: live event, PR flag, news car, local notifications, resume, Ginsaji 1 bonus,
// back key, main screens, update message, banner ads; the processor screen (ProcessorTest) for the notifications.
public class AppSystemJobsTest : ProcessorTest
{
	public AppSystemJobsTest()
	{
		// What a fresh start of the app would have: no server data held in memory yet.
		foreach (Type t in new[] { typeof(EventData), typeof(AdCarDataList), typeof(UserRegData), typeof(VersionData) }) {
			// The private static _instance of each singleton is cleared by reflection, so data
			// loaded by an earlier fact does not stay in memory; if a type had no such field,
			// GetField would return null and this line would throw.
			t.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		// These statics are shared by every fact in the process, and later asserts compare the
		// lists by exact count and content, so they must start empty.
		Global.isEnablePr = false;
		EtceteraAndroid.ScheduledNotifications.Clear();
		EtceteraAndroid.CancelledNotifications.Clear();
		AndroidJavaObject.Calls.Clear();
	}

	#region helpers
	// A scene object whose inspector fields are set before it wakes.
	static T Make<T>(string name, params object[] fields) where T : Component
	{
		GameObject go = new GameObject(name);
		// A GameObject that is inactive when AddComponent runs delays the component's Awake and
		// OnEnable until SetActive(true) below, so the reflected fields are already in place when
		// the component first reads them.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		// Arguments come in name, value pairs, so ("m_Coin", label) sets the field m_Coin to
		// label.
		for (int i = 0; i < fields.Length; i += 2) {
			Set(c, (string)fields[i], fields[i + 1]);
		}
		go.SetActive(true);
		return c;
	}

	static Coroutine Run(MonoBehaviour owner, string method, params object[] args)
	{
		// Non-public methods are included so private coroutines can be started. Invoke returns the
		// IEnumerator, and StartCoroutine then runs it on owner.
		MethodInfo m = owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		return owner.StartCoroutine((IEnumerator)m.Invoke(owner, args));
	}

	// Popups asked for while another one is showing wait in the scene manager's queue, with their data.
	static List<SSPopupData> HoldPopups()
	{
		// The returned list is the manager's live queue, so facts read popups[0] and popups[1] as
		// requests arrive after this call.
		Set(SSSceneManager.Instance, "_isShowing", true);
		return (List<SSPopupData>)Get(SSSceneManager.Instance, "popupsWaiting");
	}

	static JSONObject EventJson(int type, long fromSeconds, long toSeconds, string link = "")
	{
		// Times are built relative to the current UTC second: fromSeconds -3600 and toSeconds 3600
		// give an event that started an hour ago and ends in an hour, while 3600 and 7200 give one
		// that has not begun yet. The link is inserted into the JSON text as is.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return new JSONObject("{\"event\":true,\"current_time\":" + now + ",\"from\":" + (now + fromSeconds) + ",\"to\":" + (now + toSeconds)
			+ ",\"img_url\":\"\",\"link_url\":\"" + link + "\",\"event_type\":" + type + "}");
	}

	static void FinishTutorial()
	{
		// Facts that must run after the tutorial call this before FirstScene.Create, so the flag
		// is already saved when the scene starts.
		PlayerPrefs.SetInt("done_tutorial", 1);
	}

	static TabController TabMenu()
	{
		GameObject menu = new GameObject("TabMenu");
		// Tabs are children in creation order, so facts reach a tab by its index, for example
		// GetChild(0) for the first.
		for (int i = 0; i < 5; i++) {
			new GameObject("Tab" + i).AddComponent<TabItem>().transform.parent = menu.transform;
		}
		return menu.AddComponent<TabController>();
	}

	// The GamePanel scene's controller with the fields it dereferences; its tabs send SelectTab to it.
	static GamePanelController GamePanel()
	{
		TabController tabs = TabMenu();
		GamePanelController panel = Make<GamePanelController>("GamePanel", "m_TabController", tabs,
			"m_ProcessorNotify", new GameObject("ProcessorNotify"), "m_Coin", Add<UILabel>("Coin"),
			"m_Ticket", Add<UILabel>("Ticket"), "m_MissionNotif", Add<UISprite>("MissionNotif"));
		// Tab clicks are delivered by sending SelectTab to the panel's GameObject, and _startTab
		// picks index 2 of the five tabs.
		Set(tabs, "_eventReceiver", panel.gameObject);
		Set(tabs, "_functionName", "SelectTab");
		Set(tabs, "_startTab", 2);
		return panel;
	}

	// The Game scene's LogicController (asleep: its farm is not built), with one growing animal in field 1.
	static LogicController Farm(float secondsLeft)
	{
		GameObject root = new GameObject("Game");
		root.SetActive(false);
		// m_Grids gets three grids, but only grid 0 holds an animal.
		GridAuto[] grids = new GridAuto[3];
		for (int i = 0; i < 3; i++) {
			grids[i] = new GameObject("Grid" + i).AddComponent<GridAuto>();
			grids[i].transform.parent = root.transform;
		}
		GameObject animal = new GameObject("Animal");
		animal.transform.parent = grids[0].transform;
		animal.AddComponent<GridItem>();
		GrowUp grow = animal.AddComponent<GrowUp>();
		// With startTime set to now and totalTime set to secondsLeft, Farm(600f) finishes about
		// 600 seconds from now, which the pause facts expect as the farm reminder's delay.
		grow.startTime = GameTime.Now;
		grow.initTime = 0f;
		Set(grow, "totalTime", secondsLeft);
		Set(animal.AddComponent<Animal>(), "m_Growup", grow);
		LogicController logic = root.AddComponent<LogicController>();
		Set(logic, "m_Grids", grids);
		Set(logic, "m_Agri", new List<AgriProduct>());
		return logic;
	}
	#endregion

	#region 9. live event
	[Fact]
	public void LiveEventFromTheServerDoublesMilk()
	{
		// CheckEvent runs as a coroutine, and RunUntil steps frames until the response sets
		// hasEvent.
		UseServer();
		AppController app = FirstScene.Create();

		Run(app, "CheckEvent");
		RunUntil(() => EventData.Instance.hasEvent);

		Assert.True(EventData.Instance.IsInEvent());
		Assert.Equal(EventData.EVENT_DOUBLE_MILK, EventData.Instance.getEventType());
		// The same argument 5 is reused below to show that the answer follows the event window.
		Assert.True(DataLogic.IsInEvent(5));
		Assert.False(DataLogic.IsInEvent(1));

		// Here the event starts an hour from now, so the check is false. Moving from_local one
		// second into the past then flips it to true, which shows the local start time is what
		// gets compared.
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_DOUBLE_MILK, 3600, 7200));	// asked about before it starts
		Assert.False(DataLogic.IsInEvent(5));
		EventData.Instance.from_local = DateTime.Now.AddSeconds(-1);	// then its start comes
		Assert.True(DataLogic.IsInEvent(5));

		// EVENT_TEXTURE.Length is one past its last index, so a type equal to it is out of range
		// and getEventType answers -1.
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_TEXTURE.Length, -3600, 3600));	// a type past the known ones is no event
		Assert.Equal(-1, EventData.Instance.getEventType());
	}

	[Fact]
	public void ProcessingTimeIsHalvedOnlyDuringAHalfTimeEvent()
	{
		ProcessorProcessorInfo kitchen = new ProcessorProcessorInfo(1);

		// Slot 0 starts while a half-time event covers now. Slot 1 starts after loading an event
		// that ended an hour ago, so only slot 0 is halved.
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_HALF_TIME, -3600, 3600));
		Assert.True(kitchen.StartProcess(16, 0));
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_HALF_TIME, -7200, -3600));
		Assert.True(kitchen.StartProcess(16, 1));

		// Croquette takes 1 minute in the kitchen at level 0.
		Assert.InRange((kitchen.ProcessingInfos[0].endTime - DateTime.Now).TotalSeconds, 28, 30.5);
		// A one-minute process becomes about 30 seconds in slot 0 and stays about 60 in slot 1;
		// the ranges allow a couple of seconds for the time spent running the fact.
		Assert.InRange((kitchen.ProcessingInfos[1].endTime - DateTime.Now).TotalSeconds, 58, 60.5);
	}
	#endregion

	#region 10. PR flag
	[Fact]
	public void PrFlagIsAskedOnceAndKept()
	{
		UseServer();
		Add<APIManager>("ApiManager");
		SystemManager system = Add<SystemManager>();

		// Trick asks the server in a coroutine, and the fact waits until the answer has been saved
		// under pr_enable_key1.
		system.Trick();
		RunUntil(() => PlayerPrefs.HasKey("pr_enable_key1"));

		Assert.True(Global.isEnablePr);
		Assert.Equal(1, PlayerPrefs.GetInt("pr_enable_key1"));

		// The flag in memory is cleared so that a true value after the second Trick can only come
		// from PlayerPrefs.
		Global.isEnablePr = false;
		system.Trick();
		Assert.True(Global.isEnablePr); // from the saved flag, without asking
	}

	[Fact]
	public void PrFlagIsOffWhenTheServerCannotBeReached()
	{
		Add<APIManager>("ApiManager");
		SystemManager system = Add<SystemManager>();
		FieldInfo host = typeof(APIManager).GetField("HOST", BindingFlags.Static | BindingFlags.NonPublic);
		object saved = host.GetValue(null);
		// Port 1 on the loopback address makes the request fail. The finally block restores HOST
		// even if RunUntil throws, because the static outlives this fact.
		host.SetValue(null, "127.0.0.1:1/");
		try {
			Global.isEnablePr = true;
			system.Trick();
			RunUntil(() => !Global.isEnablePr);
		} finally {
			host.SetValue(null, saved);
		}
		// A failed request saves no flag.
		Assert.False(PlayerPrefs.HasKey("pr_enable_key1"));
	}
	#endregion

	#region 11. news car
	[Fact]
	public void NewsCarDrivesInWithATextOfTheBuiltInTableWhenNothingWasFetchedAndATapSendsItAway()
	{
		GameObject container = new GameObject("NewsContainer");
		container.AddComponent<BoxCollider>();
		container.AddComponent<LookAtCamera>();
		GameObject msg = new GameObject("Msg");
		msg.transform.parent = container.transform;
		UISysFontLabel label = new GameObject("Label").AddComponent<UISysFontLabel>();
		label.transform.parent = msg.transform;
		TextMsgAutoSize text = msg.AddComponent<TextMsgAutoSize>();
		Set(text, "bg", new GameObject("Bg").transform);
		Set(text, "msg", label);
		NewsContainer news = container.AddComponent<NewsContainer>();
		Set(news, "msgText", text);
		Set(news, "msgObj", msg);
		Set(news, "rotationFixTransform", container.transform);
		GameObject shingo = new GameObject("Shingo");
		GameObject vehicle = new GameObject("Vehicle");
		vehicle.AddComponent<Animation>();
		vehicle.transform.parent = shingo.transform;
		// Both hand-built objects are registered as the cache's prefabs before it wakes.
		CacheManager cache = Make<CacheManager>("Cache", "prefabs", new[] { container, shingo });
		Way way = Add<Way>();
		way.limit1 = new GameObject("Limit1").transform;
		// The limits span x from -300 to 300, and the car sent away is expected at x -400, past
		// the left limit.
		way.limit1.localPosition = new Vector3(-300, 200, 0);
		way.limit2 = new GameObject("Limit2").transform;
		way.limit2.localPosition = new Vector3(300, -200, 0);
		NewsController controller = Make<NewsController>("News", "way", way, "m_CacheCtrl", cache, "m_Camera", Add<Camera>());

		// Fifteen seconds of frames give the controller's timer time to place a car on the way.
		FrameRunner.Run(15f);
		UISysFontLabel shown = null;
		// Polls until some label under the way has non-empty text and keeps that label.
		RunUntil(() => (shown = Array.Find(way.GetComponentsInChildren<UISysFontLabel>(), l => l.Text != "")) != null);

		// Since no news was fetched, the shown text must be one of the built-in DAdCarTable
		// entries.
		Assert.Contains(shown.Text, DAdCarTable.GetList().Values.Select(a => a.text));
		NewsContainer car = way.GetComponentInChildren<NewsContainer>();
		controller.OnTouch(car.gameObject, Vector3.zero);
		RunUntil(() => !car.gameObject.activeSelf);
		// The last argument is the precision in decimal places, so -400.04 would still pass.
		Assert.Equal(-400f, car.transform.localPosition.x, 1);
	}

	[Fact]
	public void NewsOfTopPriorityShowsMostOften()
	{
		NewsController controller = Add<NewsController>();
		// RandomNews is private, so it is called through reflection; it returns a DAdCar whose
		// priority is tallied.
		MethodInfo pick = typeof(NewsController).GetMethod("RandomNews", BindingFlags.Instance | BindingFlags.NonPublic);

		Dictionary<int, int> shown = new Dictionary<int, int> { { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 } };
		// Over 600 draws, priority 1 expects 600 × 20 / 30 = 400, and the range 330 to 470 allows
		// ±70 for chance. Priority 5 expects 20 against priority 2's 80, so the strict comparison
		// is very unlikely to fail at random.
		for (int i = 0; i < 600; i++) {
			shown[((DAdCar)pick.Invoke(controller, null)).priority]++;
		}

		// Ranks 20, 4, 3, 2, 1 of 30 for priorities 1..5 of the built-in table.
		Assert.InRange(shown[1], 330, 470);
		Assert.True(shown[5] < shown[2]);
	}
	#endregion

	#region 12-13. notifications, resume
	[Fact]
	public void PausingSchedulesTheRemindersAndResumingClearsThem()
	{
		AppController app = FirstScene.Create();
		// The app reads its farm through the private logic field, so the grow time of Farm(600f)
		// is what the farm reminder uses.
		Set(app, "logic", Farm(600f));

		FrameRunner.Pause(true);

		// The order is fixed: the 72-hour reminder comes first (72 × 3600 = 259200 seconds), then
		// the farm reminder.
		Assert.Equal(2, EtceteraAndroid.ScheduledNotifications.Count);
		EtceteraAndroid.Notification week = EtceteraAndroid.ScheduledNotifications[0], farm = EtceteraAndroid.ScheduledNotifications[1];
		Assert.Equal(72 * 3600, week.secondsFromNow);
		Assert.Equal(Localization.instance.Get("notification_72hours"), week.tickerText);
		// A little time passes after GrowUp.startTime was set, so the delay may be just under 600.
		Assert.InRange(farm.secondsFromNow, 598, 600);
		Assert.Equal(Localization.instance.Get("notification_full_farm"), farm.tickerText);
		Assert.Equal("Ginsaji Farm 2", farm.title);

		FrameRunner.Pause(false);

		// Resuming must remove every scheduled reminder.
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	[Fact]
	public void PausingWhileFoodIsProcessingAlsoSchedulesAllProcessorsDone()
	{
		// The tutorial is finished first, so the processor screen can start work.
		FinishTutorial();
		AppController app = FirstScene.Create();
		Set(app, "logic", Farm(600f));
		CreateProcessorScreen();
		Assert.True(processor.Processors[0].StartProcess(16, 0));	// croquette: 1 minute

		FrameRunner.Pause(true);

		// The processor reminder comes third, after the two that a pause schedules anyway.
		Assert.Equal(3, EtceteraAndroid.ScheduledNotifications.Count);
		EtceteraAndroid.Notification done = EtceteraAndroid.ScheduledNotifications[2];
		// It matches the one-minute croquette, minus the time spent running the fact.
		Assert.InRange(done.secondsFromNow, 58, 60);
		Assert.Equal(Localization.instance.Get("all_processor_completed"), done.tickerText);
		Assert.Equal("Ginsaji Farm 2", done.title);
	}

	[Fact]
	public void NoRemindersWhenPushIsOffOrBeforeTheFarmLoaded()
	{
		AppController app = FirstScene.Create();
		// Quitting before any farm has been attached schedules nothing.
		FrameRunner.Quit();
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);

		// With no grow time left, quitting yields one notification instead of the two that
		// Farm(600f) gives on pause.
		Set(app, "logic", Farm(0f));
		FrameRunner.Quit();
		Assert.Single(EtceteraAndroid.ScheduledNotifications);

		EtceteraAndroid.ScheduledNotifications.Clear();
		// With off_push_key set to 1, pausing schedules nothing, even though the farm is present.
		PlayerPrefs.SetInt("off_push_key", 1);
		FrameRunner.Pause(true);
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	[Fact]
	public void ResumingRegistersAndFetchesTheEventAndTodaysNews()
	{
		UseServer();
		// The date is stored in the invariant culture so the parse below reads it back the same
		// way. Yesterday's date makes the resume fetch today's news.
		PlayerPrefs.SetString("last_pr_date", DateTime.Now.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		AppController app = FirstScene.Create();
		// One frame runs before the panel is attached, so the scene's first frame happens without
		// it.
		FrameRunner.Step();
		Set(app, "gamePanel", GamePanel());

		FrameRunner.Pause(false);
		// Waits for both results, because the event and the news date come from separate requests.
		RunUntil(() => EventData.Instance.hasEvent && DateTime.Parse(PlayerPrefs.GetString("last_pr_date"), CultureInfo.InvariantCulture).Date == DateTime.Today);

		Assert.NotEmpty(PlayerPrefs.GetString("token"));
		Assert.NotEmpty(PlayerPrefs.GetString("invite_code_key"));
		// The saved invite code must equal the one held by the registration data.
		Assert.Equal(UserRegData.Instance.invitationCode, PlayerPrefs.GetString("invite_code_key"));
		Assert.Equal(3, AdCarDataList.Instance.GetList().Count);
		Assert.True(EventData.Instance.IsInEvent());
	}
	#endregion

	#region 14. Ginsaji 1 bonus
	static Gin_1_BonusController Gin1Panel()
	{
		return Make<Gin_1_BonusController>("Gin_1_BonusPanel", "title", new GameObject("Title"), "mTicketIcon", new GameObject("Icon"),
			"detailLabel", Add<UISysFontLabel>("Detail"), "noTicketLabel", Add<UISysFontLabel>("NoTicket"), "light", new GameObject("Light"));
	}

	[Fact]
	public void OpeningFromGinsaji1PaysItsTicketsOnce()
	{
		FinishTutorial();
		FirstScene.Create();
		// Both bonus facts build and enable the tab menu before opening the bonus; this fact
		// differs only in having finished the tutorial.
		SSSceneManager.Instance.TabMenu = TabMenu();
		SSSceneManager.Instance.EnableTabMenu(true);
		List<SSPopupData> popups = HoldPopups();
		int tickets = DataLogic.UserTicket;

		LauncherManager.Instance.OnOpenFromGinsaji_1("10");
		Assert.Equal("Gin_1_BonusPanel", popups[0].sceneName);
		Gin_1_BonusController panel = Gin1Panel();
		// Setting the queued data on the panel is what pays the tickets: the count rises by 10,
		// the pref records 10, and the bonus is then no longer held.
		panel.Set(popups[0].data);

		Assert.Equal(tickets + 10, DataLogic.UserTicket);
		Assert.Equal("エゾノーチケットを10枚GET!!", panel.detailLabel.Text);
		Assert.Equal(10, PlayerPrefs.GetInt(LauncherManager.PREF_GET_TICKET_FROM_GIN1));
		Assert.False(LauncherManager.Instance.IsHavingBonus());

		// A second open with the same value queues a second popup but pays nothing, so the panel
		// shows its no-ticket label instead of the detail.
		LauncherManager.Instance.OnOpenFromGinsaji_1("10");
		panel.Set(popups[1].data);

		Assert.Equal(tickets + 10, DataLogic.UserTicket);
		Assert.True(panel.noTicketLabel.gameObject.activeSelf);
		Assert.False(panel.detailLabel.gameObject.activeSelf);
	}

	[Fact]
	public void Ginsaji1BonusOutsideOneTo25IsIgnoredAndDuringTheTutorialWaits()
	{
		FirstScene.Create();
		SSSceneManager.Instance.TabMenu = TabMenu();
		SSSceneManager.Instance.EnableTabMenu(true);
		List<SSPopupData> popups = HoldPopups();

		// Zero, 26, a non-number and null are all rejected, and none of them leaves a bonus held.
		foreach (string value in new[] { "0", "26", "x", null }) {
			LauncherManager.Instance.OnOpenFromGinsaji_1(value);
			Assert.False(LauncherManager.Instance.IsHavingBonus());
		}
		// Twenty-five is accepted and held, but while the tutorial runs no popup is queued.
		LauncherManager.Instance.OnOpenFromGinsaji_1("25");

		Assert.True(LauncherManager.Instance.IsHavingBonus());
		Assert.Empty(popups);
	}
	#endregion

	#region 15. back key
	[Fact]
	public void BackKeyOnTheMainScreenQuits()
	{
		FinishTutorial();
		FirstScene.Create();
		FrameRunner.Run(1f);
		((GameObject[])Get(SSSceneManager.Instance, "_shield"))[1].SetActive(false); // the first scene has shown

		PressBack();

		Assert.Equal(1, Application.QuitCount);
	}

	[Fact]
	public void BackKeyIsIgnoredDuringTheTutorialAndWhileAScreenLoads()
	{
		// Without FinishTutorial the tutorial is running, so the back key must not quit.
		FirstScene.Create();
		FrameRunner.Run(1f);
		((GameObject[])Get(SSSceneManager.Instance, "_shield"))[1].SetActive(false);
		PressBack();

		Assert.Equal(0, Application.QuitCount);

		// The tutorial is switched off through its private field, while shield 1 is active again,
		// so the back key is still ignored.
		Set(TutorialManager.Instance, "isRunningTutorial", false);
		((GameObject[])Get(SSSceneManager.Instance, "_shield"))[1].SetActive(true);
		PressBack();

		Assert.Equal(0, Application.QuitCount);
	}
	#endregion

	#region 16. main screens
	[Fact]
	public void TabsOpenTheirScreenWithItsMusic()
	{
		FinishTutorial();
		FirstScene.Create();
		GamePanelController panel = GamePanel();
		SSSceneManager.Instance.EnableTabMenu(true);
		TabController tabs = SSSceneManager.Instance.TabMenu;
		// The mission marker is turned on so the fact can check that opening that tab hides it.
		// RequestedLevels is then cleared, so only levels requested by the click are counted.
		panel.ShowMissionNotif(true);
		FrameRunner.Run(0.5f);
		Application.RequestedLevels.Clear();

		// Clicking child 0 opens MissionPanel, switches the music to bgm2 and makes tab 0 current.
		tabs.transform.GetChild(0).SendMessage("OnClick");
		FrameRunner.Run(0.5f);

		Assert.Equal(new[] { "MissionPanel" }, Application.RequestedLevels);
		Assert.Equal("bgm2", SoundManager.Instance.CurrentBMG);
		Assert.Equal(0, tabs.CurrentTab);
		Assert.False(((UISprite)Get(panel, "m_MissionNotif")).gameObject.activeSelf);
	}

	[Fact]
	public void TabsIgnoreTapsUntilTheGameHasLoaded()
	{
		FinishTutorial();
		FirstScene.Create();
		// Unlike the previous fact, EnableTabMenu is never called, so the click must request no
		// level.
		GamePanel();
		FrameRunner.Run(0.5f);
		Application.RequestedLevels.Clear();

		SSSceneManager.Instance.TabMenu.transform.GetChild(0).SendMessage("OnClick");
		FrameRunner.Run(0.5f);

		Assert.Empty(Application.RequestedLevels);
	}
	#endregion

	#region 17. update message
	[Fact]
	public void UpdateMessageAfterAnAppUpdateMigratesWallpapersThenShowsTheEvent()
	{
		UseServer();
		FinishTutorial();
		// The eight processor entries are saved before Reload, so the reloaded data holds them
		// when the version migration runs.
		PlayerPrefs.SetString("boughtProcessor", "{\"1\":{\"val\":1},\"2\":{\"val\":1},\"3\":{\"val\":1},\"4\":{\"val\":1},\"5\":{\"val\":1},\"6\":{\"val\":1},\"7\":{\"val\":1},\"8\":{\"val\":1}}");
		Reload();
		FirstScene.Create();
		GamePanelController panel = GamePanel();
		// VersionCheck fetches the update message, and RunUntil waits until its text has arrived.
		SystemManager.Instance.VersionCheck();
		RunUntil(() => VersionData.Instance.text != null);
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_DOUBLE_EGG, -3600, 3600, "http://example.com/event"));
		List<SSPopupData> popups = HoldPopups();

		// The update popup comes first, and the stored version becomes 6. The Processor wallpaper
		// is then marked as unlocked before while Food is not, and only one popup is queued until
		// OK is pressed.
		panel.CheckUpdateMsgOrEvent();

		Assert.Equal("PopupPanel", popups[0].sceneName);
		Assert.Equal(VersionData.Instance.text, ((PopupData)popups[0].data).popupContent);
		Assert.Equal(6, DataLogic.GameVersion);
		Assert.True(DataLogic.IsUnlockWallpaperBefore(Global.NoteTab.Processor));
		Assert.False(DataLogic.IsUnlockWallpaperBefore(Global.NoteTab.Food));
		Assert.Single(popups);

		((PopupData)popups[0].data).OnOkClick();

		Assert.Equal("PopupEventPanel", popups[1].sceneName);
		PopupEventData shown = (PopupEventData)popups[1].data;
		Assert.Equal("egg_x2", shown.eventTexture);
		PopupEventController eventPopup = Add<PopupEventController>();	// its picture, shipped beside the game
		eventPopup.eventNote = Add<UISysFontLabel>();
		eventPopup.eventLimitTime = Add<UISysFontLabel>();
		eventPopup.eventImg = Add<UITexture>();
		eventPopup.Set(shown);
		// Loading the texture is asynchronous, so the fact waits for mainTexture before clicking.
		RunUntil(() => eventPopup.eventImg.mainTexture != null);
		Assert.True(PopupController.isWorkingNow);
		eventPopup.SendMessage("OnImageClick");
		Assert.False(PopupController.isWorkingNow);	// the special exchange's notice may show again
		shown.OnImageClick();
		// The data's OnImageClick opens the event's link exactly once.
		Assert.Equal(new[] { "http://example.com/event" }, Application.OpenedURLs);
	}

	[Fact]
	public void NoUpdateMessageDuringTheTutorialNorOnceSeen()
	{
		// Version 6 is loaded directly, without the server, and a current double-milk event is
		// set.
		VersionData.Instance.LoadFromJson(new JSONObject("{\"type\":0,\"value\":6,\"text\":\"new\",\"url\":\"\"}"));
		EventData.Instance.LoadFromJson(EventJson(EventData.EVENT_DOUBLE_MILK, -3600, 3600));
		FirstScene.Create();
		GamePanelController panel = GamePanel();
		List<SSPopupData> popups = HoldPopups();

		panel.CheckUpdateMsgOrEvent();

		// During the tutorial the version is recorded as seen, yet no popup is queued.
		Assert.Equal(6, DataLogic.GameVersion);
		Assert.Empty(popups);

		Set(TutorialManager.Instance, "isRunningTutorial", false);
		panel.CheckUpdateMsgOrEvent();

		// Once the tutorial is off, only the event popup appears, because version 6 was already
		// marked as seen.
		Assert.Equal(new[] { "PopupEventPanel" }, popups.Select(p => p.sceneName));
	}
	#endregion

	#region 18. banner ads
	/// <summary>
	/// This is the exact text AndroidJavaObject records for a call that shows the banner.
	/// </summary>
	const string SHOW_BANNER = "com.beltelio.util.Util.ShowNendAdv(True)";

	[Fact]
	public void BannerShowsWithTheGamePanelOnceTheTutorialIsDone()
	{
		FinishTutorial();
		FirstScene.Create();

		GamePanel();

		// Building the game panel after the tutorial produces this single show call and nothing
		// else.
		Assert.Equal(new[] { SHOW_BANNER }, AndroidJavaObject.Calls);
	}

	[Fact]
	public void BannerStaysHiddenDuringTheTutorialAndMakesWayForAWebPage()
	{
		FirstScene.Create();
		GamePanel();
		// While the tutorial runs, the panel asks to hide the banner instead.
		Assert.Equal(new[] { "com.beltelio.util.Util.ShowNendAdv(False)" }, AndroidJavaObject.Calls);
		AndroidJavaObject.Calls.Clear();
		WebViewSSController web = Make<WebViewSSController>("WebViewPanel", "title", Add<UISprite>("Title"));

		// After half a second, opening a web page destroys the banner.
		web.Set(new WebViewData(WebViewType.NEWS, "http://example.com/news"));
		FrameRunner.Run(0.5f);
		Assert.Equal(new[] { "com.beltelio.util.Util.DestroyNendAdv()" }, AndroidJavaObject.Calls);
		web.Close();

		// Closing the page shows the banner again as the last recorded call.
		Assert.Equal(SHOW_BANNER, AndroidJavaObject.Calls.Last());
	}
	#endregion
}
