/*
 * A tab whose selection plays a bone animation before showing the selected image. The first Select
 * call only swaps images. Later selections fetch the animation lazily from the controller, and its
 * UserTrigger callback switches the images.
 */
using UnityEngine;

public class TabAnimate : TabItem
{
    [SerializeField]
    private string onAnimation;
    [SerializeField]
    private string offAnimation;
    [SerializeField]
    private GameObject selected;
    [SerializeField]
    private GameObject unselect;

    private Animation boneAnimate;
    private bool inited = false;
    
    public override void Select(bool isSelect)
    {
        // The first call, made during setup, swaps images without animating.
        if (!inited)
        {
            ChangeImage (isSelect);
        } 
        else
        {
            if(_isSelected != isSelect) {
                if(isSelect) {
                    // The animation is fetched by tab index from the controller only once, then
                    // reused.
                    if(boneAnimate == null) {
                        Animation bAnim = ((TabAnimateController)_tabController).GetAnimation(_tabIndex);
                        SetAnimate(bAnim);
                    }
                    
                    unselect.SetActive(false);
                    boneAnimate.gameObject.SetActive(true);
                    // The selected image stays hidden until the animation calls UserTrigger.
                    boneAnimate.Play(onAnimation);
                }
                else {
                    ChangeImage(isSelect);
                }
            }
        }
        
        base.Select(isSelect);
        
        inited = true;
    }

    public void SetAnimate(Animation boneAnimation)
    {
        boneAnimate = boneAnimation;
        boneAnimate.transform.parent = transform;
        boneAnimate.transform.localScale = Vector3.one;
        boneAnimate.transform.localPosition = Vector3.zero;
        
        UserTriggerDelegate.RegUserTrigger(boneAnimate.gameObject, this.gameObject, "UserTrigger");
    }
    #region callback
    void UserTrigger(string tag)
    {
        ChangeImage(true);
    }
    #endregion
    
    void ChangeImage(bool isSelect)
    {
        if (boneAnimate != null)
        {
            boneAnimate.gameObject.SetActive(false);
        }
        selected.SetActive(isSelect);
        unselect.SetActive(!isSelect);
        
        _tabController.RefreshUIPanel();
    }

#region from UIButton
	void OnBtnClick()
	{
		// Clicks are forwarded to the handler that matches the configured trigger, and any other
		// trigger does nothing.
		if (_trigger == TabTrigger.OnClick)
		{
			OnClick();
		}
		else if (_trigger == TabTrigger.OnPress)
		{
			OnPress();
		}
	}
#endregion
}
