/*
 * Tracks food exchange missions: one timed special exchange and a slot-keyed set of normal
 * exchanges, both stored as JSON in PlayerPrefs. Init restores both, and must run before the
 * normal list is touched. SetupSpecialExchange sets the first-time flag and seeds a finished
 * special that is backdated so it reaches the refresh age within seconds. Each frame, Update
 * compares the special's start time with its limit and with REFRESH_TIME; it tells the mission
 * scene when time is up and calls StartNewSpecial once six hours have passed. StartNewSpecial
 * saves the new exchange, then opens the top popup at once or defers it until no other popup or
 * web view is showing.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// Note: Normal = 通常品目
/// Note: Special = 特別品目
/// Management class to keep track of Food exchange (Mission)
/// </summary>
public class ExchangeManager : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs keys; the first-time flag decides whether InitSpecial reads a saved special at
    /// all.
    /// </summary>
    private const string FIRST_TIME_SPECIAL_MISSION = "first_time_special_mission";
    private const string SPECIAL_EXCHANGE_KEY = "special_exchange_key";
    private const string NORMAL_EXCHANGE_KEY = "normal_exchange_key";
    private const float REFRESH_TIME = 6f; // hours
    private const float FIRST_SPECIAL_TIME = 5f; // minutes

    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken.
    /// </summary>
    private static ExchangeManager _instance;
    public static ExchangeManager Instance { get { return _instance; } }

    /// <summary>
    /// store and handle special exchange (Show in Mission Button)
    /// </summary>
    public DExchangeSpecialSave lastExchange;

    /// <summary>
    /// store and handle normal exchanges (Show in Mission/Exchange scene)
    /// </summary>
    public Dictionary<string, int> normalList; // needed to be public

    /// <summary>
    /// Flag to preprocess new special mission
    /// </summary>
    public bool newFlag;

    /// <summary>
    /// Flag to tell that user is notified for time over
    /// </summary>
    public bool notifiedTimeOver;

    /// <summary>
    /// Flags for special mission popup, that is in Top, not in Mission scene
    /// </summary>
    private bool _isWaitingForOpenSpecialPopup;

    void Awake()
    {
        _instance = this;
    }

    public void Init()
    {
        _isWaitingForOpenSpecialPopup = false;
        // The special is restored before the normal list; neither depends on the other, but both
        // must load before Update or the UI reads them.
        InitSpecial();
        InitNormal();
    }

    public void InitSpecial()
    {
        // Until SetupSpecialExchange has stored 1 here, lastExchange stays null and Update skips
        // all special handling.
        int firstTime = PlayerPrefs.GetInt (FIRST_TIME_SPECIAL_MISSION, 0);
        if (firstTime == 1) {
            string exchangeJson = PlayerPrefs.GetString (SPECIAL_EXCHANGE_KEY, string.Empty);
            lastExchange = JsonMapper.ToObject<DExchangeSpecialSave> (exchangeJson);
        }
    }

    public void SetupSpecialExchange()
    {
        PlayerPrefs.SetInt (FIRST_TIME_SPECIAL_MISSION, 1);
        MakeTempSpecial ();
    }

    private void InitNormal()
    {
        string json = PlayerPrefs.GetString (NORMAL_EXCHANGE_KEY, string.Empty);
        // With no saved data, an empty dictionary is used so IsExistNormal and Add work without a
        // null check.
        if (json == string.Empty) {
            normalList = new Dictionary<string, int> ();
        } else {
            normalList = JsonMapper.ToObject<Dictionary<string, int>> (json);
        }
    }

    /// <summary>
    /// Save if necessary
    /// </summary>
    public void SaveNormalList()
    {
        // Normal exchanges made during the tutorial stay in memory only and are not written to
        // PlayerPrefs.
        if (TutorialManager.Instance.IsRunningTutorial) {
            return;
        }

        string json = JsonMapper.ToJson (normalList);
        PlayerPrefs.SetString (NORMAL_EXCHANGE_KEY, json);
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// A slot that is already taken keeps its exchange; the new id is dropped rather than
    /// overwritten.
    /// </summary>
    public void AddToNormalList(int slot, int exchangeId)
    {
        if (!IsExistNormal (slot)) {
            // Slots are keyed by their string form, so slot 3 is stored under "3", which lets the
            // dictionary round-trip through JSON.
            normalList.Add (slot.ToString (), exchangeId);
        }
    }

    /// <summary>
    /// Remove exchange normal in this slot
    /// </summary>
    public void RemoveFromNormalList(int slot)
    {
        if (IsExistNormal (slot)) {
            normalList.Remove (slot.ToString ());
        }
    }

    public bool IsExistNormal(int slot)
    {
        if (normalList != null) {
            return normalList.ContainsKey (slot.ToString ());
        }

        return false;
    }

    public bool IsExistSpecial()
    {
        if (lastExchange == null) {
            Debug.LogWarning("lastExchange = null, Abunai!");
            return false; // safe
        }

        if (lastExchange.done) {
            return false;
        }

        // Example: limit_time 30 with a start 20 minutes ago gives 20 ≤ 30, so the special still
        // counts as open; after 31 minutes it does not.
        TimeSpan elapsed = DateTime.Now.Subtract (lastExchange.startTime);
        if (elapsed.TotalMinutes <= lastExchange.limit_time) {
            return true;
        }

        return false;
    }

    public void SetDone()
    {
        if (lastExchange == null) {
            Debug.LogWarning("lastExchange = null, Abunai!");
            return;
        }

        lastExchange.done = true;
        string json = JsonMapper.ToJson (lastExchange);
        PlayerPrefs.SetString (SPECIAL_EXCHANGE_KEY, json);
        PlayerPrefs.Save ();
    }

    private void MakeTempSpecial()
    {
        int missionId = DataLogic.GetCurrentLevelMissionForSpecial ();
        DExchangeSpecial d = null;

        d = DExchangeSpecialTable.GetExchange(missionId);
        if (d == null) {
            return;
        }

        // 21595 seconds is 5 s short of 21600 s (6 h), so Update's TotalHours check reaches
        // REFRESH_TIME about five seconds later and calls StartNewSpecial.
        TimeSpan ts = TimeSpan.FromSeconds(21595);
        lastExchange = new DExchangeSpecialSave (d, DateTime.Now.Subtract(ts));
        // Marked done so this seed never shows as an active special before it is replaced.
        lastExchange.done = true;

        // Save
        string json = JsonMapper.ToJson (lastExchange);
        PlayerPrefs.SetString (SPECIAL_EXCHANGE_KEY, json);
    }

    /// <summary>
    /// Called by UI/main scene, This will refresh mission popup in Mission/Exchange scene.
    /// SHOW: show, on PopupTopPanel or ...
    /// UPDATE: call to update popup in Mission/Exchange scene.
    /// </summary>
    public void StartNewSpecial()
    {
        int missionId = DataLogic.GetCurrentLevelMissionForSpecial ();
        DExchangeSpecial d = null;

        // With no previous special, the exchange is picked by mission id only; otherwise the last
        // id is passed in as well, and a null result keeps the old special.
        if (lastExchange == null) {
            d = DExchangeSpecialTable.GetExchange(missionId);
        } else {
            int lastId = lastExchange.id;
            d = DExchangeSpecialTable.GetExchange(missionId, lastId);
            if (d == null) {
                return;
            }
        }

        lastExchange = new DExchangeSpecialSave (d, DateTime.Now);

        string json = JsonMapper.ToJson (lastExchange);
        // Clearing notifiedTimeOver lets Update raise time-over again for this new exchange.
        newFlag = true;
        notifiedTimeOver = false;
        PlayerPrefs.SetString (SPECIAL_EXCHANGE_KEY, json);
        PlayerPrefs.Save ();

        // The popup is deferred while another popup, the web view or the Yakyuu screen is active;
        // Update starts it once they close.
        if (IsOtherPopupWorking ()) {
            _isWaitingForOpenSpecialPopup = true;
        } else {
            StartCoroutine (_ieStartSpecialExchangePopup ());
        }

        CheckSpecial();
        ShowNotif ();
    }

    private bool IsOtherPopupWorking()
    {
        WebViewSSController webController = WebViewSSController.Instance;
        return PopupController.isWorkingNow ||
            (webController != null && webController.gameObject.activeInHierarchy) ||
                YakyuuController.isWorking;
    }

    void Update()
    {
        if (lastExchange != null) {
            DateTime startTime = lastExchange.startTime;
            float limit = lastExchange.limit_time;
            TimeSpan ts = DateTime.Now.Subtract (startTime);

            // Runs at most once per exchange because the flag is only cleared by StartNewSpecial.
            if (!notifiedTimeOver) {
                if (ts.TotalMinutes > limit) {
                    notifiedTimeOver = true;
                    CheckSpecial();
                }
            }

            // Once the special is six hours old, whether it is done or not, a new one is started,
            // which also resets startTime.
            if (ts.TotalHours >= REFRESH_TIME) {
                StartNewSpecial ();
            }
        }

        // Show the waiting special popup once no other popup is working
        if (_isWaitingForOpenSpecialPopup && !IsOtherPopupWorking ()) {
            // _ieStartSpecialExchangePopup clears the waiting flag at once, so only one coroutine
            // starts from this check.
            StartCoroutine(_ieStartSpecialExchangePopup ());
        }
    }

    private System.Collections.IEnumerator _ieStartSpecialExchangePopup()
    {
        // Cleared before the wait so Update does not start further coroutines during the 3-second
        // delay.
        _isWaitingForOpenSpecialPopup = false;
        yield return new WaitForSeconds (3f);
        // If the top popup is already up, no second copy is opened.
        if (!PopupTopController.isWorking) {
            SSSceneTopManager.Instance.ShowPopup ("PopupTopPanel", gameObject, null);
            PopupTopController.isWorking = true;
        } else if (Global.IsDebug) {
            Debug.Log ("It is already visible");
        }
    }

    /// <summary>
    /// Confirm that Special will refresh in Mission/Exchange scene
    /// </summary>
    private void CheckSpecial()
    {
        MissionController c = MissionController.Instance;
        if (c != null && c.gameObject.activeInHierarchy) {
            c.CheckSpecial ();
        }
    }

    /// <summary>
    /// Show Notif button
    /// </summary>
    private void ShowNotif() {
        GamePanelController gpc = GamePanelController.Instance;
        if (gpc == null) {
            return;
        }

        // The notification badge shows whenever the mission scene is not active, including when it
        // does not exist.
        MissionController c = MissionController.Instance;
        if (c != null) {
            if (!c.gameObject.activeInHierarchy) {
                gpc.ShowMissionNotif (true);
            }
        } else {
            gpc.ShowMissionNotif (true);
        }
    }
}
