/*
 * Moves its object toward a stored left-limit point at a fixed speed of 80 with TweenSimple. The
 * body object is shown only while running. Call SetBody before SetRunning(true), or the target
 * stays at the zero vector.
 */
using UnityEngine;

public class RunningObject : MonoBehaviour {
	private Vector3 targetPoint;
	private GameObject body;
	private bool isRunning;
	private CharacterRunningController mController;
	
	private float mSpeed = 80.0f;
	
	void OnDisable() {
		isRunning = false;
	}
	
	void OnEnable() {
		isRunning = false;
	}
	
	public void SetBody(GameObject _body, Transform limitLeft, CharacterRunningController mctrl) {
		body = _body;
		// Copies the local position at call time, so later moves of limitLeft are not followed.
		targetPoint = limitLeft.localPosition;
		mController = mctrl;
	}
	
	public void SetRunning(bool _isRunning) {
		isRunning = _isRunning;
		if (body != null) {
			body.SetActive(isRunning);
		}
		if (isRunning) {
			TweenSimple.BeginBySpeed(this.gameObject, targetPoint, mSpeed ,TweenSimple.EaseType.Linear, 
			                              MoveCompleted, null, TweenSimple.CurveType.Linear,
			                              TweenSimple.LoopType.None, true, false ) ;  
		} else {
			TweenSimple.Stop(this.gameObject);
		}
	}
	
	private void MoveCompleted(object[] obj) {
	}
	
}
