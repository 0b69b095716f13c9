/*
 * Boots the app and keeps one reachable instance. After a warning scene it sets up social logins,
 * a web view and the top panel, and Init3d then loads the game scene and the game panel side by
 * side. Once both exist, a one-time chain restores or registers the user token, push registration
 * and invitation code, then checks invitations and events; the same chain runs again on each
 * resume. On pause or quit it saves farm and processing state and schedules local notifications,
 * keeping their ids so a resume can cancel them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppController : MonoBehaviour
{
    private GamePanelController gamePanel;
    private LogicController logic;
    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one other code reaches through
    /// Instance.
    /// </summary>
    private static AppController _instance;
    /// <summary>
    /// Guards the post-load token chain so it runs once, whichever of LoadGame or LoadPanel
    /// finishes last.
    /// </summary>
    private bool isCheckedTokenFirstTime;
    /// <summary>
    /// Ids returned when notifications are scheduled; ClearNotifs cancels them and
    /// notificationReceivedEvent drops ids that have already fired.
    /// </summary>
    private List<int> m_idNotifList = new List<int>();

    public GamePanelController GamePanel
    {
        get { return gamePanel; }
    }

    public LogicController Logic
    {
        get { return logic; }
    }

    public static AppController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SetLanguage();
        SSSceneManager.Instance.ShowSceneLevel0("WarningPanel", gameObject, null, this);
    }

    private void SetLanguage()
    {
        SystemLanguage lang = Application.systemLanguage;
        switch (lang)
        {
            case SystemLanguage.Japanese:
                Localization.instance.currentLanguage = "Chinese";
                break;
            case SystemLanguage.Chinese:
                Localization.instance.currentLanguage = "Chinese";
                break;
            default:
                Localization.instance.currentLanguage = "Chinese";
                break;
        }
        Debug.Log(Localization.instance.currentLanguage);
    }

    public void StartAfterWarning()
    {
            // The startup steps wait on scene loading, so they run as a coroutine instead of
            // inline.
            StartCoroutine(IEStartAfterWarning());
    }

    private IEnumerator IEStartAfterWarning()
    {
        FacebookAndroid.init(true);
        TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

        string url = APIManager.ApiHostUrl + "/ginsaji/index_pop.html";

        if (Global.IsDebug)
        {
            Debug.Log(url);
        }
        WebViewObject.Instance.Init(null);
        WebViewObject.Instance.LoadURL(url);

        // Trick and the event check run only after the top panel scene has finished showing.
        yield return SSSceneManager.Instance.ShowSceneLevel0("TopPanel", gameObject, "bgm1", this);

        SystemManager.Instance.Trick();
        StartCoroutine(CheckEvent());
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable, so a disabled or destroyed controller
        // gets no callbacks.
        EtceteraAndroidManager.notificationReceivedEvent += notificationReceivedEvent;
        GCMEventListener.onRegisterSucceedEvent += onGCMRegisterSucceedEvent;
        GCMEventListener.onRegisterErrorEvent += onGCMRegisterErrorEvent;
    }

    void OnDisable()
    {
        EtceteraAndroidManager.notificationReceivedEvent -= notificationReceivedEvent;
        GCMEventListener.onRegisterSucceedEvent -= onGCMRegisterSucceedEvent;
        GCMEventListener.onRegisterErrorEvent -= onGCMRegisterErrorEvent;
    }

    /// <summary>
    /// Result of the push registration started by GCMManager.Init in GetDeviceToken. The token is
    /// saved first, so a later GetDeviceToken can retry the server registration without asking
    /// again.
    /// </summary>
    void onGCMRegisterSucceedEvent(string deviceToken)
    {
        if (Global.IsDebug)
        {
            Debug.Log("remoteRegistrationSucceeded with deviceToken: " + deviceToken);
        }

        //save device token
        PlayerPrefs.SetString("device_token", deviceToken);
        PlayerPrefs.Save();

        StartCoroutine(RegisterPush(deviceToken));
    }

    void onGCMRegisterErrorEvent(string error)
    {
        if (Global.IsDebug)
        {
            Debug.Log("remoteRegistrationFailed : " + error);
        }
    }

    /// <summary>
    /// Both loads run at the same time. Each checks whether the other's result is already set, so
    /// the token chain starts from whichever finishes second.
    /// </summary>
    public void Init3d()
    {
        StartCoroutine(LoadGame());

        StartCoroutine(LoadPanel());
    }

    private IEnumerator LoadGame()
    {
        //load game 3d
        yield return SSSceneManager.Instance.ShowSceneLevel0("Game", gameObject, "bgm1", null);

        // logic is only assigned once the game scene is shown. If the panel is not loaded yet, the
        // check below is skipped and LoadPanel starts the chain instead.
        logic = SSSceneManager.Instance.currentSceneLevel0.GetComponentInChildren<GameUIController>().Logic;

        // Coroutines run on the main thread, so checking and setting the flag cannot interleave
        // between the two loads.
        if (gamePanel != null && !isCheckedTokenFirstTime)
        {
            isCheckedTokenFirstTime = true;

            gamePanel.CheckUpdateMsgOrEvent();

            SSSceneManager.Instance.EnableTabMenu(true);

            yield return StartCoroutine(CheckToken());
        }
    }
    
    private IEnumerator LoadPanel()
    {
        //load game panel
        yield return SSSceneManager.Instance.ShowPopup("GamePanel", this.gameObject, null);

        gamePanel = GamePanelController.Instance;
        ExchangeManager.Instance.Init();

        if (logic != null && !isCheckedTokenFirstTime)
        {
            isCheckedTokenFirstTime = true;

            gamePanel.CheckUpdateMsgOrEvent();

            SSSceneManager.Instance.EnableTabMenu(true);

            yield return StartCoroutine(CheckToken());
        }

        // Billing setup waits until the token chain, if it started here, has finished.
        GoogleIAB.init(Global.ANDROID_KEY);
    }

    /// <summary>
    /// GetToken must come first, because the device token, invitation and invitation-check steps
    /// all do nothing while UserRegData.Instance.token is empty. CheckEvent is not gated on the
    /// token.
    /// </summary>
    private IEnumerator CheckToken()
    {
        yield return StartCoroutine(GetToken());

        yield return StartCoroutine(GetDeviceToken());

        yield return StartCoroutine(GetInvitationToken());

        yield return StartCoroutine(InvitationCheck());

        yield return StartCoroutine(CheckEvent());
    }

    /// <summary>
    /// Looks for the token first in memory, then in PlayerPrefs under "token", and only calls the
    /// server registration when both are empty.
    /// </summary>
    private IEnumerator GetToken()
    {
        if (string.IsNullOrEmpty(UserRegData.Instance.token))
        {
            string token = PlayerPrefs.GetString("token", string.Empty);

            if (string.IsNullOrEmpty(token))
            {
                yield return SystemManager.Instance.UserRegister();
            }
            else
            {
                if (Global.IsDebug)
                {
                    Debug.Log("Token loaded");
                }

                UserRegData.Instance.token = token;
            }
        }
    }
    
    private IEnumerator GetDeviceToken()
    {
        if (!string.IsNullOrEmpty(UserRegData.Instance.token))
        {

            // A flag of 1 is written only by RegisterPush on success, so until then every run of
            // the chain tries again.
            int push_registered = PlayerPrefs.GetInt("push_registered", 0);
            if (push_registered == 0)
            {
                string device_token = PlayerPrefs.GetString("device_token", string.Empty);

                // With no saved device token, registration is only started here. Its result comes
                // back later through onGCMRegisterSucceedEvent, which saves the token and calls
                // RegisterPush.
                if (string.IsNullOrEmpty(device_token))
                {
                    string notifTitle = Localization.instance.Get("app_name");
                    GCMManager.Init(Global.APP_ID, notifTitle, "com.beltelio.ginsaji2.LauncherActivity");
                }
                else
                {
                    yield return StartCoroutine(RegisterPush(device_token));
                }
            }
        }
    }

    private IEnumerator GetInvitationToken()
    {
        // Skipped when there is no user token or an invitation code is already in memory.
        if (!string.IsNullOrEmpty(UserRegData.Instance.token) && string.IsNullOrEmpty(UserRegData.Instance.invitationCode))
        {
            string invitationCode = PlayerPrefs.GetString("invite_code_key", string.Empty);

            if (string.IsNullOrEmpty(invitationCode))
            {
                yield return SystemManager.Instance.InvitationRegister();
            }
            else
            {
                if (Global.IsDebug)
                {
                    Debug.Log("Invitation code: " + invitationCode);
                }

                UserRegData.Instance.invitationCode = invitationCode;
            }

            // Refreshes the keyword screen only while it is active, so a hidden screen keeps its
            // old code until it is shown again.
            KeywordSSController keyword = KeywordSSController.Instance;
            if (keyword != null && keyword.gameObject.activeInHierarchy)
            {
                keyword.RefreshInviteCode();
            }
        }
    }

    private IEnumerator RegisterPush(string deviceToken)
    {
        yield return SystemManager.Instance.UserPushRegister(deviceToken);

        // The flag is set only when the server call succeeded. A failure leaves it at 0, so the
        // next CheckToken retries with the saved device token.
        if (SystemManager.Instance.LastStatus)
        {
            PlayerPrefs.SetInt("push_registered", 1);
            PlayerPrefs.Save();

            if (Global.IsDebug)
            {
                Debug.Log("Register Push success");
            }
        }
    }

    //When quit/pause app
    #region pause
    private void OnApplicationQuit()
    {
        // A null logic means the game scene never loaded, so there is no farm state to save or
        // time notifications from.
        if(logic == null)
        {
            return;
        }

        Save();

        StartNotif();
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if(logic == null)
            {
                return;
            }

            Save();

            StartNotif();
        }
        else
        {
            // On resume, pending local notifications are cancelled before the token chain and crop
            // update run again. Those two wait until the game panel exists.
            ClearNotifs();

            if(gamePanel != null)
            {
                //Check token
                StartCoroutine(CheckToken());

                //Crop Rate update
                PrManager.Instance.UpdatePr();
            }
        }
    }

    void Save()
    {
        {
            if(logic != null)
            {
                // Field data comes from the loaded game logic and processing data from the panel.
                // Each part is skipped when its source is missing, and DataLogic.Save then
                // persists whatever was set.
                DataLogic.SetAgriInfoList(logic.GetAgriInfoList());
            }

            if(gamePanel != null && gamePanel.process != null)
            {
                DataLogic.SetProcessingInfoToSave(gamePanel.process);
            }

            DataLogic.Save();
        }
    }

    void StartNotif()
    {
        int off_push = PlayerPrefs.GetInt("off_push_key", 0);
        // Any nonzero stored value counts as an opt-out and blocks all three notifications.
        bool isUnSubscribedPushNoti = (off_push == 0 ? false : true);

        if(isUnSubscribedPushNoti)
        {
            return;
        }

        //add weekly notif
        AddWeeklyNotif();

        //add full crop notif
        AddDoneAllFieldsNotif();

        //add processor complete
        AddDoneAllProcessorNotif();
    }

    void AddWeeklyNotif()
    {
        float threeDays = 3f;
        string tickerText = Localization.instance.Get("notification_72hours");
        string titleText = Localization.instance.Get("app_name");

        int id = -1;
        // 24 * 60 * 60 * 3 = 259200, a delay of three days in seconds.
        long delay = (long)(24f * 60f * 60f * threeDays);
        // The returned id is kept so a resume can cancel this notification.
        id = EtceteraAndroid.scheduleNotification (delay, titleText, tickerText, tickerText, id.ToString ());

        m_idNotifList.Add(id);
    }

    void AddDoneAllFieldsNotif()
    {
        float remainTimeOfAllFields = logic.GetTotalRemainTimeOfAllFields();
        string tickerText = Localization.instance.Get("notification_full_farm");
        string titleText = Localization.instance.Get("app_name");

        // Fields finishing in under 0.1 get no notification. Longer times are cut toward zero by
        // the cast, so 125.7 becomes 125.
        if(remainTimeOfAllFields < 0.1f)
        {
            return;
        }

        int id = -1;
        id = EtceteraAndroid.scheduleNotification((long)(remainTimeOfAllFields), titleText, tickerText, tickerText, id.ToString());

        m_idNotifList.Add(id);
    }

    void AddDoneAllProcessorNotif()
    {
        if(ProcessorController.Instance == null)
        {
            return;
        }

        System.DateTime time = ProcessorController.Instance.GetTimeWhenAllProcessingComplete();

        System.TimeSpan diffTime;

        diffTime = time.Subtract(GameTime.Now);

        // A completion time at or before the current game time means nothing is still processing.
        if(diffTime.TotalSeconds <= 0)
        {
            if(Global.IsDebug)
            {
                Debug.Log("No process will be done");
            }

            return;
        }

        string titleText = Localization.instance.Get("app_name");
        string tickerText = Localization.instance.Get("all_processor_completed");

        // The delay is worked out again from GameTime.Now and cut toward zero, so a 90.9-second
        // gap gives 90.
        long delay = (long)(time.Subtract(GameTime.Now).TotalSeconds);
        int id = -1;
        id = EtceteraAndroid.scheduleNotification(delay, titleText, tickerText, tickerText, id.ToString());

        m_idNotifList.Add(id);
    }

    public  void ClearNotifs()
    {
        //stop all notifs
        EtceteraAndroid.checkForNotifications();

        // Cancels every id scheduled since the last clear. Clearing the list afterwards keeps it
        // from growing across repeated pauses.
        foreach(var item in m_idNotifList)
        {
            EtceteraAndroid.cancelNotification(item);
        }

        m_idNotifList.Clear();
    }

    private void notificationReceivedEvent(string extraData)
    {
        if (Global.IsDebug)
        {
            Debug.Log("notificationReceivedEvent: " + extraData);
        }

        // Int32.Parse throws if the extra data is not a whole number.
        int id = Int32.Parse(extraData);

        if(m_idNotifList.Contains(id))
        {
            // Dropping the id stops ClearNotifs from cancelling a notification that has already
            // been delivered. Remove takes out only the first match.
            m_idNotifList.Remove(id);
        }
    }
    #endregion

    private IEnumerator InvitationCheck()
    {
        if (!string.IsNullOrEmpty(UserRegData.Instance.token))
        {
            yield return SystemManager.Instance.InvitationCheck();

            BonusListData list = SystemManager.Instance.InviteBonusList;

            if (list != null)
            {
                int peopleCount; int ticket;
                list.GetInfo(out peopleCount, out ticket);

                if (peopleCount > 0)
                {
                    // Keeps a running total of invited people across sessions by adding each newly
                    // reported count to the stored value.
                    int count = PlayerPrefs.GetInt("invited_count_key", 0);
                    count += peopleCount;
                    PlayerPrefs.SetInt("invited_count_key", count);
                    PlayerPrefs.Save();

                    //get ticket
                    DataLogic.AddTicket(ticket);

                    //show message
                    GamePopup.ShowBonusInvite(peopleCount, ticket);

                    KeywordSSController keyword = KeywordSSController.Instance;
                    if (keyword != null && keyword.gameObject.activeInHierarchy)
                    {
                        keyword.RefreshRemain();
                    }
                }
            }
        }
        else
        {
            // Without a token it just waits one frame.
            yield return null;
        }
    }

    private IEnumerator CheckEvent()
    {
        // The server is only asked about events while none is already active.
        if(EventData.Instance.IsInEvent() == false)
        {
            yield return SystemManager.Instance.EventCheck();
        }
    }
}
