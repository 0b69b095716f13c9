/*
 * Shows the popup for a completed item. It plays a sound, lets the share base class set up the
 * buttons and labels, then fills the first message from a localized template using the popup
 * title. The share-text overrides format their own localized templates with that same title and a
 * link constant from Global.
 */
using UnityEngine;

public class PopupComplettedController : PopupShareController
{
	public const string PREF_IS_SHOWN_COMPLETED_POPUP =	"pref_is_shown_completed_popup";

	[SerializeField]
	UILabel msg1;

	[SerializeField]
	UILabel msg2;

	public override void Set(System.Object data)
	{
		SoundManager.Instance.SE("se17");
		base.Set(data);
		
		PopupData _data	= (PopupData) data;
		
		string p		= Localization.instance.Get("popup_completed_msg1");
		p				= string.Format( p, _data.popupTitle );
		msg1.text		= p;
	}
	
	private void OnGoToNoteClick()
	{
		Debug.LogWarning("OnGoToNoteClick");
	}
	
	protected override string GetTextFb()
	{
		string p		= Localization.instance.Get("fb_text_completted");
		// m_PopupData is the field that base.Set stored, so this needs Set to have run first.
		p				= string.Format(p, m_PopupData.popupTitle	, Global.FACEBOOK_LINK);

		return p;
	}
	
	protected override string GetTextTw()
	{
		string p		= Localization.instance.Get("tw_text_completted");
		p				= string.Format(p, m_PopupData.popupTitle, Global.FACEBOOK_LINK);

		return p;
	}
}
