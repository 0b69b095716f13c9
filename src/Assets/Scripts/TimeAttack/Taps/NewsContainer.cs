/*
 * Moves a news vehicle onto the play area, shows its message once it arrives, and drives it off
 * again. Init must run first so GoIn has the two Way limit transforms, and SetAnimation attaches
 * the optional vehicle animation. GoIn picks a random spot, writes it to Way.NewsPos, and tweens
 * in from x = 950. Its completion enables the collider and fills the text. GoOut tweens to x =
 * -400, and its completion clears Way.NewsPos and deactivates the object. HideNow cancels either
 * move and snaps to x = -400 without running any callback.
 */
using UnityEngine;
using System.Collections;

public class NewsContainer : TouchableObject
{
    [SerializeField] TextMsgAutoSize msgText;
    [SerializeField] GameObject msgObj;
    [SerializeField] Transform rotationFixTransform;

    GameObject animeObj;
    GameObject animeChildObj;
    Transform limit1;
    Transform limit2;

    Transform _trans;
    BoxCollider boxCollider;
    System.Action<object> GoInComplettedAction;
    System.Action<object> GoOutComplettedAction;

    /// <summary>
    /// The item whose text is shown on arrival; GoIn sets it and GoInCompletted reads it.
    /// </summary>
    DAdCar news;

    void Awake()
    {
        _trans = transform;
        boxCollider = this.GetComponent<BoxCollider>();
    }

    public override string GetTag()
    {
        return "News";
    }

    public void Init(Way way)
    {
        limit1 = way.limit1;
        limit2 = way.limit2;
    }

    /// <summary>
    /// The target x is random between limit1.x and limit2.x, and y is random between limit2.y and
    /// limit1.y. A point within 93 on x of a nonzero Way.BonusPos.x is pushed 93 further away.
    /// Example: bonus x 300 and target x 250 is inside [207, 393], so x becomes 157.
    /// </summary>
    public void GoIn(DAdCar news, System.Action<object> GoInComplettedAction)
    {
		 this.news = news;
        PreForRun();
        Vector3 topLeft = Vector3.zero;
        topLeft.x = Random.Range(limit1.localPosition.x, limit2.localPosition.x);
        topLeft.y = Random.Range(limit2.localPosition.y, limit1.localPosition.y);

        if (Way.BonusPos.x != 0 &&
            topLeft.x >= (Way.BonusPos.x - 93) &&
            topLeft.x <= (Way.BonusPos.x + 93))
        {
            if (Way.BonusPos.x > topLeft.x)
            {
                topLeft.x = topLeft.x - 93;
            }
            else
            {
                topLeft.x = topLeft.x + 93;
            }
        }
        Way.NewsPos = topLeft;
        // Starts off to the right at x = 950 on the target row, so the linear tween only moves it
        // horizontally.
        _trans.localPosition = new Vector3(950, topLeft.y, topLeft.z);
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        msgObj.SetActive(false);
        if(animeChildObj != null)
        {
            animeChildObj.animation.Play("Drive");
        }
        // The tween speed is 250, so a longer distance takes longer rather than the same duration.
        TweenSimple.BeginBySpeed(gameObject, topLeft, 250f, TweenSimple.EaseType.Linear, GoInCompletted);
        this.GoInComplettedAction = GoInComplettedAction;
    }

    public void GoOut(System.Action<object> GoOutComplettedAction)
    {
        PreForRun();
        if(animeChildObj != null)
        {
            // Started by name so HideNow can stop it with StopCoroutine(string).
            StartCoroutine("ieGoOutAnimation");
        }
        Vector3 topLeft = _trans.localPosition;
        topLeft.x = -400;
        TweenSimple.BeginBySpeed(gameObject, topLeft, 250f, TweenSimple.EaseType.Linear, GoOutCompletted);
        this.GoOutComplettedAction = GoOutComplettedAction;
    }

    /// <summary>
    /// Plays "Start" once, waits until the clip ends, then loops "Drive" while the exit tween runs.
    /// </summary>
    IEnumerator ieGoOutAnimation()
    {
        animeChildObj.animation.Play("Start");
        yield return StartCoroutine("ieWaitForEndAnimation");
        animeChildObj.animation.Play("Drive");
    }

    IEnumerator ieWaitForEndAnimation()
    {
        do
        {
            yield return null;
        }
        while (animeChildObj.animation.isPlaying);
    }

    /// <summary>
    /// Leaves Way.NewsPos and the active state unchanged, because GoOutCompletted never runs.
    /// </summary>
    public void HideNow()
    {
        TweenSimple.Stop(gameObject);
        StopCoroutine("ieWaitForEndAnimation");
        StopCoroutine("ieGoOutAnimation");
        Vector3 topLeft = _trans.localPosition;
        topLeft.x = -400f;
        _trans.localPosition = topLeft;
    }

    /// <summary>
    /// Makes the container untappable and hides the message while it moves, so it only reacts when
    /// parked.
    /// </summary>
    public void PreForRun()
    {
        if (boxCollider.enabled)
        {
            boxCollider.enabled = false;
        }
        if (msgObj.activeSelf)
        {
            msgObj.SetActive(false);
        }
    }

    void GoOutCompletted(object obj)
    {
        // Clears the position so Way.BonusPos placement no longer sees a news item on the road.
        Way.NewsPos = Vector3.zero;
        gameObject.SetActive(false);
        if (GoOutComplettedAction != null)
        {
            GoOutComplettedAction(obj);
        }
    }

    void GoInCompletted(object obj)
    {
        if (!boxCollider.enabled)
        {
            boxCollider.enabled = true;
        }
        if (!msgObj.activeSelf)
        {
            msgObj.SetActive(true);
        }
        if(news != null)
        {
            msgText.SetText(news.text);
        }
        if (GoInComplettedAction != null)
        {
            GoInComplettedAction(obj);
        }
    }

    public void SetAnimation(GameObject anime)
    {
        animeObj = anime;
        // Expects a child named "Vehicle"; its animation component plays "Drive" and "Start".
        animeChildObj = anime.transform.FindChild("Vehicle").gameObject;
        animeObj.transform.parent = rotationFixTransform;
        animeObj.transform.localScale = Vector3.one;
        animeObj.transform.localPosition = Vector3.zero;
        animeObj.transform.localRotation = Quaternion.identity;
    }
}
