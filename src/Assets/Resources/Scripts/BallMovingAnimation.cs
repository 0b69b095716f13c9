/*
 * Animates a fire object with iTween from a start object toward a scaled target, along a
 * three-point curved path. When the flight ends it hides the object and raises onCompleteHandle
 * with firerName. Move picks the flight time from the speed mode, builds the path through
 * SetupPaths, registers the object in two parallel lists and calls StartFire. iTween calls
 * StartFire back on completion, and that second call ends the run. _particleList and _moveCounter
 * share indexes until ResetBallAnimation removes an entry from both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BallMovingAnimation : MonoBehaviour
{ 
    public iTween.EaseType easeType;
    public GameObject startObject;
    public GameObject movingObjFire;
    public float fireTime;
    public float minMidPointXOffset;
    public float maxMidPointXOffset;
    public float minMidPointYOffset;
    public float maxMidPointYOffset;
    public string firerName;

    private List<Vector3[]> _paths;
    private List<int> _moveCounter;
    private List<GameObject> _particleList;
    private SpeedMode _speedMode;

    public event Action<string> onCompleteHandle;

    public Vector3 targetPos { get; set; }

    public GameObject Move(SpeedMode mode)
    {
        _speedMode = mode;
        fireTime = GetTimeMode(_speedMode);
        if (fireTime == 0)
        {
            Debug.LogWarning("Firer Time is 0. Using default(1.5).");
            fireTime = 1.5f;
        }

        if (_particleList == null)
        {
            _particleList = new List<GameObject>();
        }

        if (_moveCounter == null)
        {
            _moveCounter = new List<int>();
        }

        // SetupPaths runs after fireTime is set because MiddlePosition may shorten it. A straight
        // FAST flight, for example, takes 0.6 - 0.2 = 0.4 seconds.
        _paths = SetupPaths();

        if (_paths.Count > 0)
        {
            movingObjFire.SetActive(true);
            // The object starts at 0.3 scale, and StartFire grows it to 1 over the flight.
            movingObjFire.transform.localScale = new Vector3(0.3f, 0.3f, 1);
            movingObjFire.transform.position = _paths[0][0];
            _particleList.Add(movingObjFire);
            // A counter of 0 makes the first StartFire call fly _paths[0].
            _moveCounter.Add(0);
            StartFire(movingObjFire);
        }
        return movingObjFire;
    }
    
    private void StartFire(GameObject particle)
    {
        // With moveCounter at 2, only a counter of 0 passes. The first call starts the tween and
        // raises the counter to 1, and the oncomplete callback's second call goes to the reset
        // branch.
        var particleIndex = _particleList.IndexOf(particle);
        var moveCounter = 2;

        if (_moveCounter[particleIndex] < moveCounter - 1)
        {
            // oncompleteparams hands the particle back to the callback so that StartFire can look
            // up its index again.
            iTween.MoveTo(particle, iTween.Hash(
                "path", _paths[_moveCounter[particleIndex]],
                "time", fireTime,
                "oncompletetarget", gameObject,
                "oncomplete", "StartFire",
                "oncompleteparams", particle,
                "easetype", easeType));

            iTween.ScaleTo(particle, iTween.Hash(
                "x", 1f,
                "y", 1f,
                "time", fireTime,
                "islocal", true,
                "looptype", "none",
                "easetype", iTween.EaseType.easeInQuad));

            _moveCounter[particleIndex]++;
        }
        else
        {
            ResetBallAnimation(particle);
        }
    }
   
    public void ResetBallAnimation(GameObject particle)
    {
        // Removes the entries at one index from both lists so they stay aligned, then stops the
        // particle's tweens and deactivates it before notifying listeners.
        int idx = _particleList.IndexOf(particle);
        _particleList.RemoveAt(idx);
        _moveCounter.RemoveAt(idx);
        iTween.Stop(particle);
        particle.SetActive(false);
        if (onCompleteHandle != null) onCompleteHandle(firerName);
    }

    void OnDisable()
    {
        // A stopped tween fires no oncomplete, so a flight interrupted here never reaches
        // ResetBallAnimation.
        iTween.Stop(movingObjFire);
    }

    //Fast=0.6s Normal=0.7s Slow=0.8s
    public float GetTimeMode(SpeedMode mode)
    {
        // Any mode other than the three listed keeps the 0.6 default.
        float timeMode = 0.6f;
        switch (mode)
        {
            case SpeedMode.FAST_SPEED:
                timeMode = 0.6f;
                break;
            case SpeedMode.NORMAL_SPEED:
                timeMode = 0.7f;
                break;
            case SpeedMode.SLOW_SPEED:
                timeMode = 0.8f;
                break;
        }
        return timeMode;
    }

    private List<Vector3[]> SetupPaths()
    {
        List<Vector3[]> paths = new List<Vector3[]>();
        Vector3 objectPos = startObject.transform.position;
        // The target is scaled by the same factor used for the midpoint offsets, while the start
        // position is used unscaled.
        var tempTarget = targetPos * 0.001760563f;
        var startPos = new Vector3(objectPos.x, objectPos.y, objectPos.z);
        var endPos = new Vector3(tempTarget.x, tempTarget.y, tempTarget.z);
        paths.Add(PathBetweenPostions(startPos, endPos));
        return paths;
    }

    private Vector3 MiddlePosition(Vector3 firstPos, Vector3 secondPos)
    {
        float xOffs = 0;
        if (_speedMode != SpeedMode.FAST_SPEED)
        {
            // Outside FAST mode, a coin flip picks the min or the max X offset. In FAST mode xOffs
            // stays 0 and the path is straight.
            xOffs = UnityEngine.Random.Range(0, 2) > 0 ? minMidPointXOffset * 0.001760563f : maxMidPointXOffset * 0.001760563f;
        }

        // A second coin flip sets the side. A max offset of 100 on the left, for example, gives
        // about -0.176.
        var isRight = UnityEngine.Random.Range(0, 2) > 0 ? 1 : -1;
        xOffs *= isRight;

        float yOffs = 0;
        // A Y lift is added only to a curved path. A straight path instead shortens fireTime by
        // 0.2, except in SLOW mode.
        if (xOffs != 0)
        {
            yOffs = UnityEngine.Random.Range(this.minMidPointYOffset, this.maxMidPointYOffset) * 0.001760563f;
        }
        else
        {
            if(_speedMode != SpeedMode.SLOW_SPEED)
            {
                fireTime -= 0.2f;
            }
        }
        
        // The control point is the midpoint of the two ends shifted by the offsets, with Z left at
        // the midpoint.
        return new Vector3(((firstPos.x + secondPos.x)/2) + xOffs, ((firstPos.y + secondPos.y)/2) + yOffs, (firstPos.z + secondPos.z)/2);
    }

    private Vector3[] PathBetweenPostions(Vector3 firstPos, Vector3 secondPos)
    {
        Vector3[] newPath = { firstPos, MiddlePosition(firstPos, secondPos), secondPos };

        return newPath;
    }
}
