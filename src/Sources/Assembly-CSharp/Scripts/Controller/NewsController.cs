/*
 * Periodically shows one news entry, picked at random from AdCarDataList and weighted by priority,
 * by moving a NewsContainer in along the Way, keeping it up for a while and then moving it out.
 * Update runs a timer cycle on real time since startup: after nextShow it calls ShowNews, and
 * after nextHide it calls HideNews. While a GoIn or GoOut animation runs, isRuning blocks the
 * cycle, and the completion callbacks set the next deadline. The container is built from the cache
 * on the first show and reused after that. A tap without drag, or OnFinishHidePanel, ends the
 * display early.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class NewsController : MonoBehaviour, ITouch
{
	/// <summary>
	/// Awake copies this into nextShow as an absolute time, so the first show comes no earlier than
	/// 15 seconds of real time after app launch.
	/// </summary>
	private const float timeInit = 15f;
	private const float timeShowInFarm = 10f;
	/// <summary>
	/// Seconds between a hide and the next show attempt; also the retry delay when there is no news
	/// to show.
	/// </summary>
	private const float rateShow = 60f;
	private const int MAX_RANK = 5;
	/// <summary>
	/// Weight for priorities 1 to 5, so priority 1 is twenty times as likely as priority 5.
	/// </summary>
	private int[] priority2rank = { 20,	4, 3, 2, 1 };
	
    [SerializeField]
    private Way way;
    [SerializeField]
    private CacheManager m_CacheCtrl;
	[SerializeField]
	private Camera m_Camera;
	
	/// <summary>
	/// Start sets this from the tutorial state, and SetEnable can change it at any time; while
	/// false, Update starts nothing new, but a running animation still reaches its callback.
	/// </summary>
	private bool _isEnable = true;
	
    private Dictionary<string, DAdCar> news;

    private float nextShow;
    private float nextHide;
    private bool isShowing;
    /// <summary>
    /// True from GoIn or GoOut until its completion callback; Update returns early meanwhile, so
    /// animations never overlap.
    /// </summary>
    private bool isRuning;
    private NewsContainer newsContainer;
    private static NewsController _instance;
    public static NewsController Instance
    {
        get { return _instance; }
    }

	public void SetEnable(bool isEnable)
	{
		_isEnable = isEnable;
	}
	
    void Awake()
    {
        nextShow = timeInit;
        isShowing = false;
        isRuning = false;
        nextHide = 0;

        // Singleton reference; if several instances exist, the last one to run Awake wins.
        _instance = this;

        if (m_CacheCtrl == null)
        {
            m_CacheCtrl = Global.gameCacheCtrl;
        }
    }

    public string GetTag()
    {
        return "News";
    }
	
	void Start()
	{
		if(TutorialManager.Instance != null) {
			if(TutorialManager.Instance.IsRunningTutorial) {
				_isEnable = false;
			}
			else {
				_isEnable = true;	
			}
		}
	}

    void Update()
    {
        if (isRuning)
		{
			return;
		}
		
		if (_isEnable) {
	        if (isShowing)
	        {
	            if (Time.realtimeSinceStartup > nextHide)
	            {
	                HideNews();
	            }
	        }
	        else
	        {
				if (Time.realtimeSinceStartup > nextShow)
	            {
	                ShowNews();
	            }
	        }
		}
    }

    void ShowNews()
    {
        // When nothing can be picked, no container is created and the next attempt is pushed
        // rateShow seconds ahead.
        DAdCar adCar = RandomNews();
        if (adCar != null)
        {
            if (newsContainer == null)
            {
                GameObject obj = m_CacheCtrl.GetInstanceObject("NewsContainer");
                // The container is parked at local (1000, 1000) before the first GoIn.
                obj.transform.parent = way.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(1000, 1000, 0f);

                newsContainer = obj.GetComponent<NewsContainer>();
                newsContainer.Init(way);

                LookAtCamera look = obj.GetComponent<LookAtCamera>();
                look.SetCamera(m_Camera);
				
                GameObject objAnim = m_CacheCtrl.GetInstanceObject("Shingo");
                newsContainer.SetAnimation(objAnim);
            }

            isRuning = true;
            newsContainer.GoIn(adCar, GoInComplettedAction);
        }
        else
        {
            isRuning = false;
            isShowing = false;
            nextShow = Time.realtimeSinceStartup + rateShow;
        }
    }

    void HideNews()
    {
        if (newsContainer != null)
        {
            isRuning = true;
            newsContainer.GoOut(GoOutComplettedAction);
        }
    }

    void GoInComplettedAction(object obj)
    {
        isShowing = true;
        isRuning = false;
        nextHide = Time.realtimeSinceStartup + timeShowInFarm;
    }

    void GoOutComplettedAction(object obj)
    {
        isShowing = false;
        isRuning = false;
        nextShow = Time.realtimeSinceStartup + rateShow;
    }

    /// <summary>
    /// Weighted pick: rand falls in [0, totalRank), and entries are walked while their weights are
    /// summed; the first entry whose running sum passes rand is returned. Example: weights 20 and 1
    /// give totalRank 21, so rand 0 to 19 picks the first entry and rand 20 picks the second.
    /// </summary>
    private DAdCar RandomNews()
    {
        news = AdCarDataList.Instance.GetList();
        if(news == null) {
            return null; 
        }
        
        if (news.Count == 0)
        {
            return null;
        }

        // TotalRank iterates the news field, so the field must be refreshed above before this
        // call.
        int totalRank = TotalRank();
        if (totalRank <= 0)
        {
            return null;
        }

        int rand = UnityEngine.Random.Range(0, totalRank);

        int totalPrev = 0, rank;
        foreach (KeyValuePair<string, DAdCar> obj in news)
        {
            rank = Priority2Rank(obj.Value.priority);
            totalPrev += rank;

            if (totalPrev > rand)
            {
                return obj.Value;
            }
        }

        return null;
    }

    /// <summary>
    /// Clamps priority into 1..MAX_RANK so the array index stays in range; for example, 0 maps to
    /// weight 20 and 9 maps to weight 1.
    /// </summary>
    private int Priority2Rank(int prioriry)
    {
        if (prioriry < 1)
        {
            prioriry = 1;
        }

        if (prioriry > MAX_RANK)
        {
            prioriry = MAX_RANK;
        }

        return priority2rank[prioriry - 1];
    }

    private int TotalRank()
    {
        int total = 0;
        foreach (KeyValuePair<string, DAdCar> obj in news)
        {
            total += Priority2Rank(obj.Value.priority);
        }

        return total;
    }

    /// <summary>
    /// Reads a JSON dictionary stored under key; a missing or empty value yields a new empty
    /// dictionary instead of parsing.
    /// </summary>
    private void LoadObjectFromPlayerPref<T>(ref Dictionary<string, T> obj, string key)
    {
        string sValue = PlayerPrefs.GetString(key, string.Empty);
        if (Global.IsDebug)
        {
            Debug.Log("Load key: " + key + " => value: " + sValue);
        }
        if (string.IsNullOrEmpty(sValue))
        {
            obj = new Dictionary<string, T>();
        }
        else
        {
            obj = JsonMapper.ToObject<Dictionary<string, T>>(sValue);
        }
    }

    public void OnTouch(GameObject go, Vector3 delta)
    {
        // Only a touch with zero delta, a tap rather than a drag, starts the hide animation.
        if (delta == Vector3.zero)
        {
            newsContainer.GoOut(GoOutComplettedAction);
        }
    }
    
    #region From HiddenBtn
    public void OnFinishHidePanel()
    {
        HideNow();
    }

    /// <summary>
    /// Skips any animation: it clears both flags and sets nextShow to now, so the next enabled
    /// Update shows news again at once.
    /// </summary>
    void HideNow()
    {
        isShowing = false;
        isRuning = false;
        nextShow = Time.realtimeSinceStartup;
        if (newsContainer != null)
        {
            newsContainer.HideNow();
        }
    }
    #endregion
}
