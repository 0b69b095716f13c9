/*
 * Spawns decorative clouds from a cache and tweens each from the limit[0] edge to the limit[1]
 * edge at a random height, keeping at most maxNumber in flight. Start pre-fills up to half of them
 * at random x positions so the sky is not empty at first. Update spawns more on a jittered timer,
 * and FlyFinish returns each cloud to the cache when its tween ends. On low quality the component
 * removes itself in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudController : MonoBehaviour
{
    [SerializeField]
    private Transform root;

    [SerializeField]
    private Transform[] limit;

    [SerializeField]
    private float minDuration = 30f;

    [SerializeField]
    private float maxDuration = 60f;

    [SerializeField]
    private int maxNumber;

    [SerializeField]
    private float delay;

    [SerializeField]
    private string[] cloudNames;

    [SerializeField]
    private float resizeCloud = 1f;

    private List<GameObject> flyingCloud;

    private float rate;

    private float nextTime;

    private CacheManager m_CacheCtrl;

    void Awake()
    {
        if (QualityManager.quality == Quality.Low) {
            Debug.Log("Low quality");
            Destroy(this);
            return;
        }
        if (m_CacheCtrl == null) {
            m_CacheCtrl = Global.gameCacheCtrl;
        }
        nextTime = 0;
        // Spreads spawns over the mean flight time: with minDuration 30, maxDuration 60 and
        // maxNumber 5, rate is 45 / 5 = 9 seconds.
        rate = ((minDuration + maxDuration) / 2) / maxNumber;
        flyingCloud = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        if (maxNumber > 0) {
            // For example, maxNumber 5 gives 2 clouds, and maxNumber 1 still gives 1.
            int itemCreate = Mathf.Max(1, maxNumber / 2);
            for (int i = 0; i < itemCreate; i++)
            {
                CreateInsideCloud();
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        float time = Time.realtimeSinceStartup;
        // nextTime starts at 0, so the first Update tries a spawn at once. The next comes rate ±
        // rate/2 seconds later, plus delay: 4.5 to 13.5 s when rate is 9.
        if (time > nextTime) {
            CreateCloud();
            nextTime = time + rate + Random.Range(- rate / 2, rate / 2) + delay;
        }
    }

    void CreateCloud() {
        if (flyingCloud.Count >= maxNumber) {
            return;
        }
        int cloudId = Random.Range(0, cloudNames.Length);
        GameObject go = m_CacheCtrl.GetInstanceObject(cloudNames[cloudId]);
        if (go == null) {
            return;
        }
        go.transform.parent = root;
        go.transform.localScale = Vector3.one * resizeCloud;

        //Random get pos
        float posY = Random.Range(limit[1].localPosition.y, limit[0].localPosition.y);

        go.transform.localPosition = new Vector3(limit[0].localPosition.x, posY, limit[0].localPosition.z);
        Vector3 posTarget = limit[1].localPosition;
        posTarget.y = posY;

        flyingCloud.Add(go);
        float duration = Random.Range(minDuration, maxDuration);
        TweenPosition tween = TweenPosition.Begin(go, duration, posTarget);
        tween.eventReceiver = this.gameObject;
        // The tween calls this method by name on this GameObject, so renaming FlyFinish breaks the
        // callback and leaves clouds counted in flyingCloud.
        tween.callWhenFinished = "FlyFinish";
    }

    void CreateInsideCloud() {
        if (flyingCloud.Count >= maxNumber) {
            return;
        }
        int cloudId = Random.Range(0, cloudNames.Length);
        GameObject go = m_CacheCtrl.GetInstanceObject(cloudNames[cloudId]);
        if (go == null) {
            return;
        }
        go.transform.parent = root;
        go.transform.localScale = Vector3.one * resizeCloud;

        //Random get pos
        float posX = Random.Range(limit[0].localPosition.x, limit[1].localPosition.x);
        float posY = Random.Range(limit[1].localPosition.y, limit[0].localPosition.y);

        go.transform.localPosition = new Vector3(posX, posY, limit[0].localPosition.z);
        Vector3 posTarget = limit[1].localPosition;
        posTarget.y = posY;

        flyingCloud.Add(go);
        // The duration is drawn from the full range although this cloud starts part way across, so
        // it moves slower than one starting at the edge.
        float duration = Random.Range(minDuration, maxDuration);
        TweenPosition tween = TweenPosition.Begin(go, duration, posTarget);
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "FlyFinish";
    }

    /// <summary>
    /// Receives the finished tweener; removing its cloud from flyingCloud frees a slot for
    /// CreateCloud.
    /// </summary>
    void FlyFinish(object obj)
    {
        UITweener tweener = obj as UITweener;
        GameObject go = tweener.gameObject;
        flyingCloud.Remove(go);
        m_CacheCtrl.Destroy(go);
    }

}
