/*
 * A touchable item that grows through a GrowUp component and shows a material sprite while growing
 * and a food sprite after. Callers set dataMaterial and dataFood, then call Init to start growing
 * from zero or InitContinue to resume from given timing; both do nothing if either data is
 * missing. Grow events from m_Growup are handled only while the component is enabled, and they
 * enlarge the collider once the item is big. GetInfo packs the growth timing, ids and quantity
 * into an AgriProductInfo.
 */
using UnityEngine;
using System.Collections;
using System;

public class AgriProduct : TouchableObject
{

    [HideInInspector] public bool isLiving = true;

    [HideInInspector]
    public DMaterial dataMaterial;
    [HideInInspector]
    public DFood dataFood;

    [HideInInspector]
    public int foodQuantity;

    [HideInInspector]
    public FoodEffect foodEffect;

    [SerializeField]
    private GameObject x2Sprite;

    [SerializeField]
    private GameObject x3Sprite;
    
    [SerializeField]
    protected GrowUp m_Growup;

    [SerializeField]
    protected UISprite m_Sprite;    

    private int m_X;
    private int m_Y;
    /// <summary>
    /// Facing passed to m_Growup.Rotate on every grow action.
    /// </summary>
    protected bool _isLeftNow;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler, even when the
    /// object is disabled and enabled again.
    /// </summary>
    protected virtual void OnEnable()
    {
        m_Growup.onGrowAction += OnGrowAction;
    }

    protected virtual void OnDisable()
    {
        m_Growup.onGrowAction -= OnGrowAction;
    }

    protected void OnGrowAction(bool isBig)
    {
        if (isBig)
        {
            SetColliderSize2();
        }
        m_Growup.Rotate(_isLeftNow);
    }
    public void SetAnimation(Animation small, Animation big, float smallScale = 0.6f, float bigScale = 1f)
    {
        m_Growup.SetAnimation(small, big, smallScale, bigScale);
    }

    public void SetMainGameObject(GameObject small, GameObject big)
    {
        m_Growup.SetMainGameObject(small, big);
    } 

    /// <summary>
    /// Ids whose decimal text starts with '1' or '2' get the Panel at 0.8 scale, the rest at 1. For
    /// example, 105 gives 0.8 and 301 gives 1. A negative id starts with '-' and gets 1.
    /// </summary>
    void ScaleFor3DView()
    {        
        Transform tfPanel = transform.FindChild("Panel");
        string id = dataMaterial.id.ToString();

        if (id[0] == '1' || id[0] == '2')
        {
            tfPanel.localScale = new Vector3(0.8f, 0.8f, 1);
        }
        else
        {
            tfPanel.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Same leading-digit test as ScaleFor3DView: true for ids such as 105 or 2004.
    /// </summary>
    bool isUshi()
    {
        string id = dataMaterial.id.ToString();

        if (id[0] == '1' || id[0] == '2')
        {
            return true;
        }
        return false;
    }

    public void Init()
    {
        if (dataFood == null || dataMaterial == null)
        {
            return;
        }

        // The Panel scale is set before SetColliderSize2 runs below, so the collider matches the
        // 0.8 or 1 scale.
        isLiving = true;
        SetFirstSprite();
        ScaleFor3DView();
        // Existing tweens are disabled so that none can fight the new 0.3 second scale-in from
        // zero to one.
        RemoveAllTween();
        TweenScale2.Begin(gameObject, 0.3f, UITweener.Method.EaseOutBack, VectorUtil.Zero, Vector3.one);

        m_Growup.materialId = dataMaterial.id;
        // Growth starts fresh with the material's time_grow.
        m_Growup.Harvest(dataMaterial.time_grow);
        enabled = true;

        SetColliderSize2();
        ShowX2(false);
        showX3(false);
    }

    public void InitContinue(float total_time, DateTime start_time, float init_time) {
        if (dataFood == null || dataMaterial == null)
        {
            return;
        }

        isLiving = true;
        SetFirstSprite();
        ScaleFor3DView();
        RemoveAllTween();
        TweenScale2.Begin(gameObject, 0.3f, UITweener.Method.EaseOutBack, VectorUtil.Zero, Vector3.one);

        m_Growup.materialId = dataMaterial.id;
        // Resumes growth from the given total time, start time and initial time instead of
        // starting fresh.
        m_Growup.HarvestContinue(total_time, start_time, init_time);
        enabled = true;

        SetColliderSize2();

        ShowX2(false);
    }

    void RemoveAllTween()
    {
        UITweener[] tweeners = gameObject.GetComponents<UITweener>();
        foreach (UITweener tween in tweeners)
        {
            tween.enabled = false;
        }

    }

    /// <summary>
    /// Centres the box 30 units up and sizes it at 80 units times the Panel scale: 64x64 at 0.8,
    /// 80x80 at 1. It needs the attached collider to be a BoxCollider.
    /// </summary>
    void SetColliderSize2()
    {
        BoxCollider col = collider as BoxCollider;
        col.center = new Vector3(0.0f, 30, 0.0f);
        Transform tfPanel = transform.FindChild("Panel");
        float x = 80 * tfPanel.localScale.x;
        float y = 80 * tfPanel.localScale.y;

        col.size = new Vector3(x, y, 1.0f);
    }

    void SetFirstSprite()
    {
        // The bottom pivot makes the growing sprite stand on the item's origin.
        m_Sprite.pivot = UIWidget.Pivot.Bottom;
        m_Sprite.spriteName = GetMaterialSpriteName();
        m_Sprite.MakePixelPerfect();
        m_Sprite.transform.localPosition = Vector3.zero;
    }

    public void EnableCollider(bool active)
    {
        collider.enabled = active;
    }

    public void EnableSprite(bool active)
    {
        m_Sprite.enabled = active;
    }

    public void SetMaxDepth() {
        
    }

    public UISprite GetSprite()
    {
        return m_Sprite;
    }

    /// <summary>
    /// Moves the sprite's widget from its current UIPanel to the given one. It does nothing when
    /// the sprite has no panel yet or is already in that panel.
    /// </summary>
    public void SetPanel(UIPanel panel)
    {
        if (m_Sprite.panel == null)
        {
            return;
        }
        if (m_Sprite.panel == panel)
        {
            return;
        }
        m_Sprite.panel.RemoveWidget(m_Sprite);
        m_Sprite.panel = panel;
        panel.AddWidget(m_Sprite);
    }

    /// <summary>
    /// Growth periods are hidden and the sprite switches to a centred pivot. The object is raised
    /// by half the sprite's y scale after MakePixelPerfect; a y scale of 60 lifts it by 30. The
    /// Panel goes back to scale 1 even for ids that had 0.8.
    /// </summary>
    public void ChangeToFoodSprite()
    {
        m_Growup.DeactiveAllPeriods();
        m_Sprite.pivot = UIWidget.Pivot.Center;

        Vector3 pos = transform.localPosition;
        m_Sprite.spriteName = GetFoodSpriteName();
        m_Sprite.MakePixelPerfect();
        m_Sprite.transform.localPosition = Vector3.zero;
        transform.localPosition = new Vector3(pos.x, pos.y + m_Sprite.transform.localScale.y / 2, pos.z);

        Transform tfPanel = transform.FindChild("Panel");
        tfPanel.localScale = Vector3.one;


        m_Sprite.gameObject.SetActive (true);
        m_Sprite.enabled = true;

    }

    public void SetSpeed(float speed)
    {
        m_Growup.SetSpeed(speed);
    }

    /// <summary>
    /// For example, food id 12 gives "f12"; SetFoodById builds names the same way.
    /// </summary>
    protected string GetFoodSpriteName()
    {
        return "f" + dataFood.id;
    }

    protected string GetMaterialSpriteName()
    {
        return "m" + dataMaterial.young + "_1";
    }

    public virtual void OnGetFood()
    {
        //Override
    }

    /// <summary>
    /// Needs dataFood and dataMaterial set. The type field is left at 0, which equals
    /// AgriProductInfo.Kind.ANIMAL.
    /// </summary>
    public virtual AgriProductInfo GetInfo()
    {
        AgriProductInfo info = new AgriProductInfo();
        info.startTime = m_Growup.startTime;
        info.originTotalTime = m_Growup.originTotalTime;
        info.initTime = m_Growup.initTime;
        info.foodId = dataFood.id;
        info.materialId = dataMaterial.id;
        info.foodQuantity = foodQuantity;
        info.fieldId = dataMaterial.field_id;
        return info;
    }

    public float GetRemainTime() {
        return m_Growup.GetRemainTime();
    }
    
    /// <summary>
    /// The animation is replayed one frame after the instant growth, through DelayAnimate.
    /// </summary>
    public void GrowUpInstantly()
    {
        m_Growup.GrowUpInstantly();
        StartCoroutine(DelayAnimate());
    }

    IEnumerator DelayAnimate()
    {
        yield return null;
        try
        {
            // The cast throws for items that are not Animal; the empty catch then skips the
            // animation for them.
            string s = ((Animal)this).GetState().ToString();

            m_Growup.PlayAni(s);
        }
        catch
        {
        }
    }
       
    public virtual void UserTrigger(string tag)
    {
    }

    public bool isAdult()
    {
        return m_Growup.curState == 3;
    }

    public override string GetTag()
    {
        return "AgriProduct";
    }

    public void StopAllAnimation()
    {
        m_Growup.StopAllAnimation();
    }

    /// <summary>
    /// Unlike ChangeToFoodSprite, this keeps the current pivot and position and leaves the growth
    /// periods as they are.
    /// </summary>
    public void SetFoodById(int id)
    {
        m_Sprite.spriteName = "f" + id;
        m_Sprite.MakePixelPerfect();

        m_Sprite.gameObject.SetActive(true);
        m_Sprite.enabled = true;
    }

    /// <summary>
    /// Resets both the root and the Panel, undoing the 0.8 Panel scale set by ScaleFor3DView.
    /// </summary>
    public virtual void ResetScale()
    {
        transform.localScale = Vector3.one;
        transform.FindChild("Panel").localScale = Vector3.one;
    }

    public void ShowX2(bool visible)
    {
        x2Sprite.SetActive(visible);
    }

    public void showX3(bool visible)
    {
        x3Sprite.SetActive(visible);
    }
}
