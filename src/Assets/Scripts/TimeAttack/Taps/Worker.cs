/*
 * Drives a wandering, working worker as a small state machine. Setup attaches the bone animation,
 * scales the worker, starts its talker, and switches to Walk one frame later. Each state picks the
 * next one at random from nextStates. Walk ends when its tween completes. Other states end after a
 * random 1 to 3 trigger tags reach UserTrigger. Touching pauses the tween and plays a "Wonder"
 * clip, and a "wonder_end" tag resumes the tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorkerStateInfo
{
    public GameObject obj;
    public Worker.State state;
}

public class Worker : TouchableObject {

    public enum State
    {
        Stay,
        Tired,
        Walk,
        Work,
        Jump,
        Wonder,
    }

    [SerializeField]
	private Transform scaler;
    [SerializeField]
    Transform animationRoot;
    [SerializeField]
    Transform rotationRoot;
    [SerializeField]
    Talker talker;

    float talkTimeShow = 4f;
    float talkRate = 10f;
    float talkRateDelta = 3f;

    Vector3 topLeft, bottomRight;
    float walkSpeed = 60;
    Transform _trans;
    BoxCollider boxCollider;
    Vector3 boxColliderOgiSize;

    int curTimesState = 0;

    bool isInited;

    State state;

    int _id = -1;

    int maxTimesState = 3;

    Animation boneAnimate;
    CharactorController _charaCtrl;
    bool _isLeftNow;
    /// <summary>
    /// Indexed by (int)state. Stay goes to Work or Walk, and Tired goes to Work, Walk or Stay. Walk
    /// always goes to Work, and Work goes to Work, Tired or Walk.
    /// </summary>
    State[][] nextStates = new State[][]
    {
        new State[] { State.Work, State.Walk },
        new State[] { State.Work, State.Walk, State.Stay },
        new State[] { State.Work }      ,
        new State[] { State.Work, State.Tired, State.Walk }
    };

    int work_animate = 1;

    string curAnimation = string.Empty;

    public int Id { get { return _id; } }

    void Awake()
    {
        _trans = transform;
        boxCollider = GetComponent<BoxCollider>();
        boxColliderOgiSize = boxCollider.size;
    }

    public override string GetTag()
    {
        return "Worker";
    }

    public void SetLimit(Vector3 limitTopLeft, Vector3 limitBottomRight)
    {
        topLeft = limitTopLeft;
        bottomRight = limitBottomRight;
    }

    public void SwitchState()
    {
        SwitchState(RandomState());
    }

    void SwitchState(State newState)
    {
        // Ignores calls before DelayInitAnimation has run, so the tween callbacks and OnEnable
        // cannot start a state before Setup.
        if (!isInited)
            return;

        state = newState;
        curTimesState = 0;
        // The upper bound is exclusive for ints, so 1, 2 or 3 cycles are played before the worker
        // switches state.
        maxTimesState = Random.Range(1, 4);
        curAnimation = state.ToString();
        switch (state)
        {
            case State.Walk:
                Walk(walkSpeed, RandomPosition());
                break;
            case State.Work:
                curAnimation = Work();
                break;
            default:
                TweenSimple.Stop(gameObject);
                break;
        }
        if (boneAnimate != null)
        {
            boneAnimate.Play(curAnimation);
        }
        else
        {
            Debug.LogWarning("boneAnimate is NULL!");
        }

    }

    string Work()
    {
        TweenSimple.Stop(gameObject);
        // Ids 4 and above are shifted down by 3 before the level lookup. Example: id 5 reads level
        // data for id 2.
        var actualId = _id < 4 ? _id : _id - 3;
        var level = DataLogic.GetCurrentLevelWoker(actualId).level;
        // Picks a clip number from 1 up to the worker's level, such as "Work_3". Clips 2 and 4
        // also walk to a new spot while the clip plays.
        work_animate = Random.Range(1, level + 1);
        string animation = state.ToString() + "_" + work_animate;
        if (work_animate == 2 || work_animate == 4)
        {
            Walk(walkSpeed, RandomPosition());
        }
        return animation;
    }

    public void Walk(float speed, Vector3 newLocalPosition)
    {
        bool isLeft = newLocalPosition.x < _trans.localPosition.x;
        Rotation(isLeft);

        // These two ids get 1.5 times the speed, as they do in ScaleFor3DView.
        if (_id == DPerson.PERSON_ID_MIKAGE || _id == DPerson.PERSON_ID_AIKAWA)
            speed *= 1.5f;
        TweenSimple.BeginBySpeedZBasedY(gameObject, newLocalPosition, speed, TweenSimple.EaseType.Linear, WalkCompletted);
    }

    void WalkCompletted(object[] obj)
    {
        SwitchState();
    }

    State RandomState()
    {
        int curState = (int)state;
        int nState = nextStates[curState].Length;
        int rand = Random.Range(0, nState);
        return nextStates[curState][rand];
    }

    public Vector3 RandomPosition()
    {
        float y = Random.Range(bottomRight.y, topLeft.y);
        float x = Random.Range(topLeft.x, bottomRight.x);
        // Depth follows height on screen. y = 0 gives z = -1, and y = Screen.height gives 0. With
        // a height of 640, y = 320 gives -0.5.
        float z = (y - Screen.height) / (Screen.height);
        return new Vector3(x, y, z);
    }

    public void Setup(int id, ref Animation bone)
    {
        _id = id;
        boneAnimate = bone;
        bone.transform.parent = animationRoot;
        bone.transform.localScale = Vector3.one;
        bone.transform.localPosition = Vector3.zero;
        _charaCtrl = bone.GetComponent<CharactorController>();
        ScaleFor3DView(id);

        // Staggers when each worker starts talking by a third of talkRate per id. Example: id 2
        // gives 2 × 10 / 3 ≈ 6.67.
        var talkOffsetTime = _id * (talkRate / 3);
        talker.SetTimer(talkRate, talkTimeShow, talkRateDelta, talkOffsetTime);
        talker.SetMsgList(DTalkingTable.GetTalkings(_id));
        talker.StartNow();
        StartCoroutine(DelayInitAnimation());
    }

    IEnumerator DelayInitAnimation()
    {
        yield return null;
        isInited = true;
        SwitchState(State.Walk);
    }

    private void ScaleFor3DView(int workerId)
    {
        if ((workerId == DPerson.PERSON_ID_MIKAGE) || (workerId == DPerson.PERSON_ID_AIKAWA))
        {
            scaler.localScale = new Vector3(0.8f, 0.8f, 1f);
            boxCollider.size = boxColliderOgiSize * 0.35f;
        }
        else
        {
            scaler.localScale = new Vector3(1f, 1f, 1f);
            boxCollider.size = boxColliderOgiSize * 0.45f;
        }
    }

    /// <summary>
    /// Any tag other than "wonder_end" counts one finished cycle. A Walk state never ends here,
    /// only when its tween completes.
    /// </summary>
    void UserTrigger(string tag)
    {
        if (string.Compare(tag, "wonder_end", System.StringComparison.OrdinalIgnoreCase) == 0)
        {
            TweenSimple.Resume(gameObject);
            boneAnimate.Play(curAnimation);
            boxCollider.enabled = true;
        }
        else
            curTimesState++;

        if (state != State.Walk && curTimesState >= maxTimesState)
        {
            SwitchState();
        }
    }

    public void Play(string animation)
    {
        boneAnimate.Play(animation);
    }

    void OnEnable()
    {
        // The id stays -1 until Setup, so reactivation only restarts the state machine for a
        // worker that has been set up.
        if (_id != -1)
        {
            TweenSimple.Stop(gameObject);
            SwitchState();
        }
    }

    public void OnTouch()
    {
        // The collider stays off until "wonder_end" arrives in UserTrigger, which stops a second
        // touch while the reaction plays.
        boxCollider.enabled = false;
        string animateName = "Wonder";
        if (state == State.Work)
            animateName = animateName + "_" + work_animate;

        TweenSimple.Pause(gameObject);
        boneAnimate.Play(animateName);
    }

    public void StopTalk()
    {
        talker.Stop();
    }

    public void Rotation(bool isLeft)
    {
        if (isLeft)
        {
            rotationRoot.transform.localEulerAngles = new Vector3(0, 180, 0);
            _charaCtrl.SetGoToLeft(true);
        }
        else
        {
            rotationRoot.transform.localEulerAngles = new Vector3(0, 0, 0);
            _charaCtrl.SetGoToLeft(false);
        }

        _isLeftNow = isLeft;
    }
}
