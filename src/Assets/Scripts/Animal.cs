/*
 * Moves an animal around a rectangle given in local coordinates and cycles it through the Stay,
 * Walk and Eat states. Init stores the two corners, places the animal at a random point and, one
 * frame later, sets isInited and starts with Walk; until then SwitchState does nothing. A Walk
 * picks a random target and speed and tweens there, and MoveCompleted then picks the next state.
 * Stay and Eat last a random number of animation-end events, which arrive through UserTrigger and
 * are counted in curTimesState until maxTimesState is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Animal : AgriProduct
{
    public enum State
    {
        Stay,
        Walk,
        Eat,
    }

    enum MoveType
    {
        Walk,
        Run,
    }

    #region serialize

    [SerializeField]
    private Transform moveRotation;

    #endregion

    #region private

    private float walkSpeed = 30.0f;
    private float runSpeed = 50.0f;
    private State state = State.Walk;

    private Vector3 topLeft;
    private Vector3 bottomRight;

    /// <summary>
    /// How many animation-end events the current state lasts; SwitchState sets it and resets
    /// curTimesState to zero.
    /// </summary>
    private int maxTimesState = 3;
    private int curTimesState = 0;

    private List<MoveType> moveTypes;

    private Transform _trans; // cache transform

    private bool isInited = false;

    #endregion

    #region public

    private bool _moving = false;

    #endregion

    #region public func

    public State GetState()
    {
        return state;
    }

	#endregion

	#region private func

	private void Awake()
    {
        _trans = transform; // cache, not use "transform" anymore cause it equals to call GetComponent()
    }

    private void UpdateState()
    {
        // Only reached for Stay and Eat, because UserTrigger skips this call during Walk; a Walk
        // ends through MoveCompleted instead.
        if (curTimesState >= maxTimesState)
        {
            SwitchState();
        }
    }

    /// <summary>
    /// Allowed transitions: Eat goes to Stay or Walk, Stay goes to Eat or Walk, and Walk may go to
    /// any state, including Walk again. The integer Random.Range excludes its upper bound, so each
    /// entry is equally likely.
    /// </summary>
    private State RandomState()
    {
        List<State> states = null;
        switch (state)
        {
            case State.Eat:
                states = new List<State> { State.Stay, State.Walk };
                break;
            case State.Stay:
                states = new List<State> { State.Eat, State.Walk };
                break;
            case State.Walk:
                states = new List<State> { State.Stay, State.Eat, State.Walk };
                break;
        }

        int random = Random.Range(0, states.Count);

        return states[random];
    }

    private void SwitchState()
    {
        SwitchState(RandomState());
    }

    private void SwitchState(State _state)
    {
        // Calls made before DelayInit has run, such as the one in OnEnable, are ignored.
        if (!isInited)
            return;
        state = _state;
        
        curTimesState = 0;
        _moving = false;

        switch (state)
        {
            case State.Walk:
                // The Walk value is not used to end the state, because a Walk ends when its tween
                // completes.
                maxTimesState = 1;
                Move();
                break;
            case State.Eat:
            case State.Stay:
                TweenSimple.Stop(this.gameObject);
                // The integer Range gives 1, 2 or 3 animation cycles.
                maxTimesState = Random.Range(1, 4);
                break;
        }
        // A coroutine cannot be started on an inactive object, so in that case the animation is
        // played at once instead of one frame later.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(PlayAnim(state));
        }
        else
            m_Growup.PlayAni(state.ToString());
    }

    IEnumerator PlayAnim(State state)
    {
        yield return null;
        m_Growup.PlayAni(state.ToString());
    }

    private void Move()
    {
        if (!_moving)
        {
            if (moveTypes.Count == 0)
            {
                Walk();
            }
            else
            {
                int random = Random.Range(0, moveTypes.Count);

                switch (moveTypes[random])
                {
                    case MoveType.Walk:
                        Walk();
                        break;

                    case MoveType.Run:
                        Run();
                        break;
                }
            }            
        }
    }

    private void PreMove(Vector3 target)
    {          
        // A target to the left of the current x faces the model left with no Y rotation; any other
        // target turns it 180 degrees about Y.
        bool isLeft = target.x < _trans.localPosition.x;

        if (isLeft)
        {
            moveRotation.transform.localEulerAngles = new Vector3(0, 0, 0);
            m_Growup.Rotate(true);
        }
        else
        {
            moveRotation.transform.localEulerAngles = new Vector3(0, 180, 0);
            m_Growup.Rotate(false);
        }

        _moving = true;

        _isLeftNow = isLeft;
    }

    private void Walk()
    {
        Vector3 target = RandomPosition();

        PreMove(target);

        // With walkSpeed 30 the speed lies between 15 and 45; Run uses between 25 and 50.
        float speed = Random.Range(walkSpeed / 2.0f, walkSpeed * 1.5f);

        TweenSimple.BeginBySpeedZBasedY(gameObject, target, speed, TweenSimple.EaseType.Linear, MoveCompleted);
    }

    private void Run()
    {
        Vector3 target = RandomPosition();

        PreMove(target);

        float speed = Random.Range(runSpeed / 2.0f, runSpeed * 1.0f);

        TweenSimple.BeginBySpeedZBasedY(gameObject, target, speed, TweenSimple.EaseType.Linear, MoveCompleted);
    }

    private bool InsideLimitRect(Vector3 point)
    {
        // Assumes topLeft has the smaller x and the larger y of the two corners.
        if (point.x >= topLeft.x && point.x <= bottomRight.x && point.y >= bottomRight.y && point.y <= topLeft.y)
            return true;

        return false;
    }

    private Vector3 RandomPosition()
    {
        float rndY = Random.Range(bottomRight.y, topLeft.y);
        float rndX = Random.Range(topLeft.x, bottomRight.x);
        // Depth is derived from height. With Screen.height 640 and y 320, z = (320 - 640) / 640 =
        // -0.5.
        float z = (rndY - Screen.height) / Screen.height;

        return new Vector3(rndX, rndY, z);
    }

    private void MoveCompleted(object[] objs)
    {
        _moving = false;

        SwitchState();       
    }
    #endregion

    #region public func

    public void Init(params Vector3[] limitedPoints)
    {
        // With fewer than two points the animal stays uninitialised and never starts moving.
        if (limitedPoints.Length < 2)
        {
            Debug.LogWarning("Animal.InitPosition(): limitedPoints.length must >= 2. Animal will move inside the polygon what is created by limitedPoints. It is LOCAL POSITION!");

            return;
        }

        topLeft = limitedPoints[0];
        bottomRight = limitedPoints[1];

        InitPosition();
        InitMoveType();

        // isInited is set one frame later, so the first Walk starts on the next frame.
        StartCoroutine(DelayInit());

        // The current position is not to the left of itself, so this faces the model right.
        PreMove(_trans.localPosition);
    }

    IEnumerator DelayInit()
    {
        yield return null;
        isInited = true;

        SwitchState(State.Walk);

    }

    void InitMoveType()
    {
        if (moveTypes == null)
            moveTypes = new List<MoveType>();
        else
            moveTypes.Clear();

        moveTypes = new List<MoveType>() {
            MoveType.Walk,
            MoveType.Run,
        };
    }

    public void InitPosition()
    {
        _trans.localPosition = RandomPosition();
    }

    public override void OnGetFood()
    {
        TweenSimple.Stop(this.gameObject);
        // Stops the tween and disables the component; OnEnable restarts walking if it is enabled
        // again.
        enabled = false;
    }

    public override AgriProductInfo GetInfo()
    {
        AgriProductInfo info = base.GetInfo();

        info.type = AgriProductInfo.Kind.ANIMAL;

        return info;
    }

	public override void UserTrigger(string tag)
	{
		// Tags are lowercased first, so they match in any case.
		tag = tag.ToLower();
		switch (tag)
		{
			case "stay_end":
			case "eat_end":
			case "walk_end":
				curTimesState++;
				// The count still rises during Walk, but each switch resets it.
				if (state != State.Walk)
					UpdateState();
				break;
		}
	}

    protected override void OnEnable() 
    {
        base.OnEnable();
        // Any tween left over from before the disable is stopped before a fresh Walk is started.
        TweenSimple.Stop(this.gameObject);
        SwitchState(State.Walk);
    }

    public override void ResetScale()
    {
        base.ResetScale();
        moveRotation.localScale = Vector3.one;
    }

    #endregion
}
