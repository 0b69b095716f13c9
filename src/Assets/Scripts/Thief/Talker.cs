/*
 * Shows a random line from a message list in a speech bubble on a repeating timer, with a static
 * registry, shared by every instance, capping how many bubbles are open at once. Update waits for
 * talkNextShow, then, once a bubble is up, waits for talkNextHide. Talk registers the instance and
 * the close methods unregister it. SetTimer and SetMsgList configure it, and StartNow or enabling
 * the component arms the first show.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Talker : MonoBehaviour {

    [SerializeField]
    private GameObject msgDialogRoot;

    [SerializeField]
    TextMsgAutoSize talkMsg;

    private List<string> listMsg;

    private float talkNextShow;
    private float talkNextHide;
    private float talkTimeShow = 4;
    private float talkRate = 30;
    private float talkRateDelta = 5;
    private bool isTalking;

    private float startDelay;

    //Static setting
    private static int maxTalk = 1;
    /// <summary>
    /// Instances whose bubble is currently shown; Talk refuses once its count reaches maxTalk.
    /// </summary>
    private static List<Talker> talkings = new List<Talker>();

    /// <summary>
    /// Set time của
    /// </summary>
    public void SetTimer(float talkRate, float talkTimeShow, float talkRateDelta, float startDelay = 0)
    {   
        this.talkRate = talkRate;
        this.talkTimeShow = talkTimeShow;
        this.talkRateDelta = talkRateDelta;
        this.startDelay = startDelay;
    }

    /// <summary>
    /// Keeps the caller's list by reference, so the Clear in Stop empties that same list.
    /// </summary>
    public void SetMsgList(List<string> listMsg)
    {
        this.listMsg = listMsg;
    }

    public void StartNow(){
        enabled = true;
        talkNextShow = Time.realtimeSinceStartup + this.startDelay;
    }

    /// <summary>
    /// Setting enabled to false also runs OnDisable, which repeats the close.
    /// </summary>
    public void Stop(){
        CloseMsgAndRemove();
        if (listMsg != null)
        {
            listMsg.Clear();
        }
        enabled = false;
    }

    void OnEnable()
    {
        CloseMsgAndRemove();
        StartNow();
    }

    void OnDisable() 
    {
        CloseMsgAndRemove();
    }

    public void HackScale(Vector3 scale) {
        if (msgDialogRoot != null)
        {
            msgDialogRoot.transform.localScale = scale;
        }
    }

    // Update is called once per frame
    void Update() {
        float time = Time.realtimeSinceStartup;

        if (isTalking)
        {
            if (time > talkNextHide)
            {
                //Final talk
                CloseMsgAndRemove();
            }
        }
        else
        {
            if (time > talkNextShow)
            {
                //Next talk
                Talk();
                // Keeps the schedule in phase when a frame arrives late, because only the
                // overshoot modulo talkRate is subtracted. With talkRate 30, talkNextShow 100 and
                // time 165, the overshoot 65 reduces to 5, so the next show is 165 + 30 - 5 = 190,
                // plus a random shift within ±talkRateDelta.
                float deltaTime = time - talkNextShow;
                int number = Mathf.FloorToInt(deltaTime / talkRate);
                deltaTime = deltaTime - number * talkRate;
                talkNextHide = time + talkTimeShow;
                talkNextShow = time + talkRate + UnityEngine.Random.Range(-talkRateDelta, talkRateDelta) - deltaTime;
            }
        }
    }

    void Talk()
    {
        if (TutorialManager.Instance.IsRunningTutorial)
        {
            return;
        }

        // A refused talk still advances talkNextShow in Update, so this instance waits a full
        // interval before trying again.
        if (talkings.Count >= maxTalk) {
            //Talk false vi dang talk
            return;
        }

        string sentence = RandomTalk();
        // An unset or empty list yields an empty string, so nothing is shown and isTalking stays
        // false.
        if (!string.IsNullOrEmpty(sentence))
        {
            if (msgDialogRoot != null && !msgDialogRoot.activeSelf) {
                msgDialogRoot.SetActive(true);
            }
            talkMsg.SetText(sentence);           
            isTalking = true;
            talkings.Add(this);
        }
    }

    void CloseMsg()
    {
        if (msgDialogRoot != null && msgDialogRoot.activeSelf)
        {
            msgDialogRoot.SetActive(false);
        }
        isTalking = false;
    }

    void CloseMsgAndRemove()
    {
        CloseMsg();
        talkings.Remove(this);
    }

    string RandomTalk()
    {
        if (listMsg == null) {
            return string.Empty;
        }
        if (listMsg.Count <= 0)
        {
            return string.Empty;
        }
        int index = UnityEngine.Random.Range(0, listMsg.Count);
        return listMsg[index];
    }

    
    // Static
    public static int MaxTalk
    {
        get { return maxTalk; }
        set { maxTalk = value; }
    }

    /// <summary>
    /// Calls CloseMsg rather than CloseMsgAndRemove, because removing from talkings inside this
    /// foreach would break the enumeration; the list is cleared once afterwards.
    /// </summary>
    public static void CloseAll()
    {
        foreach (Talker t in talkings)
        {
            t.CloseMsg();
        }
        talkings.Clear();
    }
}
