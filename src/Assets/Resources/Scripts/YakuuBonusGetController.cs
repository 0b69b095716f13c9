/*
 * Fills the bonus popup from BaseballBonusPopupData and, on close, hides the popup and calls the
 * data's OnOkClick. The popup is destroyed after hiding.
 */
using UnityEngine;

public class YakuuBonusGetController : SSController
{
	public UISysFontLabel detailLabel;
	public UISprite itemIcon;
	public UISysFontLabel descriptLabel;

	private BaseballBonusPopupData _popupData;

	public override void Set (object data)
	{
		// Passing any other type throws here. Null leaves the labels and icon unchanged.
		_popupData = (BaseballBonusPopupData)data;

		if(_popupData != null)
		{
			descriptLabel.Text = _popupData.m_popupContent1;
			detailLabel.Text = _popupData.m_popupContent2;
			itemIcon.spriteName = _popupData.m_iconName;
			itemIcon.MakePixelPerfect();
		}       
	}

	private void CloseButtonTap()
	{
		if (SSSceneManager.Instance != null)
		{
			SSSceneManager.Instance.HidePopup(true);
			// The OK callback runs only when a scene manager exists, and only after HidePopup.
			if(_popupData!= null) _popupData.OnOkClick();         
		}
	}

	public override bool IsDestroyAfterHide ()
	{
		return true;
	}

	public override string GetSceneName()
	{
		return "YakuuBonusGetPanel";
	}
}
