using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// The app's start and its server jobs: boot, saved progress, version check, user, push, invitation code and rewards.
public class AppStartJobsTest : FarmTest, IDisposable
{
	/// <summary>
	/// These are the names of the empty GameObjects that Top() puts in its CacheManager's prefab
	/// list, split on single spaces.
	/// </summary>
	const string PREFABS = "GetMaterial101 GetMaterial201 GetMaterial301 GetMaterial401 GetMaterial501 101 201 301 401 501 "
		+ "101young 201young 301young 401young Animal GrowUp GetSmokeEffect Track TruckContainer Mikage Hachiken Komaba "
		+ "Aikawa Yoshino Tokiwa Tamako Dog B_Mikage B_Hachiken B_Komaba WorkerAction";

	/// <summary>
	/// The real console is kept so Dispose can restore it. Everything written during the test goes
	/// to log, which Asked searches.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// Holds the server's version node as it was before ServerVersion changed it, or null when the
	/// test left it alone.
	/// </summary>
	JsonNode serverVersion;

	/// <summary>
	/// The console is redirected before any app code runs, so every line the test prints is
	/// captured. SenderId is nulled so a test can show that nothing set it.
	/// </summary>
	public AppStartJobsTest()
	{
		Console.SetOut(log);
		UserRegData.Instance.token = null;
		UserRegData.Instance.invitationCode = string.Empty;
		WebViewObject.LoadedUrls.Clear();
		GCMManager.SenderId = null;
	}

	/// <summary>
	/// The captured log is written out only after the real console is back, so a test's output
	/// still shows. The server settings are shared by every test, so a changed version answer must
	/// be put back here.
	/// </summary>
	public void Dispose()
	{
		Console.SetOut(console);
		console.Write(log.ToString());
		if (serverVersion != null) {
			ServerSettings()["version"] = serverVersion;
		}
	}

	// ---- 1. Boot ----

	[Fact]
	public void BootGoesFromTheWarningToTopThenLoadsTheFarmAndRegistersTheUser()
	{
		AppController app = Boot();
		TopController top = Top();
		OpeningSSController opening = Opening();
		LoadedFarm(top);
		PopupController update = Popup();

		// 5.2 seconds of game time let the warning screen's timer run out, so the app moves on to
		// Top by itself. ShowTop, in contrast, taps the warning screen.
		FrameRunner.Run(5.2f);
		Assert.Contains(APIManager.ApiHostUrl + "/ginsaji/index_pop.html", WebViewObject.LoadedUrls);
		Assert.Equal("bgm1", SoundManager.Instance.CurrentBMG);
		Assert.True(top.gameObject.activeInHierarchy);
		Assert.Same(Get(top, "m_CacheCtrl"), Global.gameCacheCtrl);
		// The news panel and the saved PR flag come from separate jobs, so the test waits for both
		// before going on.
		RunUntil(() => Shown(opening) && PlayerPrefs.HasKey("pr_enable_key1"));

		opening.SendMessage("OnCloseClick");
		FrameRunner.Run(1f);
		top.SendMessage("Close");
		FrameRunner.Run(1f);
		Await(() => PlayerPrefs.HasKey("token"));

		Assert.True(top == null);
		Assert.Same(gameUI.Logic, app.Logic);
		Assert.Same(GamePanelController.Instance, app.GamePanel);
		Assert.Equal(9, AllAnimals().Count);
		Assert.True(Shown(update));
		Assert.Equal(VersionData.Instance.text, ((UILabel)Get(update, "m_Content")).text);
		Assert.Equal(6, DataLogic.GameVersion);
		Assert.True(SSSceneManager.Instance.TabMenu.IsEnable);
		Assert.Equal(PlayerPrefs.GetString("token"), UserRegData.Instance.token);
	}

	// ---- 2. Reload saved progress ----

	[Fact]
	public void NewGameStartsWithFiveFoodsAndFiftyTicketsAndASavedGameComesBack()
	{
		for (int food = 1; food <= 5; food++) {
			Assert.Equal(8, DataLogic.GetFoodQuantity(food));
		}
		Assert.Equal(50, DataLogic.UserTicket);
		// The tutorial must count as done before the ticket change; otherwise the change would not
		// be saved, as NothingIsSavedWhileTheTutorialRuns shows.
		FinishedTutorial();

		DataLogic.AddTicket(-20);
		Reload();

		// 50 − 20 = 30 survives the reload, while food 1, which was never touched, is still at its
		// starting 8.
		Assert.Equal(30, DataLogic.UserTicket);
		Assert.Equal(8, DataLogic.GetFoodQuantity(1));
	}

	// ---- 3. Save progress ----

	[Fact]
	public void PausingTheAppSavesTheWarehouseAndTheFarm()
	{
		FinishedTutorial();
		AppController app = Add<AppController>();
		// The app's logic is replaced by a one-animal farm, so the pause has a known farm to save.
		Set(app, "logic", Farm(DFoodTable.GetFood(5), DMaterialTable.GetMaterial(101)));
		DataLogic.AddFood(5, 4);

		// The pause is the only save step in this test; without it, Reload would bring back food 5
		// at its starting 8 instead of 8 + 4 = 12.
		FrameRunner.Pause(true);
		Reload();

		Assert.Equal(12, DataLogic.GetFoodQuantity(5));
		AgriProductInfo animal = DataLogic.GetAgriInfoList()[0];
		Assert.Equal(101, animal.materialId);
		Assert.Equal(1, animal.fieldId);
	}

	[Fact]
	public void NothingIsSavedWhileTheTutorialRuns()
	{
		// A TutorialManager without the done_tutorial flag stands for a tutorial still running.
		Add<TutorialManager>();

		DataLogic.AddTicket(10);
		Reload();

		// The 10 added tickets are lost: the count is still 50 and no ticket key was ever written.
		Assert.Equal(50, DataLogic.UserTicket);
		Assert.False(PlayerPrefs.HasKey("ticket"));
	}

	// ---- 4. Check the app version ----

	[Fact]
	public void ANewerOptionalVersionIsAnnouncedThenTheNewsOpens()
	{
		// Version 7 is newer than the game version 6 that the boot test checks. Type 0 makes the
		// notice optional, so OK goes on to the news, while type 1 in the next test keeps the
		// popup up.
		ServerVersion(0, 7);
		Boot();
		TopController top = Top();
		PopupController popup = Popup();
		OpeningSSController opening = Opening();

		ShowTop(top);
		RunUntil(() => Shown(popup));
		Assert.Equal(NoticeType.NOTICE_ONLY, VersionData.Instance.GetNoticeType());
		Assert.Equal("A new version is available.", ((UILabel)Get(popup, "m_Content")).text);

		popup.SendMessage("OnOkClick");
		RunUntil(() => Shown(opening));
		Assert.False(Shown(popup));
	}

	[Fact]
	public void AForcedUpdateKeepsThePopupAndOpensTheStore()
	{
		ServerVersion(1, 7);
		Boot();
		TopController top = Top();
		PopupController popup = Popup();
		// The list is cleared so the assert sees only the store URL opened in this test.
		Application.OpenedURLs.Clear();

		ShowTop(top);
		RunUntil(() => Shown(popup));
		popup.SendMessage("OnOkClick");
		FrameRunner.Run(1f);

		Assert.Equal(new[] { VersionData.Instance.url }, Application.OpenedURLs.ToArray());
		Assert.True(Shown(popup));
		// This test registers no OpeningPanel, so Asked would find its load failure if the forced
		// update had gone on to the news.
		Assert.False(Asked("OpeningPanel"));
	}

	[Fact]
	public void WithNoServerAnswerTheTopScreenStillOpensTheNews()
	{
		VersionData.Instance.Value = 0;
		Boot();
		TopController top = Top();
		BoxCollider tap = top.GetComponent<BoxCollider>();

		WithDeadServer(() => {
			ShowTop(top);
			RunUntil(() => tap.enabled);
		});

		Assert.Equal(-1, SystemManager.Instance.StatusCode);
		Assert.Equal(NoticeType.NO_UPDATE, VersionData.Instance.GetNoticeType());
		// Half a second more lets the app ask for the news panel, which is unregistered here, so
		// its load failure shows up in the log.
		FrameRunner.Run(0.5f);
		Assert.True(Asked("OpeningPanel"));
	}

	// ---- 5. Register the user ----

	[Fact]
	public void FirstStartRegistersTheUserAndLaterStartsKeepTheToken()
	{
		AppController app = Boot();

		CheckToken(app);
		string token = UserRegData.Instance.token;
		Assert.False(string.IsNullOrEmpty(token));
		Assert.Equal(token, PlayerPrefs.GetString("token"));

		UserRegData.Instance.token = null;
		CheckToken(app);
		Assert.Equal(token, UserRegData.Instance.token);
	}

	[Fact]
	public void WithNoServerAnswerTheUserStaysUnregisteredAndNothingElseIsAsked()
	{
		AppController app = Boot();

		// Every call inside runs against a port with no listener, so the registration fails and
		// the later jobs leave their values as the constructor set them.
		WithDeadServer(() => CheckToken(app));

		Assert.True(string.IsNullOrEmpty(UserRegData.Instance.token));
		Assert.False(SystemManager.Instance.LastStatus);
		Assert.Equal("Cannot connect to the server.", SystemManager.Instance.ErrMsg);
		Assert.Null(GCMManager.SenderId);
		Assert.Equal(string.Empty, UserRegData.Instance.invitationCode);
	}

	[Fact]
	public void ATokenTheServerDoesNotKnowRegistersNoPushNoCodeAndNoReward()
	{
		PlayerPrefs.SetString("token", "forgotten");
		PlayerPrefs.SetString("device_token", "device-1");
		AppController app = Boot();

		CheckToken(app);

		Assert.Equal(0, PlayerPrefs.GetInt("push_registered", 0));
		Assert.Equal(string.Empty, UserRegData.Instance.invitationCode);
		Assert.False(PlayerPrefs.HasKey("invite_code_key"));
		// 50 is the starting count, so no invitation reward was added.
		Assert.Equal(50, DataLogic.UserTicket);
		Assert.Equal("Your user is not registered. Please restart the game.", SystemManager.Instance.ErrMsg);
	}

	// ---- 6. Register for push notifications ----

	[Fact]
	public void TheDeviceTokenFromGcmIsRegisteredWithTheServer()
	{
		AppController app = Boot();

		CheckToken(app);
		Assert.Equal(Global.APP_ID, GCMManager.SenderId);
		Assert.Equal("Ginsaji Farm 2", GCMManager.Title);
		GCMEventListener.RaiseRegisterSucceed("device-1");
		Await(() => PlayerPrefs.GetInt("push_registered", 0) == 1);

		Assert.Equal("device-1", PlayerPrefs.GetString("device_token"));
	}

	// ---- 7. Get my invitation code ----

	[Fact]
	public void MyInvitationCodeIsFetchedOnceAndKept()
	{
		AppController app = Boot();

		CheckToken(app);
		string code = UserRegData.Instance.invitationCode;
		Assert.Equal(8, code.Length);
		Assert.Equal(code, PlayerPrefs.GetString("invite_code_key"));

		UserRegData.Instance.invitationCode = string.Empty;
		CheckToken(app);
		Assert.Equal(code, UserRegData.Instance.invitationCode);
	}

	// ---- 8. Collect rewards for friends I invited ----

	[Fact]
	public void AFriendUsingMyCodeGivesMeTicketsOnTheNextCheck()
	{
		AppController app = Boot();
		PopupBonusController popup = BonusPopup();
		CheckToken(app);
		// Friend registers a second user through the same SystemManager, which replaces the shared
		// token. That is why my token is saved here and put back before the next check.
		string me = UserRegData.Instance.token;
		Friend(UserRegData.Instance.invitationCode);
		UserRegData.Instance.token = me;

		CheckToken(app);
		Await(() => Shown(popup));

		Assert.Equal(55, DataLogic.UserTicket);
		Assert.Equal(1, PlayerPrefs.GetInt("invited_count_key"));
		Assert.Equal("1 friend(s) joined with your code. You got 5 tickets!", ((UILabel)Get(popup, "m_Content")).text);
	}

	// ---- the first scene, the scenes as loaded, the waits ----

	// The first scene of a returning player (tutorial done), with the server stand-in; the warning screen is
	// held by SSSceneManager as a scene already loaded, and the app starts on the next frame.
	AppController Boot()
	{
		UseServer();
		FinishedTutorial();
		AppController app = FirstScene.Create();
		Register<WarningController>("WarningPanel", null, "_sceneLevel0Dict");
		FrameRunner.Step();
		return app;
	}

	static void FinishedTutorial()
	{
		PlayerPrefs.SetInt("done_tutorial", 1);
		Add<TutorialManager>();
	}

	static TopController Top()
	{
		TopController top = Register<TopController>("TopPanel", null, "_sceneLevel0Dict");
		Set(top, "loading", new GameObject("Loading"));
		Set(top, "dots", new[] { new GameObject("Dot1"), new GameObject("Dot2"), new GameObject("Dot3") });
		Set(top, "boxCollider", top.gameObject.AddComponent<BoxCollider>());
		Set(top, "tapToPlayLabel", new GameObject("TapToPlay"));
		GameObject caches = new GameObject("CacheManager");
		// The holder stays inactive while its prefab list is filled and is activated only
		// afterwards. This way, any CacheManager code that runs on activation sees the full list.
		caches.SetActive(false);
		CacheManager cache = caches.AddComponent<CacheManager>();
		List<GameObject> prefabs = new List<GameObject>();
		foreach (string name in PREFABS.Split(' ')) {
			prefabs.Add(new GameObject(name));
		}
		cache.prefabs = prefabs.ToArray();
		caches.SetActive(true);
		Set(top, "m_CacheCtrl", cache);
		return top;
	}

	// The Game scene and the GamePanel popup as loaded before; the farm's prefabs (and the others Top preloads) in Top's cache.
	void LoadedFarm(TopController top)
	{
		foreach (string name in new[] { "Tamako", "Dog", "B_Mikage", "B_Hachiken", "B_Komaba", "WorkerAction" }) {
			Prefab(name);
		}
		WireGamePanel(Register<GamePanelController>("GamePanel"));
		FarmScene(Register<GameUIController>("Game", null, "_sceneLevel0Dict"));
		// Whatever cache the Game scene's set-up left in Global.gameCacheCtrl becomes Top's cache,
		// and the global is cleared. The boot test's Assert.Same then shows that Top itself put
		// its cache back.
		Set(top, "m_CacheCtrl", Global.gameCacheCtrl);
		Global.gameCacheCtrl = null;
	}

	// The warning screen is tapped: the app goes on to Top.
	void ShowTop(TopController top)
	{
		FrameRunner.Step();
		// OnTap is sent instead of waiting out the warning's timer, as the boot test does.
		UnityEngine.Object.FindObjectOfType<WarningController>().SendMessage("OnTap");
		RunUntil(() => top.gameObject.activeInHierarchy);
	}

	static OpeningSSController Opening()
	{
		OpeningSSController opening = Register<OpeningSSController>("OpeningPanel");
		Set(opening, "webviewFrame", new GameObject("Frame").transform);
		return opening;
	}

	static PopupController Popup()
	{
		PopupController popup = Register<PopupController>("PopupPanel");
		Set(popup, "m_BtnOK", new GameObject("OK"));
		Set(popup, "m_Content", new GameObject("Content").AddComponent<UILabel>());
		return popup;
	}

	static PopupBonusController BonusPopup()
	{
		PopupBonusController popup = Register<PopupBonusController>("PopupBonusPanel");
		Set(popup, "m_Content", new GameObject("Content").AddComponent<UILabel>());
		Set(popup, "titleImage", new GameObject("Title").AddComponent<UISprite>());
		Set(popup, "bonusImage", new GameObject("Bonus").AddComponent<SpriteResizer>());
		return popup;
	}

	// The farm as the Game scene holds it: one animal growing on field 1, three empty fields.
	static LogicController Farm(DFood food, DMaterial material)
	{
		GameObject go = new GameObject("Logic");
		// The object is never activated, so these components only hold the fields that the save
		// reads.
		go.SetActive(false);
		LogicController logic = go.AddComponent<LogicController>();
		AgriProduct animal = go.AddComponent<AgriProduct>();
		GrowUp growUp = go.AddComponent<GrowUp>();
		growUp.startTime = DateTime.Now;
		Set(animal, "m_Growup", growUp);
		animal.dataFood = food;
		animal.dataMaterial = material;
		Set(logic, "m_Agri", new List<AgriProduct> { animal });
		Set(logic, "m_Grids", new[] { go.AddComponent<GridAuto>(), go.AddComponent<GridAuto>(), go.AddComponent<GridAuto>() });
		return logic;
	}

	// A friend's phone: a new user who enters my code (the server then owes me a reward).
	static void Friend(string myCode)
	{
		// UserRegister replaces the shared token with the friend's new one, so Invitation then
		// sends my code as that friend.
		Await(SystemManager.Instance.UserRegister());
		Await(SystemManager.Instance.Invitation(myCode));
		Assert.NotNull(SystemManager.Instance.InviteBonus);
	}

	// AppController.CheckToken, as LoadGame / LoadPanel / the resume run it.
	static void CheckToken(AppController app)
	{
		// CheckToken is private and returns an IEnumerator, so it is found by reflection and run
		// as a coroutine on the app.
		MethodInfo checkToken = typeof(AppController).GetMethod("CheckToken", BindingFlags.Instance | BindingFlags.NonPublic);
		Await(app.StartCoroutine((IEnumerator)checkToken.Invoke(app, null)));
	}

	static void Await(Coroutine routine)
	{
		bool done = false;
		// The wrapper coroutine runs on SystemManager and sets done once routine has finished. The
		// frames that drive both come from the Func<bool> overload below.
		SystemManager.Instance.StartCoroutine(After(routine, () => done = true));
		Await(() => done);
	}

	static IEnumerator After(Coroutine routine, Action then)
	{
		yield return routine;
		then();
	}

	// Real-time frames of one millisecond of game time: server answers arrive, the warning screen's timer does not run out.
	static void Await(Func<bool> done)
	{
		// Each step advances only 0.001 s of game time, then sleeps 2 ms so the server thread can
		// answer. Within the 10 s wall-clock limit that is at most about 5000 steps, or about 5 s
		// of game time.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!done()) {
			Assert.True(DateTime.Now < end, "condition not reached");
			FrameRunner.Step(0.001f);
			Thread.Sleep(2);
		}
	}

	static bool Shown(SSController scene)
	{
		return scene.GetComponent<SSPanel>().IsShow;
	}

	/// <summary>
	/// Asking for a scene that no test registered makes the scene manager log this failure. Finding
	/// it in the captured log shows that the app asked for that scene.
	/// </summary>
	bool Asked(string scene)
	{
		return log.ToString().Contains("Scene '" + scene + "' couldn't be loaded");
	}

	// The API pointed at a loopback port nothing listens on, for these calls only (_SetHost takes only the first host).
	static void WithDeadServer(Action calls)
	{
		// HOST is a private static field, swapped by reflection. The port comes from binding a
		// listener to port 0, reading the port it was given and stopping it, so connections to
		// that port are refused.
		FieldInfo host = typeof(APIManager).GetField("HOST", BindingFlags.Static | BindingFlags.NonPublic);
		object live = host.GetValue(null);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		host.SetValue(null, "127.0.0.1:" + port + "/");
		try {
			calls();
		} finally {
			// HOST is restored in finally, so a failed assertion inside does not leave later tests
			// on the dead port.
			host.SetValue(null, live);
		}
	}

	// The server stand-in's /version/android answer for this test (its settings are read once, at its start).
	void ServerVersion(int type, int value)
	{
		// UseServer comes first, so the shared server exists before its settings are read.
		UseServer();
		JsonObject settings = ServerSettings();
		// The old node is cloned before the edits below, which change it in place; Dispose puts
		// the clone back.
		serverVersion = settings["version"].DeepClone();
		settings["version"]["type"] = type;
		settings["version"]["value"] = value;
	}

	static JsonObject ServerSettings()
	{
		// Both fields are private: GameTest's static server and GameServer's settings. The object
		// returned is the live one that Answer reads on every request, so edits take effect on the
		// next call.
		object server = typeof(GameTest).GetField("server", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		return (JsonObject)typeof(GameServer).GetField("settings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
	}
}
