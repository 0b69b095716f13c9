/*
 * Carries a person popup's title, content, image name, type and hide mode. It relays OK and cancel
 * clicks to subscribed handlers, passing the param object.
 */
using UnityEngine;
using System;

public class PopupPersonData {
	public object param;
	public string title;
	public string content;
	public string personImageName;
	public PopupPersonType popupType;
	public HideType hideType;
	
	public PopupPersonData(PopupPersonType _popupType, string _personImageName) {
		this.popupType = _popupType;
		this.personImageName = _personImageName;
		this.hideType = HideType.NOMAL;
		this.title = string.Empty;
		this.content = string.Empty;
	}
	
	public event Action<object> onOkClick;
    public event Action<object> onCancelClick;
	public void OnOkClick()
	{
		// Nothing happens when no handler is subscribed; otherwise every handler receives param,
		// which may be null.
		if(onOkClick != null)
        {
            onOkClick(this.param);
        }
	}
	public void OnCancelClick()
	{
	    if(onCancelClick != null)
	    {
	        onCancelClick(this.param);
	    }
	}
}
