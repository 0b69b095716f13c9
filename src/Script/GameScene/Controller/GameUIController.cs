/*
 * Farm-screen UI controller exposed as a singleton. Each frame it shows or hides the event badge,
 * and once per second it asks the logic controller for the field with the least remaining grow
 * time and passes it to growRemainTime. Panel show and hide callbacks go to the logic controller,
 * and on hide also to NewsController. The message methods feed text to auto-hiding labels.
 * IsDestroyAfterHide returns false, so the panel object survives being hidden.
 */
using UnityEngine;

public class GameUIController : SSController
{
    [HideInInspector]
    public bool IsLoadDone;

    [SerializeField]
    private StretchAutoHideAndSetText noTruckMessage;
    [SerializeField]
    private GameObject mEventGroup;
    [SerializeField]
    private UISprite mEventMessage;
    [SerializeField]
    private StretchAutoHideAndSetText tutorialMessage;

    private static GameUIController _instance;

    public static GameUIController Instance { get { return _instance; } }

    [SerializeField]
    private LogicController logicCtrl;
    public LogicController Logic { get { return logicCtrl; } }

    [SerializeField]
    private GrowRemainTime growRemainTime;
    private float lastUpdate;

    private void Awake()
    {
        _instance = this;
    }

    public override void Set(object data)
    {
        // Set runs when the panel receives its data and caps concurrent talkers at three.
        Talker.MaxTalk = 3;

        // Google analytics
        GoogleAnalytics.SendViewScreen("Farm");
    }

    private void Update()
    {
        // Throttles the field scan to once per second; lastUpdate starts at 0, so the first scan
        // runs once Time.time passes 1.
        if (Time.time > lastUpdate + 1f)
        {
            int fieldId;
            // fieldId comes back as the field whose remaining time is returned, so the display can
            // name it.
            var remain = logicCtrl.GetMinRemainTimeOfAllFields(out fieldId);
            growRemainTime.Set(remain, fieldId);

            lastUpdate = Time.time;
        }

        UpdateEvent();
    }

    public void OnFinishShowPanel()
    {
        logicCtrl.OnFinishShowPanel();
    }

    private void OnFinishHidePanel()
    {
        logicCtrl.OnFinishHidePanel();
        NewsController.Instance.OnFinishHidePanel();
    }

    public void ShowNoTruckMessage(string text)
    {
        noTruckMessage.InitAndSetText(text);
    }

    public void ShowTutorialMessage(string text)
    {
        tutorialMessage.InitAndSetText(text);
    }

    public void HideTutorialMessage()
    {
        tutorialMessage.ForceHide();
    }

    public override bool IsDestroyAfterHide()
    {
        return false;
    }

    void UpdateEvent()
    {
        ShowEventObject(EventData.Instance.IsInEvent());
    }

    void ShowEventObject(bool isShow)
    {
        // SetActive is called only when the state changes, but the badge sprite is still
        // reassigned every frame.
        if (isShow != mEventGroup.activeInHierarchy)
        {
            mEventGroup.SetActive(isShow);
        }

        // A half-time event shows the double-speed badge, and any other event type shows the 2x
        // farm label.
        mEventMessage.spriteName = (EventData.Instance.getEventType() == EventData.EVENT_HALF_TIME ? "event_doublespeed" : "label_farm_2x");
        mEventMessage.MakePixelPerfect();
    }

    void OnEventObjectClick()
    {
        GamePopup.ShowEventPopup(OnEventImageClick);
    }

    void OnEventImageClick()
    {
        // A null or empty url leaves the click without effect.
        if (!string.IsNullOrEmpty(EventData.Instance.url))
        {
            Application.OpenURL(EventData.Instance.url);
        }
    }
}
