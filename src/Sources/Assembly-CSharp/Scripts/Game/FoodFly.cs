/*
 * Flies food icons along a curved path to the game panel's food target, with a glow trail, and on
 * arrival plays effects and a sound, notifies the caller and, for new food, shows a bonus popup.
 * Begin spawns a food sprite at the mission start point, and the public BeginObj sends any object.
 * Each flight is stored in a static dictionary keyed by its tween's instance id. The tween reports
 * to this object's Finish, which looks up the entry, removes it and returns the pooled objects to
 * the cache. The static methods go through _instance, so a FoodFly must have run Awake first.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodFlyInfo
{
    public GameObject obj;
    public GameObject effectObj;
    public GameObject eventReceiver;
    public string callbackFunc;
    public string effectName;
    public int foodId;
    public int remain;
    
    public FoodFlyInfo(int foodId, GameObject _obj, GameObject _eventReceiver, string _callbackFunc, string _effect)
    {
        obj = _obj;
        eventReceiver = _eventReceiver;
        callbackFunc = _callbackFunc;
        effectName = _effect;
        this.foodId = foodId;
        // Remaining capacity is taken when the flight starts and handed to the bonus popup on
        // arrival.
        this.remain = DataLogic.RemainFoodToFull();
    }
}

public class FoodFly : MonoBehaviour
{
    [SerializeField]
    private CacheManager cache;
    [SerializeField]
    private UIPanel flyPanel;
    [SerializeField]
    private Transform warehouseButton;
    [SerializeField]
    private Transform missionFoodStartPos;
    /// <summary>
    /// Static, but replaced with an empty dictionary by every Awake.
    /// </summary>
    private static Dictionary<int, FoodFlyInfo> foods;
    private static FoodFly _instance;
    
    private const float xduration = 0.7f;

    /// <summary>
    /// CalcMiddle uses only x, so the midpoint sits halfway across horizontally; the 0.2 y ratio is
    /// not applied.
    /// </summary>
    private static Vector3 midleDelta = new Vector3(0.5f, 0.2f, 0f);

    private void Awake()
    {
        _instance = this;

        foods = new Dictionary<int, FoodFlyInfo>();
    }
    
    public static TweenPosition Begin(int foodId, bool isNew, string finishEffect, string callwhenfinished = null, GameObject eventReceiver = null)
    {
        GameObject go = _instance.cache.GetInstanceObject("Food");
        go.transform.parent = _instance.warehouseButton.parent;
        go.transform.localScale = Vector3.one;
        go.transform.position = _instance.missionFoodStartPos.position;
        SpriteResizer sResizer = go.GetComponentInChildren<SpriteResizer>();
        sResizer.SetSprite("f" + foodId);
        sResizer.MakePixelPerfect();
        
        _instance.Play("ExchangeEffect", go.transform, 1.5f, Vector3.zero);

        // -1 marks food that is not new; Finish skips the bonus popup for it.
        foodId = isNew ? foodId : -1;

        return BeginObj(foodId, go, xduration, finishEffect, callwhenfinished, eventReceiver);
    }

    public static TweenPosition BeginObj(int foodIdIfNew, GameObject go, float duration, string finishEffect, 
            string callwhenfinished = null, GameObject eventReceiver = null)
    {
        if (go == null)
        {
            return null;
        }

        Transform currentLocationTransform = AppController.Instance.GamePanel.foodFlyTarget;
        go.transform.parent = currentLocationTransform.parent;
        Vector3 pos = go.transform.localPosition;
        // Both the object and the end point get the target's z plus one, so the flight stays at
        // one depth.
        pos.z = currentLocationTransform.localPosition.z + 1;
        go.transform.localPosition = pos;

        Vector3 endPos = currentLocationTransform.localPosition;
        endPos.z = go.transform.localPosition.z;

        return BeginObj(foodIdIfNew, go, duration, finishEffect, endPos, UITweener.Method.EaseOutQuad, callwhenfinished, eventReceiver);
    }

    private static TweenPosition BeginObj(int foodIdIfNew, GameObject go, float duration, string finishEffect, 
        Vector3 endPosition, UITweener.Method method, 
        string callwhenfinished = null, GameObject eventReceiver = null)
    {
        Vector3 startPos = go.transform.localPosition;
        Vector3 midPos = CalcMiddle(startPos, endPosition, midleDelta);
        Vector3[] path = new Vector3[5];

        path[1] = startPos;
        path[2] = midPos;
        path[3] = endPosition;
        
        // "Finish" is the method invoked on the tween's eventReceiver, which the next line sets to
        // this object.
        TweenPosition tween = TweenPositionPath.Begin(go, duration, method, true /* ignoreTimeScale*/, "Finish", path, true /*local*/);
        tween.eventReceiver = _instance.gameObject;
        
        SpriteUtil.ChangeToPanel(go, _instance.flyPanel);

        GameObject glow = _instance.cache.GetInstanceObject("GlowBallTail");
        // The pooled trail is inactive while it is reparented and cleared, so it starts without
        // particles left from an earlier use.
        glow.SetActive(false);
        glow.transform.parent = go.transform;
        glow.transform.localScale = Vector3.one;
        glow.transform.localPosition = Vector3.zero;

        glow.particleSystem.Clear(); 
        if(glow.particleEmitter != null)
            glow.particleEmitter.ClearParticles();
        
        glow.SetActive(true);
        
        // Key shared with Finish; a reused id overwrites the old entry.
        int id = tween.GetInstanceID();
        FoodFlyInfo ff = new FoodFlyInfo(foodIdIfNew, go, eventReceiver, callwhenfinished, finishEffect);
        ff.effectObj = glow;

        if (!foods.ContainsKey(id))
        {
            foods.Add(id, ff);
        }
        else
        {
            foods[id] = ff;
        }

        return tween;
    }
    
    /// <summary>
    /// Example: start (0, 0, 5) and end (200, -100, 5) give mid (100, 50, 5); y is always 50 above
    /// start, whatever the end.
    /// </summary>
    private static Vector3 CalcMiddle(Vector3 start, Vector3 end, Vector3 midRatio)
    {
        Vector3 delta = end - start;
        Vector3 mid = Vector3.zero;

        mid.x = start.x + delta.x * midRatio.x;
        mid.y = start.y + 50f;
        mid.z = start.z;
        
        return mid;
    }
    
    //CalbackFunc
    void Finish (object obj)
    {
        // The warehouse shake and the release of the object below run even when the id has no
        // entry.
        UITweener tween = (UITweener)obj;
        int id = tween.GetInstanceID();
        if (foods.ContainsKey(id))
        {
            FoodFlyInfo info = foods[id];
            foods.Remove(id);
            
            // The callback is sent only to an outside receiver with a named function;
            // DontRequireReceiver makes a missing method a no-op.
            if (info.eventReceiver != null && info.eventReceiver != _instance.gameObject && !string.IsNullOrEmpty(info.callbackFunc))
            {
                info.eventReceiver.SendMessage(info.callbackFunc, tween, SendMessageOptions.DontRequireReceiver);
            }

            if(!string.IsNullOrEmpty(info.effectName))
                Play(info.effectName, _instance.warehouseButton, 1.5f, new Vector3(0, 50, 10));

            SoundManager.Instance.SE("se_get");
            _instance.cache.Destroy(info.effectObj);

            if (info.foodId != -1)
            {
                GamePopup.ShowBonusNewFood(info.foodId, info.remain);
                DataLogic.CheckFoodColectionProgress();
            }
        }

        iTween.ShakeScale(warehouseButton.gameObject, new Vector3(0.2f, 0.2f, 0f), 0.3f);

        _instance.cache.Destroy(tween.gameObject);
    }

    /// <summary>
    /// Takes a pooled effect, copies fromTransform's placement under its parent, scales it by 6,
    /// offsets it, restarts every child particle system and returns it to the cache after 2
    /// seconds.
    /// </summary>
    public void Play(string effectName, Transform fromTransform, float time, Vector3 offsetPos)
    {
        GameObject particle = cache.GetInstanceObject(effectName);
        ParticleSystem[] pss = particle.GetComponentsInChildren<ParticleSystem>();
        
        TransUtil.ResetTransform(particle.transform, fromTransform.parent, fromTransform);
        particle.transform.localScale = new Vector3(6, 6, 6);

        particle.transform.localPosition += offsetPos;

        foreach (ParticleSystem ps in pss)
        {
            ps.Stop();
            ps.Play();
        }

        cache.Destroy(particle, 2.0f);
    }
}
