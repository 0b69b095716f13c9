/*
 * Adds a position tween to the base scale animation. Showing moves panelMove from outPossion to
 * inPossion and hiding moves it back, both over the portrait show time. Each method returns the
 * base duration.
 */
using UnityEngine;

public class SSPanelScaleMove : SSPanelScale
{
	[SerializeField] protected GameObject panelMove;
	[SerializeField] protected Vector3 inPossion;
	[SerializeField] protected Vector3 outPossion;

    protected override float ShowMethod()
    {
        float result = base.ShowMethod();
        TweenPosition2.Begin(panelMove, _showPortraitTime, _showMethod, outPossion, inPossion);
        return result;
    }
	
	protected override float HideMethod ()
	{
		float result = base.HideMethod ();
		TweenPosition2.Begin(panelMove, _showPortraitTime, _hideMethod, inPossion, outPossion);
		return result;
	}
}
