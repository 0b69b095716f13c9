/*
 * Base component for one tutorial step. The virtual methods do nothing or return empty names until
 * a subclass overrides them, and FinishCallback raises onFinishState for subscribers.
 */
using UnityEngine;
using System;

public class TutorialState : MonoBehaviour, ITutorialState
{
	/// <summary>
	/// Set by subclasses in Init; empty until then.
	/// </summary>
	protected string mStateName = string.Empty;
	protected string mNextStateName = string.Empty;
	public event Action onFinishState;
	

	public virtual void Init()
	{}
	
	public virtual void OnTouchAnywhere()
	{}
	
	public virtual void SetFinishState()
	{}
	
	public virtual string GetState() { return string.Empty; }
	public virtual string GetNextState() { return string.Empty; }
    
    /// <summary>
    /// The null check means raising the event with no subscriber does nothing.
    /// </summary>
    protected void FinishCallback() {
        if (onFinishState != null)
        {
            onFinishState();
        }
    }
}
