/*
 * Exercises the main menu's features against the local game server and the recorded plug-in calls:
 * keyword and invitation codes, the keyword list, sharing, settings, screenshots, the news page,
 * the leaderboard and ticket purchases. Each test builds only the panels and inspector fields its
 * controller touches, and registers scene panels in SSSceneManager's "_sceneDict" so shows and
 * hides run through the manager. Popups are read with Seen, which waits for their text, clears it
 * and closes them, so one test can read several popups in a row. Objects passed through Made are
 * destroyed in Dispose, and the billing globals are reset there, so handlers tied to them do not
 * reach later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The menu's jobs, past the tutorial, with the first scene's managers; the boot
// itself (AppController.Start and what follows) is not run here.
public class MenuJobsTest : FarmTest, IDisposable
{
	const string WORD_TICKETS = "ぎんさじ";	// item 1001 (tickets) x3 (stubs/server/settings.json)
	const string WORD_FOOD = "ばんえい";	// food 3 x5

	/// <summary>
	/// Every object handed to Made; Dispose destroys them all.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();
	readonly PopupController popup;
	readonly PopupBonusController bonus;

	public MenuJobsTest()
	{
		// Marks the tutorial as done, so the panels behave as they do for a returning player.
		PlayerPrefs.SetInt("done_tutorial", 1);
		// The first scene is created for its managers but disabled, so its own start-up does not
		// run.
		FirstScene.Create().enabled = false;
		popup = Panel<PopupController>("PopupPanel");
		// The popup's text label is its own UILabel; Seen reads it and clears it.
		Set(popup, "m_Content", popup.gameObject.AddComponent<UILabel>());
		bonus = Panel<PopupBonusController>("PopupBonusPanel");
		Set(bonus, "m_Content", bonus.gameObject.AddComponent<UILabel>());
		Set(bonus, "titleImage", Made(new GameObject("title")).AddComponent<UISprite>());
		GameObject image = Made(new GameObject("bonusImage"));
		image.AddComponent<UISprite>();
		Set(bonus, "bonusImage", image.AddComponent<SpriteResizer>());
		// The plug-ins' recorded calls are static lists, so they are emptied here or one test's
		// posts, alerts and requests would show up in the next.
		FacebookAndroid.Posts.Clear();
		TwitterAndroid.StatusUpdates.Clear();
		EtceteraAndroid.ShownAlerts.Clear();
		EtceteraAndroid.ScheduledNotifications.Clear();
		GoogleIAB.InventoryQueries.Clear();
		GoogleIAB.PurchaseRequests.Clear();
		GoogleIAB.ConsumeRequests.Clear();
		WebViewObject.LoadedUrls.Clear();
	}

	// Handlers on the plug-ins' static events go with their objects.
	public void Dispose()
	{
		// Billing state is global and set by the shop's handlers; it is cleared so a test that
		// never opens the shop sees no billing.
		Global.billingSupported = false;
		Global.productList = null;
		foreach (GameObject go in made) {
			UnityEngine.Object.DestroyImmediate(go);
		}
	}

	#region 44 keyword / serial code
	[Fact]
	public void KeywordPaysItsTicketsAndShowsTheBonus()
	{
		// A new player, with the word typed into the label; the panel registers with the server
		// before it redeems the word.
		KeywordSSController keyword = Keyword(WORD_TICKETS);

		keyword.OnOkClick();

		// The starting 50 tickets plus the 3 this word pays give 53.
		Assert.Equal("You got Ticket x3!", Seen(bonus));
		Assert.Equal(53, DataLogic.UserTicket);
		// A paid word clears the input label.
		Assert.Equal("", ((UISysFontLabel)Get(keyword, "label")).Text);
		// The token the panel received at registration is kept in PlayerPrefs.
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("token")));
	}

	[Fact]
	public void UsedOrUnknownWordIsRefusedWithItsMessage()
	{
		// The word is first redeemed successfully, so the second try meets it as used.
		KeywordSSController keyword = Keyword(WORD_TICKETS);
		keyword.OnOkClick();
		Seen(bonus);

		((UISysFontLabel)Get(keyword, "label")).Text = WORD_TICKETS;
		keyword.OnOkClick();
		Assert.Equal("This keyword has already been used.", Seen(popup));

		((UISysFontLabel)Get(keyword, "label")).Text = "no such word";
		keyword.OnOkClick();
		Assert.Equal("This keyword or serial code does not exist.", Seen(popup));
		// Neither refusal pays anything: the count stays at the 53 from the first redemption.
		Assert.Equal(53, DataLogic.UserTicket);
	}

	[Fact]
	public void FoodRewardIsKeptWhileTheWarehouseIsFullAndPaidOnRetry()
	{
		// Filling foods 1 and 3 until every box of the first warehouse level is taken leaves no
		// room for the reward.
		DataLogic.AddFood(1, 550);	// foods 1-5: 558, 8, 50, 8, 8 = 16 boxes, the whole first level
		DataLogic.AddFood(3, 42);
		KeywordSSController keyword = Keyword(WORD_FOOD);

		keyword.OnOkClick();
		// A full warehouse refuses the reward, and food 3 stays at 50.
		Assert.Equal("The warehouse is full. Sell some food first.", Seen(popup));
		Assert.Equal(50, DataLogic.GetFoodQuantity(3));
		// The reward is kept under a PlayerPrefs key named after the word, so it can be paid
		// later.
		Assert.True(PlayerPrefs.HasKey(WORD_FOOD));

		// Retrying while still full is refused the same way and keeps the reward pending.
		keyword.OnOkClick();
		Assert.Equal("The warehouse is full. Sell some food first.", Seen(popup));
		Assert.True(PlayerPrefs.HasKey(WORD_FOOD));

		int price;
		// Selling 100 of food 1 makes room.
		DataLogic.SellInvisible(1, 100, out price);
		keyword.OnOkClick();
		// With room, the kept reward is paid: 50 + 5 = 55, and its pending key is removed.
		Assert.Equal("You got Beef x5!", Seen(bonus));
		Assert.Equal(55, DataLogic.GetFoodQuantity(3));
		Assert.False(PlayerPrefs.HasKey(WORD_FOOD));
	}
	#endregion

	#region 45 keyword list
	[Fact]
	public void KeywordListShowsUsedWordsAndMasksTheOthers()
	{
		// Redeeming the word first makes it the used entry in the list.
		KeywordSSController keyword = Keyword(WORD_FOOD);
		keyword.OnOkClick();
		Seen(bonus);
		// The list panel clones itemPrefab once per word into itemContainer, and its label holds
		// the line text.
		KeywordListSSController list = Panel<KeywordListSSController>("KeywordListPanel");
		list.itemPrefab = Made(new GameObject("KeywordItem"));
		list.itemPrefab.AddComponent<UISysFontLabel>();
		list.itemContainer = Made(new GameObject("Items")).transform;

		keyword.OnKeywordListClick();

		// The list comes from the server, so frames run until all four lines are built.
		RunUntil(() => list.itemContainer.childCount == 4);
		// An unused word is shown only by its number, its letters masked; a used one shows its
		// number and the word.
		Assert.Equal("1. ***************", Line(list, 0));
		Assert.Equal("3. " + WORD_FOOD, Line(list, 2));
	}
	#endregion

	#region 46 invitation code
	[Fact]
	public void FriendsInvitationCodeGivesTicketsAndClosesTheInput()
	{
		// A first player registers and gets an invitation code; clearing the token makes the panel
		// register a second player, who enters it.
		string friendsCode = NewUserWithCode();
		UserRegData.Instance.token = null;	// this player: registered by the panel
		InvitationSSController invitation = Invitation(friendsCode);

		invitation.OnOkClick();

		// The bonus popup uses the input title sprite for this reward.
		Assert.Equal("You got Ticket x5!", Seen(bonus));
		Assert.Equal("title_input", ((UISprite)Get(bonus, "titleImage")).spriteName);
		// 50 + 5 from the friend's code.
		Assert.Equal(55, DataLogic.UserTicket);
		// The flag stops the code from being entered again; the panel switches from the input view
		// to the used view.
		Assert.Equal(1, PlayerPrefs.GetInt("used_invitation_key"));
		Assert.True(((GameObject)Get(invitation, "usedView")).activeSelf);
		Assert.False(((GameObject)Get(invitation, "inputView")).activeSelf);
	}

	[Fact]
	public void OwnOrUnknownInvitationCodeIsRefused()
	{
		// The registered player keeps the token, so the code entered is their own.
		string ownCode = NewUserWithCode();
		InvitationSSController invitation = Invitation(ownCode);

		invitation.OnOkClick();
		Assert.Equal("You cannot enter your own invitation code.", Seen(popup));

		((UISysFontLabel)Get(invitation, "label")).Text = "NOSUCH23";
		invitation.OnOkClick();
		Assert.Equal("This invitation code does not exist.", Seen(popup));
		// No refusal pays tickets or sets the used flag.
		Assert.Equal(50, DataLogic.UserTicket);
		Assert.Equal(0, PlayerPrefs.GetInt("used_invitation_key"));
	}
	#endregion

	#region 47 share the invitation code
	[Fact]
	public void InvitationCodeIsSharedWithTheInviteImage()
	{
		// The image is deleted first, so the assertion below shows the share wrote it.
		File.Delete(Path.Combine(Application.persistentDataPath, "invite_share_image.png"));
		UserRegData.Instance.invitationCode = "ABCD2345";
		// Both panels share the same invitation code from UserRegData; the keyword panel's Twitter
		// button shares it too.
		InvitationSSController invitation = Invitation("");
		KeywordSSController keyword = Keyword("");

		invitation.SendMessage("OnFbClick");
		keyword.SendMessage("OnTwClick");

		Assert.Equal("Play Ginsaji Farm 2 with my invitation code ABCD2345 and get tickets! " + Global.FACEBOOK_LINK, FacebookAndroid.Posts[0].caption);
		Assert.NotNull(FacebookAndroid.Posts[0].image);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "invite_share_image.png")));
		Assert.Contains("ABCD2345", TwitterAndroid.StatusUpdates[0]);
	}
	#endregion

	#region 48-50 settings
	[Fact]
	public void SoundSwitchesAreSavedAndShownAgain()
	{
		SettingController setting = Setting();

		// Each ButtonOnOff is wired like the scene's, so a click reaches the setting controller's
		// handler.
		UICamera.Click(Button(setting, "bgmButton"));
		UICamera.Click(Button(setting, "seButton"));

		// The switches are saved as the strings "True" and "False", not as ints.
		Assert.Equal("False", PlayerPrefs.GetString("_isUseBGM"));
		Assert.Equal("False", PlayerPrefs.GetString("_isUseSE"));
		Assert.False(SoundManager.Instance.IsUseBGM);
		Assert.False(SoundManager.Instance.IsUseSE);

		// A new SoundManager reads the saved switches back, as after a restart; the fresh panel's
		// Set then shows both off icons.
		Add<SoundManager>();	// the next start reads them back
		setting = Setting();
		setting.Set(null);
		Assert.True(OffIcon(setting, "bgmButton").activeSelf);
		Assert.True(OffIcon(setting, "seButton").activeSelf);

		UICamera.Click(Button(setting, "bgmButton"));
		// A frame runs before the BGM state is checked after switching it back on.
		FrameRunner.Step();
		Assert.Equal("True", PlayerPrefs.GetString("_isUseBGM"));
		Assert.True(SoundManager.Instance.IsUseBGM);
	}

	[Fact]
	public void NotificationsOffAreNotScheduledAndOnAgainClearsThem()
	{
		SettingController setting = Setting();
		AppController app = AppController.Instance;

		UICamera.Click(Button(setting, "pushButton"));
		// Notifications off is kept as 1 under "off_push_key".
		Assert.Equal(1, PlayerPrefs.GetInt("off_push_key"));
		// With notifications off, the app's scheduling step schedules nothing.
		app.SendMessage("StartNotif");
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);

		// A notification as scheduled at an earlier pause, its id kept in the app's list, so
		// switching on must cancel it.
		int id = EtceteraAndroid.scheduleNotification(60, "", "", "", "-1");	// left from the last pause
		((List<int>)Get(app, "m_idNotifList")).Add(id);
		UICamera.Click(Button(setting, "pushButton"));
		// Switching back on stores 0 and cancels the notifications listed, leaving none scheduled.
		Assert.Equal(0, PlayerPrefs.GetInt("off_push_key"));
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	[Fact]
	public void ShareBonusIsPaidOncePerNetwork()
	{
		SettingController setting = Setting();
		// The panel is shown through the manager, and the test waits until the show is over, so
		// that Back is handled.
		SSSceneManager.Instance.ShowPopup("SettingPanel", null);
		RunUntil(() => !(bool)Get(SSSceneManager.Instance, "_isShowing"));

		setting.SendMessage("OnFbClick");
		// An error on the post pays nothing and releases the panel, so Back closes it.
		FacebookAndroid.RaisePostCompleted("network", null);	// a failed post is given up: no bonus, Back works again
		Assert.Equal(50, DataLogic.UserTicket);
		PressBack();
		RunUntil(() => !setting.gameObject.activeInHierarchy);

		SSSceneManager.Instance.ShowPopup("SettingPanel", null);
		RunUntil(() => setting.gameObject.activeInHierarchy);
		setting.SendMessage("OnFbClick");
		// Two successful posts pay only once: 50 + 10 = 60.
		FacebookAndroid.RaisePostCompleted(null, null);
		setting.SendMessage("OnFbClick");
		FacebookAndroid.RaisePostCompleted(null, null);
		Assert.Equal(60, DataLogic.UserTicket);
		// The first recorded post is the failed one, which carries the same caption.
		Assert.Equal("I'm playing Ginsaji Farm 2! " + Global.FACEBOOK_LINK, FacebookAndroid.Posts[0].caption);

		setting.SendMessage("OnTwClick");
		// A failed tweet pays nothing.
		TwitterAndroidManager.RaiseRequestDidFail("network");
		Assert.Equal(60, DataLogic.UserTicket);
		setting.SendMessage("OnTwClick");
		TwitterAndroidManager.RaiseRequestDidFinish(null);
		// The first successful tweet pays another 10, for 70.
		Assert.Equal(70, DataLogic.UserTicket);
		// With both networks paid, the bonus label is hidden and the thanks popup is shown.
		Assert.False(((GameObject)Get(setting, "labelBonusRoot")).activeSelf);
		Assert.Equal("Thanks for sharing! You got 10 tickets.", Seen(popup));
	}
	#endregion

	#region 51 screenshot share
	[Fact]
	public void ScreenshotIsSavedAndPostedWithTheAchievement()
	{
		// The completed-collection popup is used as its scene holds it, not through the manager.
		PopupComplettedController completed = Popup<PopupComplettedController>("PopupCompletedPanel");
		Set(completed, "msg1", Made(new GameObject("msg1")).AddComponent<UILabel>());
		// The collection's name comes in as the popup's second text.
		completed.Set(new PopupData(PopupType.OK, "Milk", string.Empty));

		completed.SendMessage("OnFbClick");

		// The screenshot is taken and posted over frames, so frames run until the post is
		// recorded.
		RunUntil(() => FacebookAndroid.Posts.Count == 1);
		Assert.Equal("I completed the Milk collection in Ginsaji Farm 2! " + Global.FACEBOOK_LINK, FacebookAndroid.Posts[0].caption);
		// At the 640 by 960 screen, the image is 640 × 960 pixels at three bytes each.
		Assert.Equal(640 * 960 * 3, FacebookAndroid.Posts[0].image.Length);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screen_shot.png")));
	}

	[Fact]
	public void TallScreenshotIsScaledTo960Pixels()
	{
		PopupComplettedController completed = Popup<PopupComplettedController>("PopupCompletedPanel");
		Set(completed, "msg1", Made(new GameObject("msg1")).AddComponent<UILabel>());
		completed.Set(new PopupData(PopupType.OK, "Milk", string.Empty));
		// The screen height is changed only for this test and restored in finally, so other tests
		// keep 960.
		Screen.height = 1920;
		try {
			completed.SendMessage("OnTwClick");
			RunUntil(() => TwitterAndroid.StatusUpdates.Count == 1);
		} finally {
			Screen.height = 960;
		}
		// A 1920-pixel-tall screen is scaled to 960 high: the width 640 × 960 / 1920 = 320, giving
		// 320 × 960 × 3 bytes.
		Assert.Equal(320 * 960 * 3, new FileInfo(Path.Combine(Application.persistentDataPath, "screen_shot.png")).Length);
	}
	#endregion

	#region 52 web pages
	[Fact]
	public void NewsPageIsLoadedAndItsBackMessageClosesIt()
	{
		PRController pr = Menu();
		// The web view panel is registered with the manager so that the news click can show it.
		WebViewSSController web = Panel<WebViewSSController>("WebViewPanel");
		Set(web, "title", Made(new GameObject("title")).AddComponent<UISprite>());

		pr.SendMessage("OnNewsClick");

		// The page is loaded once the panel is up, which takes frames.
		RunUntil(() => WebViewObject.LoadedUrls.Count == 1);
		Assert.Equal(APIManager.ApiHostUrl + "ginsaji/index_pop.html", WebViewObject.LoadedUrls[0]);
		Assert.True(WebViewObject.Instance.visibility);
		Assert.Equal("title_news", ((UISprite)Get(web, "title")).spriteName);

		// A message from the page other than "back" is a URL-encoded link: it is decoded and
		// opened in the browser.
		WebViewObject.RaiseMessage("https%3A%2F%2Fexample.com%2Fnews");
		FrameRunner.Step();
		Assert.Equal("https://example.com/news", Application.OpenedURLs[0]);

		// "back" from the page hides the panel.
		WebViewObject.RaiseMessage("back");
		RunUntil(() => !web.gameObject.activeInHierarchy);
	}
	#endregion

	#region 53 ranking
	[Fact]
	public void RankingOpensTheLeaderboardOnlyOnline()
	{
		PRController pr = Menu();
		// The count is read first, as it is static and other tests may have raised it.
		int shown = LobiUtil.LeaderboardShownCount;

		pr.SendMessage("OnRankingClick");
		// Online, the click opens the leaderboard once.
		Assert.Equal(shown + 1, LobiUtil.LeaderboardShownCount);

		// Offline is set only around the click and restored in finally, so later tests stay
		// online.
		Application.internetReachability = NetworkReachability.NotReachable;
		try {
			pr.SendMessage("OnRankingClick");
		} finally {
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
		// Offline, the leaderboard is not opened and a network popup is shown.
		Assert.Equal(shown + 1, LobiUtil.LeaderboardShownCount);
		Assert.Equal("Cannot connect to the network.", Seen(popup));
	}
	#endregion

	#region 54 tickets
	[Fact]
	public void TicketsAreAddedOnlyForAPaidPurchaseThenConsumed()
	{
		TicketItemController item = TicketShop(true);
		// Billing being reported as supported starts an inventory query for all product ids.
		Assert.Contains(Global.productIdentifiers, GoogleIAB.InventoryQueries);	// asked as soon as billing is up

		item.OnBuyClick();
		// The buy waits for the inventory; its answer, with no owned purchases and every SKU
		// priced, leads to the purchase request.
		GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), Skus());

		Assert.Equal("ginsaji2china_ticket_1", GoogleIAB.PurchaseRequests[0]);
		// The purchase request alone adds nothing, and a failure alert is shown first.
		Assert.Equal("The purchase failed.", EtceteraAndroid.ShownAlerts[0].message);
		Assert.Equal(50, DataLogic.UserTicket);

		// Only the store's purchase-succeeded event pays.
		GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase { productId = "ginsaji2china_ticket_1" });
		// 50 + 10: the item's title shows 10, the amount this purchase adds.
		Assert.Equal(60, DataLogic.UserTicket);
		Assert.Equal("You bought 10 tickets!", EtceteraAndroid.ShownAlerts[1].message);
		// The bought product is consumed, so it can be bought again.
		Assert.Equal("ginsaji2china_ticket_1", GoogleIAB.ConsumeRequests[0]);
	}

	[Fact]
	public void NoPurchaseWhereBillingIsNotSupported()
	{
		// The store reports billing as unsupported at start.
		TicketItemController item = TicketShop(false);

		item.OnBuyClick();

		// Without billing, the buy queries nothing, requests nothing and shows a popup.
		Assert.Empty(GoogleIAB.InventoryQueries);
		Assert.Empty(GoogleIAB.PurchaseRequests);
		Assert.Equal("Purchases are not available on this device.", Seen(popup));
	}
	#endregion

	#region helpers
	/// <summary>
	/// Tracks the object so Dispose destroys it; returns it for chaining.
	/// </summary>
	GameObject Made(GameObject go)
	{
		made.Add(go);
		return go;
	}

	// A loaded scene: the root named after it, its SSPanel and controller below, known to SSSceneManager.
	T Panel<T>(string scene) where T : SSController
	{
		// Unlike GameTest.Register, the panel is left active and tracked by Made; the dictionary
		// entry is what SSSceneManager looks up by scene name.
		GameObject root = Made(new GameObject(scene));
		GameObject panel = new GameObject("Panel");
		panel.transform.parent = root.transform;
		SSPanel ssPanel = panel.AddComponent<SSPanel>();
		((Dictionary<string, SSPanel>)Get(SSSceneManager.Instance, "_sceneDict"))[scene] = ssPanel;
		return panel.AddComponent<T>();
	}

	// A popup's controller as its scene holds it (not shown through the manager).
	T Popup<T>(string name) where T : Component
	{
		// Not registered with the manager: the controller is called directly.
		return Made(new GameObject(name)).AddComponent<T>();
	}

	// The popup's text once it is up; the player then closes it with its button.
	static string Seen(PopupController shown)
	{
		// Waits until the text is set and the manager is no longer showing, then lets the show's
		// animation run for 0.1 s before the button is pressed.
		UILabel content = (UILabel)Get(shown, "m_Content");
		RunUntil(() => content.text != "" && !(bool)Get(SSSceneManager.Instance, "_isShowing"));
		FrameRunner.Run(0.1f);
		string text = content.text;
		// The text is cleared so the next Seen on this popup waits for new text, not the old one.
		content.text = "";
		// The bonus popup closes with its close button; the others with OK.
		shown.SendMessage(shown is PopupBonusController ? "OnCloseClick" : "OnOkClick");
		// Returns only after the popup is hidden, so the next action meets an idle manager.
		RunUntil(() => !shown.gameObject.activeInHierarchy);
		return text;
	}

	KeywordSSController Keyword(string word)
	{
		// Keyword and invitation panels call the local server, which is started once per run.
		UseServer();
		// With no token, the panel registers a new player before redeeming.
		UserRegData.Instance.token = null;	// a new player: the panel registers one
		KeywordSSController keyword = Popup<KeywordSSController>("KeywordPanel");
		UISysFontLabel label = keyword.gameObject.AddComponent<UISysFontLabel>();
		label.Text = word;
		Set(keyword, "label", label);
		return keyword;
	}

	InvitationSSController Invitation(string code)
	{
		UseServer();
		InvitationSSController invitation = Popup<InvitationSSController>("InvitationPanel");
		UISysFontLabel label = invitation.gameObject.AddComponent<UISysFontLabel>();
		label.Text = code;
		Set(invitation, "label", label);
		Set(invitation, "inputView", Made(new GameObject("inputView")));
		Set(invitation, "usedView", Made(new GameObject("usedView")));
		((GameObject)Get(invitation, "usedView")).SetActive(false);
		return invitation;
	}

	// A registered player with an invitation code.
	static string NewUserWithCode()
	{
		UseServer();
		UserRegData.Instance.token = null;
		// Registration answers on another thread, so the frames run until the token arrives.
		SystemManager.Instance.UserRegister();
		RunUntil(() => !string.IsNullOrEmpty(UserRegData.Instance.token));
		// Emptied, so the wait below ends only when the new code has arrived.
		UserRegData.Instance.invitationCode = string.Empty;
		SystemManager.Instance.InvitationRegister();
		RunUntil(() => !string.IsNullOrEmpty(UserRegData.Instance.invitationCode));
		return UserRegData.Instance.invitationCode;
	}

	static string Line(KeywordListSSController list, int i)
	{
		// The list line's text, counting from 0.
		return list.itemContainer.GetChild(i).GetComponent<UISysFontLabel>().Text;
	}

	SettingController Setting()
	{
		SettingController setting = Panel<SettingController>("SettingPanel");
		// The three ButtonOnOff switches, each wired to the panel with its handler name and an off
		// icon.
		foreach (string field in new[] { "seButton", "bgmButton", "pushButton" }) {
			ButtonOnOff button = Made(new GameObject(field)).AddComponent<ButtonOnOff>();
			Set(button, "target", setting.gameObject);
			Set(button, "functionName", field == "seButton" ? "OnSEClick" : field == "bgmButton" ? "OnBGMClick" : "OnPushClick");
			Set(button, "offIcon", new GameObject("off"));
			Set(button, "background", button.gameObject.AddComponent<UISprite>());
			Set(setting, field, button);
		}
		// The bonus labels and share-button holder the panel shows or hides.
		Set(setting, "labelBonusRoot", new GameObject("labelBonusRoot"));
		Set(setting, "labelBonusFb", new GameObject("labelBonusFb"));
		Set(setting, "labelBonusTw", new GameObject("labelBonusTw"));
		Set(setting, "fbtwButton", new GameObject("fbtwButton").transform);
		return setting;
	}

	static GameObject Button(SettingController setting, string field)
	{
		return ((ButtonOnOff)Get(setting, field)).gameObject;
	}

	static GameObject OffIcon(SettingController setting, string field)
	{
		// The off icon of the named switch.
		return (GameObject)Get(Get(setting, field), "offIcon");
	}

	PRController Menu()
	{
		// The menu panel with the fields its handlers touch.
		PRController pr = Popup<PRController>("PRPanel");
		Set(pr, "buttonPresent", new GameObject("buttonPresent"));
		Set(pr, "textPresent", new GameObject("textPresent"));
		Set(pr, "noteButton", new GameObject("noteButton").AddComponent<TwoPosition>());
		return pr;
	}

	// The shop's first item (10 tickets) and its list; billing as the store reported it at start (GoogleIAB.init),
	// through the GamePanel's handlers.
	TicketItemController TicketShop(bool billingSupported)
	{
		// Cleared so the product list is rebuilt from this shop's billing events.
		Global.productList = null;
		// The game panel's handlers receive the billing events and set Global's billing state.
		Made(NewGamePanel().gameObject);
		if (billingSupported) {
			GoogleIABManager.RaiseBillingSupported();
		} else {
			GoogleIABManager.RaiseBillingNotSupported("unavailable");
		}
		TicketListController list = Popup<TicketListController>("TicketList");
		TicketItemController item = Popup<TicketItemController>("TicketItem");
		// The id of the product that this item buys.
		item.Id = "ginsaji2china_ticket_1";
		UILabel title = item.gameObject.AddComponent<UILabel>();
		title.text = "10";
		Set(item, "title", title);
		Set(item, "listCtrl", list);
		// The list holds this one item.
		list.itemList = new[] { item };
		return item;
	}

	static List<GoogleSkuInfo> Skus()
	{
		List<GoogleSkuInfo> skus = new List<GoogleSkuInfo>();
		// Every product id is priced, so the inventory answer covers the item bought.
		foreach (string id in Global.productIdentifiers) {
			skus.Add(new GoogleSkuInfo { productId = id, price = "¥100" });
		}
		return skus;
	}
	#endregion
}
