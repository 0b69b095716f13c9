/*
 * Runs one pitch and judges the swing. PlayBallAnime picks a speed and one of five aim points,
 * then moves the target marker and the ball. While the ball flies, Update turns the ball-to-target
 * distance into a Perfect, Normal or Bad zone and swaps the oval sprites to match. A touch uses
 * that same distance to report the result to the main controller. If the ball's movement completes
 * first, a Bad result is reported. ResetBallState and ResetTargetPosition prepare the next pitch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PitchingAnimationController : MonoBehaviour, ITouchListener
{      
    [SerializeField]
    private GameObject _ballAnime, _throwerObj, _targetObj;

    public YakyuuController mMainController;
    public GameObject _battedObj;
    public UISprite mTouchCenterOval, mTouchOutOval, mBallSprite;
    public BallMovingAnimation ballmovingAnime;

    private List<Vector3> _listTargets;    
    private Vector3 _originTargetPos;
	private bool _isTouched;    
    private bool _isBallFlying;    
    private YakyuuController.BattResult _ballState;
    private string _battingPrefix = "Batting_";
    /// <summary>
    /// Both thresholds are in the scaled distance units computed in Update: at most 100 is Perfect
    /// and at most 280 is a hit.
    /// </summary>
    int DISTANCE_PERFECT = 100;
    int DISTANCE_HIT = 280;

	public void setPerfectEasy(){
		// This doubles the Perfect radius from 100 to 200 without changing the hit radius.
		DISTANCE_PERFECT = 200;
	}
    private Animation _outOvalAnimation;
    private float _dist;
    public GameObject mHitPartical;

	// Use this for initialization
	void Awake () 
    {
        _outOvalAnimation = mTouchOutOval.GetComponent<Animation>();
        ResetBallState();
        _originTargetPos = _targetObj.gameObject.transform.localPosition;
		// Holds the aim offsets: the centre and four points 40 local units up, down, left and
		// right of the original target position.
		_listTargets = new List<Vector3> ();
		float targetDistFromOrigin = 40;
		_listTargets.Add (new Vector3 (0, 0, 0));
		_listTargets.Add (new Vector3 (0, -targetDistFromOrigin, 0));
		_listTargets.Add (new Vector3 (0, targetDistFromOrigin, 0));
		_listTargets.Add (new Vector3 (-targetDistFromOrigin, 0, 0));
		_listTargets.Add (new Vector3 (targetDistFromOrigin, 0, 0));
	}

    void OnEnable()
    {
        mHitPartical.SetActive(false);
        // The handler is added on enable and removed on disable, so it never gets attached twice.
        ballmovingAnime.onCompleteHandle += OnCompleteHandle;
    }

    void OnDisable()
    {
        ballmovingAnime.onCompleteHandle -= OnCompleteHandle;
    }

    public void ResetBallState()
    {
        mHitPartical.SetActive(false);
        _ballState = YakyuuController.BattResult.None;
        _isTouched = false;        
        mBallSprite.spriteName = "baseball_imageBall";
        mBallSprite.MakePixelPerfect();        
        // Both ovals go back to the miss look until Update measures a distance again.
        mTouchOutOval.spriteName = mTouchCenterOval.spriteName = "ball_target_miss";
    }

    public void ResetTargetPosition()
    {
        _targetObj.transform.localPosition = _originTargetPos;
    }   

    public void PlayBallAnime()
    {
        _outOvalAnimation.enabled = true;
        _outOvalAnimation.Play();
        mBallSprite.alpha = 1.0f;           
        // The integer Range leaves out its upper bound, so mode is 2 or 3. That picks NORMAL_SPEED
        // or SLOW_SPEED.
        int mode = UnityEngine.Random.Range(2,4);
        SpeedMode realMode = SpeedMode.FAST_SPEED;
        switch(mode)
        {
            case 2:
                realMode = SpeedMode.NORMAL_SPEED;
                break;
            case 3:
                realMode = SpeedMode.SLOW_SPEED;
                break;
        }

        // The final round always overrides the random pick with the fire sprite and FAST_SPEED.
        if (mMainController.IsFinalRound())
        {
            mBallSprite.spriteName = "yakyuu_ball_fire";
            mBallSprite.MakePixelPerfect();
            realMode = SpeedMode.FAST_SPEED;
        }

        float fireTime = ballmovingAnime.GetTimeMode(realMode);
        int randNumber = UnityEngine.Random.Range(0, 5);
        if (randNumber > _listTargets.Count - 1)
        {
            randNumber = _listTargets.Count - 1;
        }
        // The ball aims at the same point the marker moves to. The marker's tween uses the ball's
        // flight time, so both arrive together.
        ballmovingAnime.targetPos = _originTargetPos + _listTargets[randNumber];
        iTween.MoveTo(_targetObj, iTween.Hash(
            "x", _originTargetPos.x + _listTargets[randNumber].x,
            "y", _originTargetPos.y + _listTargets[randNumber].y,
            "time", fireTime,
            "islocal", true,
            "looptype", "none",
            "easetype", iTween.EaseType.easeOutCubic));

        ballmovingAnime.Move(realMode);
        _isBallFlying = true;
    }

    private void OnCompleteHandle(string obj)
    {
        OnFinishAnimation();
    }

	// Update is called once per frame
	void Update () 
    {
        if (_isBallFlying && _ballAnime != null)
        {
            _dist = Vector3.Distance(_ballAnime.transform.position, _targetObj.transform.position);
            // The world distance is divided by this factor. For example, a world distance of about
            // 0.176 gives 100, the Perfect edge.
            _dist /= 0.001760563f;

            if (_dist <= DISTANCE_PERFECT)
            {
                // Sprite names are assigned only when the zone changes, not every frame.
                if(_ballState != YakyuuController.BattResult.Perfect)
                {
                    _ballState = YakyuuController.BattResult.Perfect;
                    mTouchCenterOval.spriteName = mTouchOutOval.spriteName = "ball_target_homerun";
                }
            }
            else if (_dist <= DISTANCE_HIT)
            {
                if (_ballState != YakyuuController.BattResult.Normal)
                {
                    _ballState = YakyuuController.BattResult.Normal;
                    mTouchCenterOval.spriteName = mTouchOutOval.spriteName = "ball_target_hit";
                }
            }
            else
            {
                if (_ballState != YakyuuController.BattResult.Bad)
                {
                    _ballState = YakyuuController.BattResult.Bad;
                    mTouchCenterOval.spriteName = mTouchOutOval.spriteName = "ball_target_miss";
                }
            }
        }
	}

	public void OnTouch(){CheckBattResult();}

	public void CheckBattResult ()
	{
		// The first touch sets the flag and later touches return here. With no ball in flight the
		// method returns before the reset coroutine starts, so the flag stays set until
		// ResetBallState clears it.
		if (!_isTouched) _isTouched = true;
		else return;

		if(! _isBallFlying)
		{
            SoundManager.Instance.SE("se_baseball1");
			return;
		}        
        // This stops a pending reset from an earlier touch before a new one is started below.
        StopAllCoroutines();
		// Touches use the last distance Update measured. Anything beyond 280 only plays the sound,
		// and the ball keeps flying toward its completion callback.
		if (_dist <= DISTANCE_PERFECT) 
        {   
            mHitPartical.SetActive(true);
            mMainController.HandleBattResult (YakyuuController.BattResult.Perfect);
            ballmovingAnime.ResetBallAnimation(ballmovingAnime.movingObjFire);
        } 
        else if (_dist <= DISTANCE_HIT) 
        {     
            mHitPartical.SetActive(true);
            _startBallBackAnimation();
            mMainController.HandleBattResult (YakyuuController.BattResult.Normal);
            ballmovingAnime.ResetBallAnimation(ballmovingAnime.movingObjFire);
        }
		else 
		{
			SoundManager.Instance.SE("se_baseball1");            
		}
        StartCoroutine(_ieWaitForNextBat());
	}

    private IEnumerator _ieWaitForNextBat()
    {
        yield return new WaitForSeconds(0.5f);
        _isTouched = false;
    }

    private void _startBallBackAnimation()
    {        
        // The integer Range gives 1 to 3, which picks one of Batting_1, Batting_2 or Batting_3.
        var nextIndex = UnityEngine.Random.Range(1,4);
        if (nextIndex > 3) nextIndex = 3;
        var firerName = _battingPrefix + nextIndex.ToString();
        
        _battedObj.animation.Play(firerName);        
    }

    /// <summary>
    /// Called when the ball's movement completes. It hides the ball and reports Bad to the main
    /// controller.
    /// </summary>
    public void OnFinishAnimation()
    {
        _isBallFlying = false;
        mBallSprite.alpha = 0;
        mTouchOutOval.spriteName = mTouchCenterOval.spriteName = "ball_target_miss";
        mMainController.HandleBattResult(YakyuuController.BattResult.Bad);
    }
}
