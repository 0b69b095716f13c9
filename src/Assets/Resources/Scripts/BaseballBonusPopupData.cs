/*
 * Carries two text lines and an icon sprite name for a bonus popup, and raises onOkClick when
 * OnOkClick is called.
 */
using UnityEngine;
using System;

public class BaseballBonusPopupData 
{
    public string m_popupContent1;
    public string m_popupContent2;
	public string m_iconName;

    public BaseballBonusPopupData(string content1, string content2, string iconName)
    {
        m_popupContent1 = content1;
        m_popupContent2 = content2;
		m_iconName = iconName;
    }

    public BaseballBonusPopupData()
    {
    }

    public event Action onOkClick;
   
    public void OnOkClick()
    {
        // Nothing happens when no handler is subscribed.
        if (this.onOkClick != null) this.onOkClick();
    }
}
