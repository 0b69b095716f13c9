/*
 * Controls a touchable bonus item that runs in from the right to a random point between the way's
 * two limits. It waits there with its message and collider enabled, barking now and then, and
 * GoOut later sends it to the left, where it deactivates itself. The runing and waiting flags
 * track the tween and the waiting phase. The static Way.BonusPos shares its target with other
 * code, and Way.NewsPos is a spot the target keeps clear of. Bark sounds and counts come from
 * animation events that reach UserTrigger.
 */
using UnityEngine;
using System;
using System.Collections;

public class BonusContainer : TouchableObject
{
    #region serialize

    [SerializeField]
    private GameObject msgObj;

    [SerializeField]
    private Transform rotationFixTransform;

    #endregion

    #region public

    [HideInInspector]
    public DTreasure treasure;    

    #endregion

    #region private

    private Transform limit1;
    private Transform limit2;

    private Transform _trans; // cache transform

    private BoxCollider boxCollider;

    /// <summary>
    /// waiting holds from the end of the entry tween until GoOut; runing holds while either tween
    /// is in progress.
    /// </summary>
    private bool waiting = false;
    private bool runing = false;

    private TweenSimple tween;

    private GameObject _animeObj;

    private UnityAnimationEventListener _animationEventListener;

    /// <summary>
    /// Realtime after which Update may start the next round of barks.
    /// </summary>
    private float nextBark = 0.0f;

    /// <summary>
    /// Counts the Bark_End events of the current round. Setting it to -1 after returning to Stay
    /// stops the check in Update from firing again until the next round resets it to 0.
    /// </summary>
    private int curAnimate = 0;
    private int barkTimes = 0;

    #endregion
	
	#region private func

    void Awake()
    {
        _trans = transform; // cache, not use "transform" anymore cause it equals to call GetComponent()
        boxCollider = GetComponent<BoxCollider>();
    }

    #endregion

	#region public func

	public override string GetTag()
	{
		return "Bonus";
	}
	
	public void Init(Way way)
    {
        limit1 = way.limit1;
        limit2 = way.limit2;

        waiting = false;
    }

    public void SetAnimation(GameObject animeObj)
    {
        _animeObj = animeObj;

        if (animeObj != null)
        {
            _animationEventListener = _animeObj.GetComponent<UnityAnimationEventListener>();

            // OnDisable removes this handler and OnEnable adds it again.
            _animationEventListener.action += this.UserTrigger;

            animeObj.transform.parent = rotationFixTransform;
            animeObj.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            animeObj.transform.localPosition = Vector3.zero;
            animeObj.transform.localRotation = Quaternion.identity;
        }
    }

    public void GoIn()
    {
        // Calls made while the item is entering or already waiting are ignored.
        if (waiting || runing)
            return;

        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        if (boxCollider.enabled)
            boxCollider.enabled = false;

        if (msgObj.activeSelf)
            msgObj.SetActive(false);

        Vector3 target = Vector3.zero;

        target.x = UnityEngine.Random.Range(limit1.localPosition.x, limit2.localPosition.x);
        // limit1 gives the left x and upper y, and limit2 gives the right x and lower y.
        target.y = UnityEngine.Random.Range(limit2.localPosition.y, limit1.localPosition.y);

        // A target within 93 of a set NewsPos is pushed a further 93 away from it. With NewsPos.x
        // 100 and target.x 150 the target becomes 243; with target.x 50 it becomes -43.
        if (Way.NewsPos.x != 0 && target.x >= (Way.NewsPos.x - 93) && target.x <= (Way.NewsPos.x + 93))
        {
            target.x = Way.NewsPos.x > target.x ? target.x - 93 : target.x + 93;
        }

        Way.BonusPos = target;

        // Starts off to the right at x 750, on the target's y, with z 0.
        _trans.localPosition = new Vector3(750, target.y, target.z);

        StartCoroutine(DelayAnime());

        runing = true;

        tween = TweenSimple.BeginBySpeed(gameObject, target, 250.0f, TweenSimple.EaseType.Linear, GoInCompletted);

        // The first bark can start about 4 seconds after the entry begins, since Update only
        // checks while waiting.
        nextBark = Time.realtimeSinceStartup + 4.0f;
    }
	
	public IEnumerator DelayAnime()
    {
        yield return null;
        // Waits one frame and then to the end of a frame before playing Run, which gives the
        // animation object time after SetAnimation.
        yield return new WaitForEndOfFrame();

        if (_animeObj != null)
            _animeObj.animation.Play("Run");
    }

    public void GoOut()
    {
        Vector3 target = _trans.localPosition;

        // Exits horizontally to x -400, keeping y and z.
        target.x = -400.0f;

        if (msgObj.activeSelf)
            msgObj.SetActive(false);

        if (_animeObj != null)
            _animeObj.animation.Play("Run");

        waiting = false;

        runing = true;

        tween = TweenSimple.BeginBySpeed(gameObject, target, 250.0f, TweenSimple.EaseType.Linear, GoOutCompletted);
    }

    public void SetCollider(bool isEnable)
    {
        if (boxCollider.enabled != isEnable)
            boxCollider.enabled = isEnable;
    }

    #endregion

    #region private func

    private void GoOutCompletted(object obj)
    {
        runing = false;

        Way.BonusPos = Vector3.zero;
        
        gameObject.SetActive(false);
    }

    private void GoInCompletted(object obj)
    {
        waiting = true;
        runing = false;

        if (!boxCollider.enabled)
            boxCollider.enabled = true;

        if (!msgObj.activeSelf)
            msgObj.SetActive(true);

        if(_animeObj != null)
            _animeObj.animation.Play("Stay");
    }

    void OnEnable()
    {
        if (_animationEventListener != null)
            _animationEventListener.action += this.UserTrigger;

        if (tween != null && _animeObj != null)
        {
            // On re-enable, the animation is resumed to match whether the tween is still running.
            string animName = tween.enabled ? "Run" : "Stay";
            _animeObj.animation.Play(animName);
        }

    }

    void OnDisable()
    {
        if (_animationEventListener != null)
            _animationEventListener.action -= this.UserTrigger;

        // Also stops a pending DelayAnime.
        StopAllCoroutines();
    }

    #endregion

    #region MonoBehaviour

    void Update()
    {
        if ( waiting && Time.realtimeSinceStartup >  nextBark )
        {
            // Each round is 2 or 3 barks, and the next round comes 7 to 14 seconds later because
            // the integer Range excludes 15.
            barkTimes = UnityEngine.Random.Range(2, 4);
            curAnimate = 0;

            nextBark = Time.realtimeSinceStartup + UnityEngine.Random.Range(7, 15);

            if (_animeObj != null)
                _animeObj.animation.Play("Bark");
        }

        if (curAnimate >= barkTimes)
        {
            if (_animeObj != null)
                _animeObj.animation.Play("Stay");
            curAnimate = -1;
        }
    }

    private void UserTrigger(string tab)
    {
        if (string.Compare(tab, "Bark_Start", StringComparison.OrdinalIgnoreCase) == 0)
        {
            // Plays a sound at the start of each bark.
            SoundManager.Instance.SE("se18");
        }

        if (string.Compare(tab, "Bark_End", StringComparison.OrdinalIgnoreCase) == 0)
        {
            curAnimate++;
        }
    }

    #endregion
}
