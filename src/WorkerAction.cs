/*
 * Plays a queue of worker actions on an animated model taken from the game cache. Set attaches the
 * model under the rotation object and subscribes to its animation events, then StartNow waits one
 * frame and DoNext pops actions in order. An action ends by timer in Update, by tween completion
 * for moves, or by counted animation events; an empty queue reports the worker id through
 * onFinish.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class WorkerAction : MonoBehaviour
{
	/// <summary>
	/// DoNext removes entries from the front, so the list passed to Set is consumed in place.
	/// </summary>
	private List<WAction> actions;

	private Animation bone;

	[SerializeField]
	private GameObject rotation;

	private WAction curAction;

	private int curLoop;

	private float timeDoThisAction;

	private CharactorController _charaCtrl;
	
	public Action<int> onFinish;
	
	private int workerId = -1;
	
	public void Set (int workerId, List<WAction> actions)
	{
		this.actions = actions;
		this.workerId = workerId;
		bone = Global.gameCacheCtrl.GetWorker (workerId);
		bone.transform.parent = rotation.transform;
		bone.transform.localScale = new Vector3 (1f, 1f, 1f);
		bone.transform.localPosition = Vector3.zero;
		bone.transform.localEulerAngles = Vector3.zero;

		UnityAnimationEventListener _unityAnimationTrigger = bone.gameObject.GetComponent<UnityAnimationEventListener> ();
		_unityAnimationTrigger.action += this.UserTrigger;

		_charaCtrl = bone.gameObject.GetComponent<CharactorController> ();
	}
	
	public void StartNow ()
	{
		if (actions == null || actions.Count == 0) {
			this.OnFinish ();
		} else {
			StartCoroutine (DelayStart ());
		}
	}
	
	void Update ()
	{
		// A negative waitBySecond turns the timer off. The check runs before adding deltaTime, so
		// a wait of 0 advances on the next Update.
		if (curAction != null && curAction.waitBySecond >= 0) {
			if (timeDoThisAction >= curAction.waitBySecond) {
				DoNext ();	
			}
			timeDoThisAction += Time.deltaTime; 
		}
	}
	
	IEnumerator DelayStart ()
	{
		// Waits one frame before the first action.
		yield return null;
		
		DoNext ();
	}
	
	void DoNext ()
	{
		if (bone == null || actions == null || actions.Count == 0) {
			this.OnFinish ();
			return;
		}
		
		WAction action = actions [0];
		actions.RemoveAt (0);
		
		switch (action.type) {
		case Worker.State.Stay:
		case Worker.State.Tired:
		case Worker.State.Jump:
			TweenSimple.Stop (gameObject);
			
			bone.Play (action.type.ToString ());
			break;
		case Worker.State.Walk:
			bone.Play ("Walk");
			Walk (action);
			break;
		case Worker.State.Work:
			// The level is clamped to 1..5, so level 7 plays "Work_5" and level 0 plays "Work_1".
			int wokerLevel = DataLogic.GetCurrentLevelWoker (workerId).level;
			if (wokerLevel < 1) {
				wokerLevel = 1;
			}
			if (wokerLevel > 5) {
				wokerLevel = 5;	
			}
			
			bone.Play ("Work_" + wokerLevel);
			if (action.isMove) {
				Walk (action);
			} else {
				TweenSimple.Stop (gameObject);
			}
			break;
		}
		
		curLoop = 0;
		timeDoThisAction = 0;
		curAction = action;
	}
	
	void Walk (WAction action)
	{
		// A target to the right keeps 0 yaw and faces right; an equal or smaller x turns 180 and
		// faces left.
		if (action.goToPosition.x > transform.localPosition.x) {
			rotation.transform.localEulerAngles = new Vector3 (0, 0, 0);
			_charaCtrl.SetGoToLeft (false);
		} else {
			rotation.transform.localEulerAngles = new Vector3 (0, 180, 0);
			_charaCtrl.SetGoToLeft (true);
		}
		
		TweenSimple.BeginBySpeed (gameObject, action.goToPosition, action.speed, TweenSimple.EaseType.Linear, MoveCompleted);
	}
	
	void MoveCompleted (object[] obj)
	{
		DoNext ();	
	}
	
	void UserTrigger (string tag)
	{
		curLoop++;
		// Counts every animation event, but only non-moving, non-walk actions advance here once
		// the count reaches repeatNum; moves advance through MoveCompleted.
		if (curAction != null && curAction.type != Worker.State.Walk && !curAction.isMove && curLoop >= curAction.repeatNum) {
			DoNext ();
		}
	}
	
	public void DestroyAll ()
	{
		if (bone != null) {
			UnityAnimationEventListener _unityAnimationTrigger = bone.gameObject.GetComponent<UnityAnimationEventListener> ();
			// Unsubscribes first so the listener stops calling UserTrigger once this object is
			// gone.
			_unityAnimationTrigger.action -= this.UserTrigger;

			Global.gameCacheCtrl.Destroy (bone.gameObject);
			
			TweenSimple.Stop (gameObject);
			bone = null;
		}
		
		Global.gameCacheCtrl.Destroy (gameObject);
	}
	
	void OnFinish ()
	{
		if (onFinish != null) {
			onFinish (workerId);
		}
	}
	
	public void SetLocalEulerAngles (Vector3 initRotation)
	{
		rotation.transform.localEulerAngles = initRotation;

		// Only a yaw of exactly 180 counts as facing left.
		if (initRotation.y != 180f) {
			_charaCtrl.SetGoToLeft (false);
		} else {
			_charaCtrl.SetGoToLeft (true);
		}
	}
}
