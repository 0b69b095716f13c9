/*
 * Base panel that records whether it is shown. Show and Hide return the animation length that
 * callers wait for, and HideImme snaps to the final state through Imme, which subclasses override.
 */
using UnityEngine;

public class SSPanel : SSOrientation {
	[SerializeField]protected float _showPortraitTime;
	[SerializeField]protected float _hidePortraitTime;
	
	[SerializeField]protected UITweener.Method _showMethod = UITweener.Method.EaseInOutBack;
	[SerializeField]protected UITweener.Method _hideMethod = UITweener.Method.EaseInOutBack;
	
	bool _isShow;
	
	public bool IsShow {
		get { return _isShow; }
	}

	public float Show() {
		_isShow = true;
		
		return ShowMethod();
	}

	public float Hide() {
		_isShow = false;
		
		return HideMethod();
	}
	
	public void HideImme()
	{
		_isShow = false;
		Imme();
	}
	
	public virtual void Imme(){}
	
	/// <summary>
	/// The base class animates nothing and just reports the configured times.
	/// </summary>
	protected virtual float ShowMethod() {
		return _showPortraitTime;
	}

	protected virtual float HideMethod() {
		return _hidePortraitTime;
	}

	/// <summary>
	/// SSOrientationManager sorts in ascending order, so panels are updated after any orientation
	/// with a lower priority.
	/// </summary>
	public override int GetPriority () {
		return 1;
	}
}
