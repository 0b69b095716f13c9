/*
 * Tracks one slot's timed job by its wall-clock end time, so time keeps passing while nothing
 * polls it. Update must still be called to move the state from Progressing to Done.
 */
using UnityEngine;
using System;

public class ProcessorProcessingInfo {
	
	public enum STATE {
		Progressing,
		Done,
		OnTable
	}
	
	public STATE state;
	
	public int footId;
	
	public DateTime endTime;
	
	public void Start(int _foodId, float _duration) {
		footId = _foodId;
		state = STATE.Progressing;
		endTime = DateTime.Now.AddMinutes(_duration);
	}
	
	public bool Update() {
		if (state == STATE.Progressing) {
			double second = (endTime.Subtract(DateTime.Now)).TotalSeconds;
			if (second < 0) {
				state = STATE.Done;
				// Returns true only on the call that makes the switch to Done.
				return true;
			}
		}
		return false;
	}

	public void FinishNow()
	{
		endTime = DateTime.Now;
	}
	
	public float Remain {
		get {
			// Truncated to whole seconds and never below 0.
			int second = (int)(endTime.Subtract(DateTime.Now)).TotalSeconds;
			if (second < 0)
				second = 0;
			return second;
		}
	}

	public STATE State {
		get {
			return state;
		}
	}
}
