/*
 * Runs the main game panel's header and tab bar: it shows the coin and ticket counts, opens the
 * other panels from the tab bar, and drives the mission, warehouse and processor badges. Awake
 * registers the singleton and the tab menu. OnEnable and OnDisable add and remove the Google
 * billing handlers as a pair. A billing-supported event queries the inventory only while no
 * product list is cached. Update polls the ticket count and compares game time against the
 * earliest processor completion time found by CaculateProcessorNotify. CheckUpdateMsgOrEvent runs
 * the update-message popup first and the event popup after it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePanelController : SSController
{
    #region CONST
    /// <summary>
    /// Length in seconds of the x2/x3 rise tween, shorter than the 0.4 s wait in IECreateX2, so the
    /// tween finishes before the clone is destroyed.
    /// </summary>
    private const float TIME_X2_FLY = 0.3f;
    #endregion

    #region VARIABLES

    [HideInInspector]public bool IsLoadDone = false;

    public Transform m_WareHouse = null;
    public Transform foodFlyTarget = null;
    
    [SerializeField]protected GameObject m_x2Template = null;
    [SerializeField]protected GameObject m_x3Template = null;
    [SerializeField]protected UILabel m_Coin = null;
    [SerializeField]protected UILabel m_Ticket = null;
    [SerializeField]protected GameObject m_HeaderBar = null;
    [SerializeField]protected TabController m_TabController = null;
    [SerializeField]protected UISprite m_MissionNotif = null;
    [SerializeField]protected StretchAutoHide m_WarehouseNotif = null;
    public GameObject m_ProcessorNotify = null;

    /// <summary>
    /// Starts at -1, so the first Update writes the ticket label unless the ticket count is itself
    /// -1.
    /// </summary>
    private int m_LastTicket = -1;
    /// <summary>
    /// Earliest known processor completion time. DateTime.MaxValue means nothing is pending,
    /// because GameTime.Now can never exceed it.
    /// </summary>
    private DateTime timeProcessorComplete = DateTime.MaxValue; 
    #endregion

    [HideInInspector]
    public ProcessorController process = null;

    #region UNITY'S EVENT
    void Awake()
    {
        // Instance is assigned here, so it stays null until this panel has awoken.
        _instance = this;
        SSSceneManager.Instance.TabMenu = m_TabController;
        SSSceneManager.Instance.EnableTabMenu(false);
        ShowProcessorNotify(false);
    }

    void Start()
    {
        RefreshPoint();
    }

    void OnEnable()
    {
        // Every += here has a matching -= in OnDisable, so a disabled panel receives no billing
        // events and re-enabling does not subscribe twice.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;

        // The banner ad is shown only when no tutorial is running.
        AdvertiseManager.ShowBanerAdv(!TutorialManager.Instance.IsRunningTutorial);

    }

    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
    }
    #endregion

    #region Google IAB event handlers
    void queryInventorySucceededEvent(List<GooglePurchase> purchase, List<GoogleSkuInfo> productList)
    {
        // Caches the product list; billingSupportedEvent checks this for null to skip any further
        // inventory query.
        Global.productList = productList;

        // Each purchase the query returns is consumed by its product id.
        foreach (GooglePurchase googlePurchase in purchase)
            GoogleIAB.consumeProduct(googlePurchase.productId);

        if (Global.IsDebug)
        {
            Debug.Log("queryInventorySucceededEvent. total products received: " + productList.Count);
            foreach (GoogleSkuInfo skuInfo in productList)
                Debug.Log(skuInfo.ToString() + "\n");
        }
    }


    void queryInventoryFailedEvent(string error)
    {
        if (Global.IsDebug)
        {
            Debug.Log("queryInventoryFailedEvent: " + error);
        }
    }

    void billingSupportedEvent()
    {
        if (Global.IsDebug)
        {
            Debug.Log("billingSupportedEvent");
        }
        Global.billingSupported = true;

        // The inventory is queried only while no product list has been cached.
        if (Global.productList == null)
        {
            GoogleIAB.queryInventory(Global.productIdentifiers);
        }
    }

    void billingNotSupportedEvent(string er)
    {
        Global.billingSupported = false;

        if (Global.IsDebug)
        {
            Debug.Log("billingNotSupportedEvent: " + er);
        }
    }
    #endregion


    public override void Set(object data)
    {
    }

    public void CheckUpdateMsgOrEvent()
    {
        // The update popup's OK button calls CheckEvent itself, so the event popup is checked here
        // only when no update popup was shown, which keeps the two popups from stacking.
        bool hasNotify = CheckUpdateMsg();
        if (!hasNotify)
        {
            CheckEvent();
        }
    }

    // called when Game Panel's LOAD DONE
    public void OnFinishShowPanel(string sceneName)
    {
        if (TutorialManager.Instance.IsRunningTutorial)
        {
            IsLoadDone = true;
            SSSceneTopManager.Instance.ShieldOn();

			LogicController logic = LogicController.Instance;
			// The tutorial advances here only when LogicController exists and has finished
			// loading.
			if(logic != null && logic.IsLoadDone)
			{
	            StartCoroutine(PlayTutorial());
			}
        }

        // Recomputed on every panel show, in and out of the tutorial.
        CaculateProcessorNotify();
    }

    public void CaculateProcessorNotify()
    {
        // A live ProcessorController answers directly; otherwise the saved processing infos are
        // scanned.
        if(ProcessorController.Instance != null)
        {
            timeProcessorComplete = ProcessorController.Instance.GetNearlessCompleteProcessing();
        }
        else
        {
            timeProcessorComplete = DateTime.MaxValue;

            ProcessorProcessingInfo[] infos = DataLogic.GetSavedProcessingInfos();
            foreach(var info in infos)
            {
                if(info == null)continue;
                // Keeps the smallest endTime among Progressing or Done entries and skips nulls.
                // With end times 10:05 and 10:02 the result is 10:02; with no such entries it
                // stays MaxValue.
                if(info.State == ProcessorProcessingInfo.STATE.Progressing || info.State == ProcessorProcessingInfo.STATE.Done)
                {
                    if(timeProcessorComplete > info.endTime)
                    {
                        timeProcessorComplete = info.endTime;
                    }
                }
            }
        }
        if (Global.IsDebug)
        {
            Debug.Log("timeProcessorComplete: " + timeProcessorComplete.ToString());
        }
    }

    IEnumerator PlayTutorial()
    {
		// Waits one frame before moving the tutorial to its next state.
		yield return null;
		TutorialManager.Instance.NextState ();
    }

    bool CheckUpdateMsg()
    {
        if (TutorialManager.Instance.IsRunningTutorial)
        {
            // Finishing a tutorial marks the save as version 6, so the update message is never
            // shown afterwards.
            DataLogic.GameVersion = 6;
            return false;
        }
        if (DataLogic.GameVersion < 6)
        {
            // Runs only when that PlayerPrefs key is absent. Each wallpaper tab is unlocked from a
            // count threshold: 39 foods, 11 workers, 8 processors.
            if (!PlayerPrefs.HasKey("unlockWallpaperFood"))
            {
                DataLogic.SetUnlockWallpaper(Global.NoteTab.Food, DataLogic.GetFoodsStats().Count >= 39);
                DataLogic.SetUnlockWallpaper(Global.NoteTab.Worker, DataLogic.UnlockedWorkers().Count >= 11);
                DataLogic.SetUnlockWallpaper(Global.NoteTab.Processor, DataLogic.GetBoughtProcessors().Count >= 8);
            }
            if (!string.IsNullOrEmpty(VersionData.Instance.text))
            {
                // Literal backslash-n sequences in the version text become real newlines.
                string updateString = VersionData.Instance.text.Replace("\\n", "\n");
                GamePopup.ShowUpdateMessagePopup(updateString, OnUpdateMessagePopupOkClick);
                // The version is raised only when a popup was shown, so empty version text leaves
                // it below 6 and the check runs again on the next call.
                DataLogic.GameVersion = 6;

                return true;
            }
        }
        return false;
    }

    void CheckEvent()
    {
        // An event popup needs EventData to exist and report an event, and no tutorial may be
        // running.
        if (EventData.Instance != null && EventData.Instance.hasEvent && !TutorialManager.Instance.IsRunningTutorial)
        {
            GamePopup.ShowEventPopup(OnEventImageClick);
        }
    }

    void OnEventImageClick()
    {
        if (!string.IsNullOrEmpty(EventData.Instance.url))
            Application.OpenURL(EventData.Instance.url);
    }

    void OnUpdateMessagePopupOkClick()
    {
        CheckEvent();
    }

    bool m_First = false;
    void SelectTab(object tabIndex)
    {
        // The first SelectTab call only sets this flag: it plays no sound and opens no panel.
        if (!m_First)
        {
            m_First = true;
            return;
        }
        // tabIndex must hold a boxed int, or the cast throws. Indices 0 to 4 open the mission,
        // processor, farm, warehouse and mini-game panels; any other index only plays the sound.
        int index = (int)tabIndex;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.SE("se14");
        }
        switch (index)
        {
            case 0:
                OnMissionClick();
                break;
            case 1:
                OnProcessorClick();
                break;
            case 2:
                OnFarmClick();
                break;
            case 3:
                OnWareHouseClick();
                break;
            case 4:
                OnYakyuuClick();
                break;
        }
    }

    void OnFarmClick()
    {
        // Farm advances the tutorial straight to its next state; the other tabs call the wait
        // variant instead.
        TutorialManager.Instance.SetFinishCurrentAndNextState();
        SSSceneManager.Instance.ShowSceneLevel0("Game", gameObject, "bgm1", null);
    }

    void OnProcessorClick()
    {
        TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
        StartCoroutine(LoadProcessor());
        // Opening the processor panel clears its badge.
        ShowProcessorNotify(false);
    }

    void OnWareHouseClick()
    {
        TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
        SSSceneManager.Instance.ShowSceneLevel0("WareHousePanel", gameObject, "bgm4", null);
    }

    void OnNoteClick()
    {
        SSSceneManager.Instance.ShowSceneLevel0("NotePanel", gameObject, "bgm6", null);
    }

    void OnYakyuuClick()
    {
        SSSceneManager.Instance.ShowSceneLevel0("MiniGamePanel", gameObject, "bgm8", null);
    }

    IEnumerator LoadProcessor()
    {
        yield return SSSceneManager.Instance.ShowSceneLevel0("ProcessorPanel", gameObject, "bgm3", null);
        // The processor is looked up after the scene call, in whatever level-0 scene is current;
        // it is null when that scene has no ProcessorController.
        process = SSSceneManager.Instance.currentSceneLevel0.GetComponentInChildren<ProcessorController>();
    }

    #region UPDATES
    void Update()
    {
        int curTicket = DataLogic.UserTicket;
        // The label is rewritten only when the ticket count changes.
        if (curTicket != m_LastTicket)
        {
            m_Ticket.text = curTicket.ToString();
            m_LastTicket = curTicket;
            if (Global.IsDebug)
            {
                Debug.Log("m_Ticket: " + m_Ticket.text);
            }
        }

        if(GameTime.Now > timeProcessorComplete)
        {
            // When the processor panel is current, the time is not reset, so this check repeats
            // every frame until another panel is shown.
            if(SSSceneManager.Instance.GetCurrentSceneNameLevel0() != "ProcessorPanel")
            {
                ShowProcessorNotify(true);
                // Resetting to MaxValue shows the badge once, until CaculateProcessorNotify sets a
                // new time.
                timeProcessorComplete = DateTime.MaxValue;
            }
        }
    }
    #endregion

    void ShowProcessorNotify(bool active)
    {
        m_ProcessorNotify.SetActive(active);
    }

    void OnPRClick()
    {
        Global.previousSound = SoundManager.Instance.CurrentBMG;
        SoundManager.Instance.BGM("bgm6");
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.ShowPopup("PRPanel", gameObject, null);
        }
    }

    void OnMissionClick()
    {
        TutorialManager.Instance.SetFinishCurrentAndWaitNextState();
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.ShowSceneLevel0("MissionPanel", gameObject, "bgm2", null);
        }
        ShowMissionNotif(false);
    }

    void ButtonTicketClick()
    {
        if (SSSceneManager.Instance != null)
        {
            SSSceneManager.Instance.ShowPopup("TicketShopPanel", gameObject, null);
        }
    }

    public void ShowMissionNotif(bool show)
    {
        m_MissionNotif.gameObject.SetActive(show);
    }

    public void ShowWarehouseNotif()
    {
        if (Global.IsDebug) {
            Debug.Log("ShowWarehouseNotif");
        }
        // Invoke finds the method by its name string, so renaming IEShowWarehouseNotif stops the
        // badge from appearing without any compile error.
        Invoke("IEShowWarehouseNotif", 0.5f);
    }

    void IEShowWarehouseNotif()
    {
        m_WarehouseNotif.Init();
    }

    public void HideWarehouseNitif()
    {
        m_WarehouseNotif.ForceHide();
    }

    public void RefreshPoint()
    {
        m_Coin.text = DataLogic.UserPoint.ToString();
        if (Global.IsDebug)
        {
            Debug.Log("SetPoint  : " + m_Coin.text);
        }
    }

    // Overloaded - show point change while farmer collecting point
    public void RefreshPoint(int targetPoint)
    {
        // Negative targets are ignored and the label keeps its last value.
        if (targetPoint < 0)
            return;
        m_Coin.text = targetPoint.ToString();
        if (Global.IsDebug)
        {
            Debug.Log("RefreshPoint  : " + m_Coin.text);
        }
    }

    public void CreateX2(bool isTripple)
    {
        StartCoroutine(IECreateX2(isTripple));
    }

    IEnumerator IECreateX2(bool isTripple)
    {
        GameObject xGameObj = isTripple ? m_x3Template : m_x2Template;
        GameObject go = Instantiate(xGameObj) as GameObject;
        // The clone takes the template's parent and transform, then rises in local y from 91 to
        // 150 with ease-out.
        TransUtil.ResetTransform(go.transform, xGameObj.transform.parent, xGameObj.transform);
        Vector3 v = go.transform.localPosition;
        TweenPosition2.Begin(go, TIME_X2_FLY, UITweener.Method.EaseOut, new Vector3(v.x, 91, v.z), new Vector3(v.x, 150, v.z));
        yield return new WaitForSeconds(0.4f);
        Destroy(go);
    }
    void OnFocus(bool isFocus)
    {
        if (Global.IsDebug)
        {
            Debug.Log("Game Panel focused");
        }
    }

    public void ShowHeaderBar(bool isShow)
    {
        m_HeaderBar.SetActive(isShow);
    }

    public static GamePanelController Instance
    {
        get { return _instance; }
    }

    private static GamePanelController _instance = null;
}
