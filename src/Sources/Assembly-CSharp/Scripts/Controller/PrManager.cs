/*
 * Refreshes ad car data at most once per calendar day. On Start it reads the time of the last
 * successful refresh from PlayerPrefs; if none is stored it fetches at once, otherwise it keeps
 * that time. UpdatePr compares the date part of that time with GameTime.Now and fetches only when
 * the day differs. The time is saved only after SystemManager reports success, so a failed fetch
 * is retried on the next UpdatePr.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class PrManager : MonoBehaviour {
    private const string LAST_PR_DATE = "last_pr_date";
    private DateTime lastTime;

    private static PrManager _instance;
    public static PrManager Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        GetDateTime();
    }

    public void UpdatePr()
    {   
		
		// Both dates use the same short date pattern, so the strings match exactly when the day is
		// the same. If no time was ever loaded, lastTime is DateTime.MinValue and always differs.
		String lastDay = lastTime.Date.ToString("d");
		String nowDay = GameTime.Now.Date.ToString("d");
		
		if (lastDay.CompareTo(nowDay) != 0) {
			if (Global.IsDebug) {
				Debug.Log("Last: " + lastDay);
			}
			
			if (Global.IsDebug) {
				Debug.Log("Now: " + nowDay);
			}
			StartCoroutine(GetAdCar());	
		}
		else {
			if (Global.IsDebug) {
				Debug.Log("Same date " + lastDay + ". No update");
			}
		}
    }

    void GetDateTime()
    {
        string sTime = PlayerPrefs.GetString(LAST_PR_DATE, string.Empty);
        if (string.IsNullOrEmpty(sTime))
        {
            if (Global.IsDebug)
            {
                Debug.Log("First time update PR");
            }
            StartCoroutine(GetAdCar());
        }
        else
        {
            if (Global.IsDebug)
            {
                Debug.Log("Get Last Time from PlayerPref");    
            }
            
            SetDateTimeFromPlayerPref(sTime);
        }
    }

    void SetDateTimeNow()
    {
        lastTime = GameTime.Now;
        // Written with the invariant culture so that SetDateTimeFromPlayerPref can parse it back
        // whatever the device locale.
        PlayerPrefs.SetString(LAST_PR_DATE, lastTime.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    void SetDateTimeFromPlayerPref(string s)
    {
        lastTime = Convert.ToDateTime(s, CultureInfo.InvariantCulture);
    }

    IEnumerator GetAdCar()
    {
        // Waits for the AdCar request to finish before LastStatus is read.
        yield return SystemManager.Instance.AdCar();

        if (SystemManager.Instance.LastStatus)
        {
            if (Global.IsDebug)
            {
                Debug.Log("Update Pr Success");
            }
            SetDateTimeNow();
        }
        else
        {
            if (Global.IsDebug)
            {
                Debug.Log("Update Pr Fail");
            }
        }
    }
}
