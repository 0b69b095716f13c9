/*
 * Runs the truck as a state machine whose state objects act on a pooled truck instance. Init must
 * be called after Awake: it builds the truck from the cache, and the state-manager callbacks use
 * it as host, then enters the first state. When one state finishes, the manager advances to the
 * next. After the last one, the controller waits briefly and restarts from the first state. Both
 * refresh methods clear the truck's food container and recycle every "Animal" object under the
 * logic controller's flying container before switching state. A static instance is stored in Awake
 * for global access.
 */
using UnityEngine;
using System.Collections;

public class TruckController : SSStateManager, ITouch
{
    /// <summary>
    /// Seconds to wait after the last state finishes before the cycle restarts.
    /// </summary>
    private const float TIME_WAIT_OUTSIDE = 0.5f;
	[SerializeField]
	private Camera m_Camera;
	
    [SerializeField]
    private CacheManager m_CacheCtrl;
    
    [SerializeField]
    private Way way;

    [SerializeField]
    public UISlider meatSlider;
    [SerializeField]
    public GameObject truckBalloon;
    [SerializeField]
    public UISprite foregroundMeat;
    [SerializeField]
    public UISprite backgroundMeat;

    TruckContainer truck;
    public TruckContainer Truck
    {
        get
        {
            return truck;
        }
    }

    private static TruckController _instance;
    public static TruckController Instance
    {
        get
        {
            return _instance;
        }
    }

    public void OnTouch(GameObject go, Vector3 delta)
    {
        currentState.OnTouch();
    }

    public string GetTag()
    {
        return "Truck";
    }

    #region SSStateManager implementation

    /// <summary>
    /// The manager starts from this state name; RefreshToSecondState jumps to a different one.
    /// </summary>
    protected override string GetInitState()
    {
        return "TruckComeWaitMaterialState";
    }

    protected override void OnFinishAllState()
    {
        StartCoroutine(WaitOutsideThenBack());
    }

    protected override void OnFinishCurrentState()
    {
        NextState();
    }

    /// <summary>
    /// Only valid after CreateTruck has run, since truck is assigned nowhere else.
    /// </summary>
    protected override GameObject GetHost()
    {
        return truck.gameObject;
    }
    #endregion

    IEnumerator WaitOutsideThenBack()
    {
        yield return new WaitForSeconds(TIME_WAIT_OUTSIDE);
        RefreshToFirstState();
    }

    void Awake()
    {
        _instance = this;

        if (m_CacheCtrl == null)
        {
            m_CacheCtrl = Global.gameCacheCtrl;
        }
    }

    /// <summary>
    /// The truck has to exist before NextState, because the states run on it as host.
    /// </summary>
    public void Init()
    {
        CreateTruck();
        NextState();
    }

    void CreateTruck()
    {
        GameObject obj = m_CacheCtrl.GetInstanceObject("TruckContainer");
        obj.transform.parent = way.transform;
        obj.transform.localScale = Vector3.one;
        // Starts at local (1000, 1000, 0) under the way; TruckContainer.Init then receives the
        // same way.
        obj.transform.localPosition = new Vector3(1000, 1000, 0f);

        this.truck = obj.GetComponent<TruckContainer>();
        this.truck.Init(way);

        LookAtCamera look = obj.GetComponent<LookAtCamera>();
		look.SetCamera(m_Camera);
		
        // The "Track" object from the cache is handed to the truck as its animation.
        GameObject objAnim = m_CacheCtrl.GetInstanceObject("Track");
        this.truck.SetAnimation(objAnim);
    }

    /// <summary>
    /// Returns false without adding when the current state is null or not a TruckState (the as-cast
    /// yields null in both cases), or when the state refuses material.
    /// </summary>
    public bool AddMaterial(AgriProductInfo agri)
    {
        TruckState state = currentState as TruckState;
        if (state == null)
        {
            Debug.LogWarning("Can't convert to TruckState");
            return false;
        }

        if(state.IsCanAddMaterial())
        {
            state.AddMaterial(agri);
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// A null current state is checked first so it gets its own warning instead of the cast
    /// warning.
    /// </summary>
    public bool IsCanAddMaterial()
    {
        if (currentState == null)
        {
            Debug.LogWarning("Current State is empty (not bug)");
            return false;
        }

        TruckState state = currentState as TruckState;
        if (state == null)
        {
            Debug.LogWarning("Can't convert to TruckState");
            return false;
        }
        
        return state.IsCanAddMaterial();
    }
    public override void RefreshToFirstState()
    {
        Truck.foodContainer.Clear();

        // GetComponentsInChildren also returns the container's own transform, and every match
        // named "Animal" at any depth is recycled.
        Transform[] allTs = LogicController.Instance.GetFlyingContainer().GetComponentsInChildren<Transform>();
        foreach (Transform t in allTs)
            if (t.name == "Animal")
                LogicController.Instance.DestroyMeAndAnimThenCache(t.gameObject);

        base.RefreshToFirstState();
    }

    /// <summary>
    /// Same cleanup as RefreshToFirstState, but it enters "TruckWaitMaterialState" directly instead
    /// of the init state.
    /// </summary>
    public void RefreshToSecondState()
    {
        Truck.foodContainer.Clear();

        Transform[] allTs = LogicController.Instance.GetFlyingContainer().GetComponentsInChildren<Transform>();
        foreach (Transform t in allTs)
            if (t.name == "Animal")
                LogicController.Instance.DestroyMeAndAnimThenCache(t.gameObject);

        GoToState("TruckWaitMaterialState");
    }

    public void ResetBalloon()
    {
        meatSlider.sliderValue = 0f;
        truckBalloon.SetActive(false);
    }

    /// <summary>
    /// Both sprites get the same name and are resized pixel-perfect before the balloon is shown
    /// with an empty slider.
    /// </summary>
    public void StartBalloon(string meat)
    {
        foregroundMeat.spriteName = meat;
        backgroundMeat.spriteName = meat;
        foregroundMeat.MakePixelPerfect();
        backgroundMeat.MakePixelPerfect();
        meatSlider.sliderValue = 0f;
        truckBalloon.SetActive(true);
    }
}
