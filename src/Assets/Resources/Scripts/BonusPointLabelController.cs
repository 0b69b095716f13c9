/*
 * Shows a floating "+N BP" label. Each SetPoint snaps it back to its resting place, makes it
 * visible, slides it up and fades it out.
 */
using UnityEngine;

public class BonusPointLabelController : MonoBehaviour
{
    [SerializeField]
    private UILabel _pointLabel;
    private Vector3 _originPos;

	// Use this for initialization
	void Start () 
    {
        _pointLabel.alpha = 0;
        // SetPoint returns here on every call, so this resting position must be captured before
        // the first SetPoint.
        _originPos = gameObject.transform.localPosition;
	}
	
	public void SetPoint(int point)
    {
        _pointLabel.alpha = 1;
        gameObject.transform.localPosition = _originPos;
        // For example, a point of 5 shows "+5 BP".
        _pointLabel.text = "+" + point.ToString() + " BP";

        // It rises 140 local units in 0.8 seconds, while the 1.5 second fade keeps running after
        // the move ends.
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", _originPos.x,
            "y", _originPos.y + 140,
            "time", 0.8f,            
            "islocal", true,
            "looptype", "none",
            "easetype", iTween.EaseType.linear));

        TweenAlpha.Begin(_pointLabel.gameObject, 1.5f, 0);
    }
}
