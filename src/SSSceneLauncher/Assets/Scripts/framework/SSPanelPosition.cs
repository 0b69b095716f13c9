/*
 * Slides the panel between inPos and outPos. outPos sits just past the screen edge in the chosen
 * direction.
 */
using UnityEngine;

// set position of this transform when show/hide
public class SSPanelPosition : SSPanel {
	public enum MoveDirection { DOWN, UP, LEFT_TO_RIGHT, RIGHT_TO_LEFT }
	
	public MoveDirection moveDirection;
	
	protected Vector3 inPos;
	protected Vector3 outPos;
	
	public override void Imme()
	{
		TweenPosition2 tween = GetComponent<TweenPosition2>();
		if(tween != null)
		{
			tween.enabled = false;
			Destroy(tween);
		}
		
		if(IsShow)
		{
			// inPos is not assigned in this class, so it stays at zero unless a subclass sets it.
			transform.localPosition = inPos;
		}else{
			transform.localPosition = outPos;
		}
	}
	
	void UpdateStatus() {
		float x = 0;
		float y = 0;
		float aspect = 1f;
		switch (moveDirection) {
		// DOWN starts above the screen (y = baseHeight + 1, for example 1137) so that the panel
		// moves down into place; UP mirrors this.
		case MoveDirection.DOWN:
			x = 0f;
			y = SSOrientationManager.Instance.baseHeight + 1;
			break;
		case MoveDirection.UP:
			x = 0f;
			y = -(SSOrientationManager.Instance.baseHeight + 1);
			break;
		case MoveDirection.LEFT_TO_RIGHT:
			// The width offset is widened by how much wider the screen is than the base: 1536x2048
			// with 640x1136 gives aspect 1.331 and x = ±853.3.
			aspect = (Screen.width * SSOrientationManager.Instance.baseHeight) / (Screen.height * SSOrientationManager.Instance.baseWidth);
			x = -(SSOrientationManager.Instance.baseWidth + 1) * aspect;
			y = 0;
			break;
		case MoveDirection.RIGHT_TO_LEFT:
			aspect = (Screen.width * SSOrientationManager.Instance.baseHeight) / (Screen.height * SSOrientationManager.Instance.baseWidth);
			x = (SSOrientationManager.Instance.baseWidth + 1) * aspect;
			y = 0;
			break;
		}
		outPos = new Vector3(x, y, 0);
    }
	
	protected override float ShowMethod() {
		// Cancels a DestroyTween left pending by an earlier Hide, so that call cannot remove the
		// new show tween.
		CancelInvoke("DestroyTween");
		TweenPosition2.Begin(gameObject, _showPortraitTime, _showMethod, outPos, inPos);
		return _showPortraitTime;
	}
	
	protected override float HideMethod() {
		TweenPosition2.Begin(gameObject, _hidePortraitTime, _hideMethod, inPos, outPos);
		// The position tween component is removed 0.1 s after the hide finishes.
		Invoke("DestroyTween", _hidePortraitTime + 0.1f);
		return _hidePortraitTime;
	}
	
	void DestroyTween(){
		TweenPosition2.DestroyTween(gameObject);
	}
	
	public override void UpdateOrientation (bool isPortrait)
	{
		// outPos is recomputed before Imme, so a hidden panel snaps to the new off-screen spot.
		UpdateStatus();
		Imme();
	}
}
