/*
 * Drives the home-run scene. On enable it shows the combo bonus text when the main controller's
 * combo is above one, and subscribes to an animation event that reveals the bonus label. HomeRun
 * then turns the field, ball and effect lines toward centre, left or right. Awake stores the
 * ball's starting local position so each direction sets its offset from that base instead of
 * adding to the last one.
 */
using UnityEngine;
using System;


public class HomeRunController : MonoBehaviour
{
    [SerializeField]
    private GameObject _ballFlyObj;
    [SerializeField]
    private GameObject _rotateFieldObj;
    [SerializeField]
    private GameObject _buildingObj;
    [SerializeField]
    private GameObject _effectLineCenter, _effectLineLeft, _effectLineRight;
    public UILabel mComboPointLabel, mPointLabel;
    public GameObject mBonusLabel;
    public YakyuuController mMainController;
    public UnityAnimationEventListener comboEventListener;

    private Vector3 _originBallPos;

    void Awake()
    {
        _originBallPos = _ballFlyObj.transform.localPosition;        
    }

    void OnEnable()
    {
        if (mMainController.getNowCombo() > 1)
        {
            // The combo is reduced by one before multiplying, so a combo of 3 reads "+" followed
            // by 2 × COMBO_FACTOR and " P".
            mComboPointLabel.text = "+" + (mMainController.getNowCombo() - 1) * YakyuuController.COMBO_FACTOR + " P";
            // The handler is added only in this branch, while OnDisable always removes it.
            // Removing a handler that was never added leaves the event unchanged.
            comboEventListener.action += ShowBonusLabel;
        }
        else
        {
            mBonusLabel.SetActive(false);
        }
    }

    void OnDisable()
    {
        StopAllCoroutines();
        // Hiding the label here keeps it hidden on the next enable until the bonus_appear event
        // arrives.
        mBonusLabel.SetActive(false);
        comboEventListener.action -= ShowBonusLabel;
    }

    private void ShowBonusLabel(string tab)
    {
        // Event names are lower-cased before comparison, so "Bonus_Appear" also matches.
        tab = tab.ToLower();
        if(tab == "bonus_appear")
        {
            mBonusLabel.SetActive(true);
        }
    }

    public void FlyToLeft()
    {
        _ballFlyObj.animation.Play("FlyLeft");
        // Left tilts the field by -9 degrees and the ball by 30, and shifts the ball 110 units
        // left. Right mirrors this with 9, -30 and 100 units.
        _rotateFieldObj.transform.localRotation = Quaternion.Euler(0, 0, -9);
        _ballFlyObj.transform.localRotation = Quaternion.Euler(0, 0, 30);
        _ballFlyObj.transform.localPosition = new Vector3(_originBallPos.x - 110, _originBallPos.y, _originBallPos.z);
        _effectLineCenter.SetActive(false);
        _effectLineLeft.SetActive(true);
        _effectLineRight.SetActive(false);
    }

    public void FlyToCenter()
    {
        _ballFlyObj.animation.Play("FlyCenter");
        _rotateFieldObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
        _ballFlyObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
        // Centre restores the stored position and zero rotations, which undoes either side.
        _ballFlyObj.transform.localPosition = new Vector3(_originBallPos.x, _originBallPos.y, _originBallPos.z);
        _effectLineCenter.SetActive(true);
        _effectLineLeft.SetActive(false);
        _effectLineRight.SetActive(false);
    }

    public void FlyToRight()
    {
        _ballFlyObj.animation.Play("FlyRight");
        _rotateFieldObj.transform.localRotation = Quaternion.Euler(0, 0, 9);
        _ballFlyObj.transform.localRotation = Quaternion.Euler(0, 0, -30);
        _ballFlyObj.transform.localPosition = new Vector3(_originBallPos.x + 100, _originBallPos.y, _originBallPos.z);
        _effectLineCenter.SetActive(false);
        _effectLineLeft.SetActive(false);
        _effectLineRight.SetActive(true);
    }

    //1: center, 2: left, 3: right
    public void HomeRun(int direction)
    {
        // Values other than 1, 2 or 3 leave the scene as it was.
        switch (direction)
        {
            case 1:
                FlyToCenter();
                break;
            case 2:
                FlyToLeft();
                break;
            case 3:
                FlyToRight();
                break;
            default:
                break;
        }
    }    
}
