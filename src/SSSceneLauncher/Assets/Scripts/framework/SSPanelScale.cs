/*
 * Scales one transform between zero and one for show and hide, snaps it through Imme, and removes
 * the tween after a hide.
 */
using UnityEngine;

public class SSPanelScale : SSPanel {

	public Transform panelScale;
	
	bool isFirstTime = true;
	
	public override void Imme()
	{
		// A running tween is destroyed first so it cannot override the snapped scale.
		TweenScale2 tween = panelScale.GetComponent<TweenScale2>();
		if(tween != null)
		{
			tween.enabled = false;
			Destroy(tween);
		}
		
		if(IsShow)
		{
			TransUtil.ResetTransformZ(panelScale, null, 1f);
			panelScale.localScale = Vector3.one;
		}else{
			TransUtil.ResetTransformZ(panelScale, null, 10000f);
			// The first call leaves a hidden panel's scale unchanged; later hidden snaps collapse
			// it to zero.
			if(!isFirstTime){
				panelScale.localScale = VectorUtil.Zero;
			}
		}
		
		if(isFirstTime)
		{
			isFirstTime = false;
		}
	}
	
	protected override float ShowMethod() {
		// A pending DestroyTween from an earlier hide is cancelled so it cannot remove the show
		// tween.
		CancelInvoke("DestroyTween");
		TransUtil.ResetTransformZ(panelScale, null, 1f);
		panelScale.localScale = VectorUtil.Zero;
		TweenScale2.Begin(panelScale.gameObject, _showPortraitTime, _showMethod, VectorUtil.Zero, Vector3.one);
		return _showPortraitTime;
	}

	protected override float HideMethod() {
		TweenScale2.Begin(panelScale.gameObject, _hidePortraitTime, _hideMethod, Vector3.one, VectorUtil.Zero);
		// The tween component is removed 0.1 s after the hide ends.
		Invoke("DestroyTween", _hidePortraitTime + 0.1f);
		return _hidePortraitTime;
	}
	
	void DestroyTween(){
		TweenScale2.DestroyTween(panelScale.gameObject);
	}
	
	public override void UpdateOrientation (bool isPortrait)
	{
		Imme();
	}
}
