/*
 * Scales several transforms from zero to one on show and from one to zero on hide, using
 * TweenScale2.
 */
using UnityEngine;

public class SSPanelMultiScale : SSPanel {
	
	public Transform[] panelScales;
	
	bool isFirstTime = true;
	
	public override void Imme()
	{
		// Any running scale tween is removed first, so it cannot overwrite the snapped state.
		foreach(Transform panelScale in panelScales)
		{
			TweenScale2 tween = panelScale.GetComponent<TweenScale2>();
			if(tween != null)
			{
				tween.enabled = false;
				Destroy(tween);
			}
		}
		
		if(IsShow)
		{
			foreach(Transform panelScale in panelScales)
			{
				TransUtil.ResetTransformZ(panelScale, null, 1f);
				panelScale.localScale = Vector3.one;
			}
		}
		else{
			foreach(Transform panelScale in panelScales)
			{
				TransUtil.ResetTransformZ(panelScale, null, 10000f);
				// On the very first call a hidden panel keeps its scale; only later calls collapse
				// it to zero.
				if(!isFirstTime){
					panelScale.localScale = VectorUtil.Zero;
				}
			}
		}
		
		if(isFirstTime)
		{
			isFirstTime = false;
		}
	}
	
	/// <summary>
	/// Each transform starts at zero before its tween, so a show always grows from nothing, over
	/// _showPortraitTime.
	/// </summary>
	protected override float ShowMethod() {
		foreach(Transform panelScale in panelScales)
		{
			TransUtil.ResetTransformZ(panelScale, null, 1f);
			panelScale.localScale = VectorUtil.Zero;
			TweenScale2.Begin(panelScale.gameObject, _showPortraitTime, _showMethod, VectorUtil.Zero, Vector3.one);
		}
		return _showPortraitTime;
	}

	protected override float HideMethod() {
		foreach(Transform panelScale in panelScales)
		{
			TweenScale2.Begin(panelScale.gameObject, _hidePortraitTime, _hideMethod, Vector3.one, VectorUtil.Zero);
		}
		return _hidePortraitTime;
	}
	
	public override void UpdateOrientation (bool isPortrait)
	{
		// On a screen change the panel simply snaps to its current shown or hidden state.
		Imme();
	}
}
