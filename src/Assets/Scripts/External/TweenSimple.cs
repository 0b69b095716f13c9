/*
 * Moves a GameObject from its current position to a target over time, in a straight line or along
 * a quadratic Bezier curve, with easing, looping and a completion callback. The static Begin
 * methods find or add the object's single component and call Active, which stores the settings and
 * resets timing via InitForStartTween. Update then advances time and maps it through EaseSampling
 * and PositionCaculate, and at the end of each pass it stops, restarts or reverses.
 */
using UnityEngine;

public class TweenSimple : MonoBehaviour
{
	/// <summary>
	/// With _igroneDeltaTime set, each frame adds this fixed step, so a 1 second tween takes 50
	/// frames at any frame rate.
	/// </summary>
	private const float fixDeltaTime = 0.02f; // 50fps

	public enum EaseType
	{
		Linear,
		InQuad,
		OutQuad,
	}

	public enum CurveType
	{
		Linear,
		BezierCurve,
	}

	public enum LoopType
	{
		None,
		Repeat,
		PingPong,
	}

	public bool _isLocal = true;
	public Vector3 _from;
	public Vector3 _to;
	public float _duration;
	public EaseType _easeType;
	public CurveType _curveType;
	public LoopType _loopType;
	public bool _igroneDeltaTime;

	bool _isPause;

	float _curTime;
	bool _inverse;
	bool _isNotOverDuration; // 終端だったら経過時間を加算しない。
	Vector3 I; // 曲線で使用する制御点
	float pivotY = Screen.height;
	bool _isZBasedByY;
	Vector3 _originalScale = Vector3.one;

	System.Action<object[]> _completeAction;
	object[] _completeActionParam;


	public static TweenSimple BeginByTime (GameObject obj, Vector3 targetPosition, float duration, EaseType easeType = EaseType.Linear, System.Action<object[]> completeAction = null, object[] completeActionParams = null, CurveType curveType = CurveType.BezierCurve,
	                                       LoopType loopType = LoopType.None, bool isLocal = true, bool igroneDeltaTime = false)
	{
		// A second Begin call on the same object reuses this component and replaces its running
		// tween.
		TweenSimple tween = obj.GetComponent <TweenSimple> ();
		if (tween == null) {
			tween = obj.AddComponent <TweenSimple> ();
		}

		tween.Active (obj, targetPosition, duration, easeType, completeAction, completeActionParams, curveType, loopType, isLocal, igroneDeltaTime);

		return tween;
	}

	public static TweenSimple BeginBySpeed (GameObject obj, Vector3 targetPosition, float speed, EaseType easeType = EaseType.Linear, System.Action<object[]> completeAction = null, object[] completeActionParam = null, CurveType curveType = CurveType.BezierCurve,
	                                        LoopType loopType = LoopType.None, bool isLocal = true, bool igroneDeltaTime = false)
	{
		// To/From座標を時間に変換して、TweenSimpleを生成する。
		TweenSimple tween = obj.GetComponent <TweenSimple> ();
		if (tween == null) {
			tween = obj.AddComponent <TweenSimple> ();
		}
		tween._isZBasedByY = false;

		// objから目的座標までの距離を算出する
		Vector3 vec = Vector3.zero;
		if (isLocal) {
			vec = obj.transform.localPosition - targetPosition;
		} else {
			vec = obj.transform.position - targetPosition;
		}

		// E.g. 10 units at speed 5 gives 2 seconds. A zero distance gives 0, and Update skips
		// everything while duration is not positive, so the completion action never fires.
		float duration = vec.magnitude / speed;

		tween.Active (obj, targetPosition, duration, easeType, completeAction, completeActionParam, curveType, loopType, isLocal, igroneDeltaTime);

		return tween;
	}

	public static TweenSimple BeginBySpeedZBasedY (GameObject obj, Vector3 targetPosition, float speed, EaseType easeType = EaseType.Linear, System.Action<object[]> completeAction = null, object[] completeActionParam = null, CurveType curveType = CurveType.BezierCurve,
	                                               LoopType loopType = LoopType.None, bool isLocal = true, bool igroneDeltaTime = false)
	{
		TweenSimple tween = BeginBySpeed (obj, targetPosition, speed, easeType, completeAction, completeActionParam, curveType, loopType, isLocal, igroneDeltaTime);
		tween._isZBasedByY = true;
		tween._originalScale = tween.gameObject.transform.localScale;

		return tween;
	}

	public static void Stop (Transform trans)
	{
		Stop (trans.gameObject);
	}

	public static void Stop (GameObject obj)
	{
		TweenSimple tween = obj.GetComponent <TweenSimple> ();
		// TweenSimpleが入ってないものに対して呼んでも問題ないように
		if (tween != null) {
			tween.Stop ();
		}
	}

	public static void Pause (GameObject obj)
	{
		TweenSimple tween = obj.GetComponent <TweenSimple> ();
		if (tween != null) {
			tween.SetPause (true);
		}
	}

	public static void Resume (GameObject obj)
	{
		TweenSimple tween = obj.GetComponent <TweenSimple> ();
		if (tween != null) {
			// After Stop the component is disabled and its duration is -1, so clearing the pause
			// does not restart it; a new Begin call is needed.
			tween.SetPause (false);
		}
	}

	void Awake ()
	{
		// Runs before Active sets _from and _to; Active repeats the call so the control point uses
		// the real endpoints.
		InitForStartTween ();
	}

	void Active (GameObject obj, Vector3 targetPosition, float duration, EaseType easeType = EaseType.Linear, System.Action<object[]> completeAction = null, object[] completeActionParam = null, CurveType curveType = CurveType.BezierCurve,
	             LoopType loopType = LoopType.None, bool isLocal = true, bool igroneDeltaTime = false)
	{
		if (isLocal == true) {
			_from = obj.transform.localPosition;
		} else {
			_from = obj.transform.position;
		}
		_to = targetPosition;

		// Each PingPong direction gets half the time: duration 2 gives 1 second out and 1 second
		// back.
		_duration = (loopType == LoopType.PingPong) ? duration / 2.0f : duration;
		_easeType = easeType;
		_curveType = curveType;

		_loopType = loopType;
		_isLocal = isLocal;
		_igroneDeltaTime = igroneDeltaTime;
		_completeAction = completeAction;
		_completeActionParam = completeActionParam;

		_isPause = false;
		InitForStartTween ();
	}

	void InitForStartTween ()
	{
		_curTime = 0f;
		_inverse = false;
		_isNotOverDuration = true;

		// Control point: x is a third of the two x values summed, y comes from the start and z
		// from the target; e.g. from (0,0,0) to (30,10,5) gives I = (10,0,5).
		if (_curveType == CurveType.BezierCurve) {
			// 制御点を設定する。一旦タイミングを割り切り、fromからto地点に直接ベジェ制御する
			I = new Vector3 ((_from.x + _to.x) / 3f, _from.y, _to.z);
		} 

		if (!enabled) {
			enabled = true;
		}
	}

	public void SetPause (bool isPause)
	{
		this._isPause = isPause;
	}

	void Stop ()
	{
		enabled = false;
		_isPause = true;
		this._duration = -1f;
	}

	void Update ()
	{
		if (_isPause) {
			return;
		}

		if (_duration > 0.0f) {
			if (_isNotOverDuration) {
				// 経過時間をまだすすませる
				if (_igroneDeltaTime) {
					_curTime += TweenSimple.fixDeltaTime;
				} else {
					_curTime += Time.deltaTime;
				}

				float sample = EaseSampling (_curTime / _duration, _easeType);
				if (_isLocal) {
					transform.localPosition = PositionCaculate (_from, _to, sample);
				} else {
					transform.position = PositionCaculate (_from, _to, sample);
				}

				// Set after moving, so the frame that passes the duration still draws the end
				// point with the sample clamped to 1, and the next frame ends the pass. With
				// duration 1 and steps of 0.3, the frames at 0.3, 0.6, 0.9 and 1.2 move.
				_isNotOverDuration = (_curTime < _duration);
			} else {
				// 経過時間がdurationを超えている時の処理
				switch (_loopType) {
				case LoopType.None:
					// Stop disables the component, so no Update follows this snap to _to.
					Stop ();
					if (_isLocal) {
						transform.localPosition = _to;
					} else {
						transform.position = _to;
					}
					break;
				case LoopType.Repeat:
					_curTime = 0f;
					_isNotOverDuration = true;
					if (_isLocal) {
						transform.localPosition = _from;
					} else {
						transform.position = _from;
					}
					break;
				case LoopType.PingPong:
					_curTime = 0f;
					// With _inverse flipped, EaseSampling runs time from 1 back to 0, so the next
					// pass retraces the path.
					_inverse = !_inverse;
					_isNotOverDuration = true;
					break;
				}

				// Runs at the end of every pass, so looping tweens call it once per loop.
				if (_completeAction != null) {
					_completeAction (_completeActionParam);
				}
			}
		}
	}

	float EaseSampling (float curTime01, EaseType easeType)
	{
		if (_inverse == true) {
			curTime01 = 1f - curTime01;
		}

		switch (easeType) {
		case EaseType.InQuad:
			return InQuadSampling (curTime01);
		case EaseType.OutQuad:
			return OutQuadSampling (curTime01);
		default:
			return LinearSampling (curTime01);
		}
	}

	float LinearSampling (float curTime01)
	{
		if (curTime01 >= 0f && curTime01 <= 1f) {
			return curTime01;
		} else if (curTime01 > 1f) {
			return 1f;
		}

		return 0f;
	}

	/// <summary>
	/// Works out to (7t)²/49 = t², which starts slow and speeds up: t = 0.5 gives 0.25.
	/// </summary>
	float OutQuadSampling (float curTime01)
	{
		float b = 7f;
		float a_2 = Mathf.Pow (b, 2f);

		if (curTime01 <= 0f) {
			return 0f;
		} else if (curTime01 >= 1f) {
			return 1f;
		}

		return Mathf.Pow (curTime01 * b, 2f) / a_2;
	}

	/// <summary>
	/// With a = 2, b = 0 and c = 4 this is 1 - (1 - t)², which starts fast and slows down: t = 0.5
	/// gives 0.75.
	/// </summary>
	float InQuadSampling (float curTime01)
	{
		float a = 2f;
		float b = a - 2f;
		float c = -(b * b) + a * a;

		if (curTime01 <= 0f) {
			return 0f;
		} else if (curTime01 >= 1f) {
			return 1f;
		}

		float temp = curTime01 * a;
		return (-((temp - 2f) * (temp - 2f)) + a * a) / c;
	}

	float InOutQuadSampling (float curTime01)
	{
		return curTime01;
	}

	Vector3 PositionCaculate (Vector3 _from, Vector3 _to, float sample)
	{
		Vector3 pos;

		switch (_curveType) {
		case CurveType.Linear:
			pos = Linear_PositionCaculate (_from, _to, sample);
			break;
		case CurveType.BezierCurve:
			pos = BezierCurve_PositionCaculate (_from, _to, sample);
			break;
		default:
			pos = Linear_PositionCaculate (_from, _to, sample);
			break;
		}

		if (_isZBasedByY) {
			// z runs from -200 at y = 0 to 0 at y = pivotY; with a screen height of 960, y = 480
			// gives -100. _to.z is rewritten so the final snap keeps that z.
			pos = new Vector3 (pos.x, pos.y, 200f * (pos.y - pivotY) / pivotY);
			this._to = new Vector3 (_to.x, _to.y, pos.z);
		}

		return  pos;
	}

	// 線形補間
	Vector3 Linear_PositionCaculate (Vector3 _from, Vector3 _to, float t)
	{
		return (1 - t) * _from + t * _to;
	}

	// ベジェ曲線
	Vector3 BezierCurve_PositionCaculate (Vector3 _from, Vector3 _to, float t)
	{
		float s = 1 - t;
		return s * s * _from + 2f * s * t * I + t * t * _to;
	}
}
