#define DEBUG_BONUS

using UnityEngine;
using System.Collections;

/* ************************************************************************ */
/** 設定シーン用コントローラ.
 */
/* ************************************************************************ */
public class SettingController : SSShareController
{
	private const string GET_FACEBOOK_BONUS_KEY = "get_fb_bonus";
	private const string GET_TWITTER_BONUS_KEY = "get_tw_bonus";
	
	#region Serialized Variables
	[SerializeField] ButtonOnOff seButton;
	[SerializeField] ButtonOnOff bgmButton;
	[SerializeField] ButtonOnOff pushButton;
	[SerializeField] GameObject labelBonusRoot;
	[SerializeField] GameObject labelBonusFb;
	[SerializeField] GameObject labelBonusTw;
	[SerializeField] Transform fbtwButton;
	#endregion
	
	private Vector3 hasBonusPos = new Vector3( 0f, 125f, 0f );
	private Vector3 notBonusPos = new Vector3( 0f, 165f, 0f );
	
	#region Public methods
	public override void Set(object data)
	{
		bool offBgm = !SoundManager.Instance.IsUseBGM;
		bool offSe = !SoundManager.Instance.IsUseSE;
		int offPush = PlayerPrefs.GetInt( "off_push_key", 0 );
		bool isOffPush = offPush == 1 ? true : false;

		bgmButton.SetState( offBgm );
		seButton.SetState( offSe );
		pushButton.SetState( isOffPush );
		SetBonusLabel();
	}
	#endregion
	
	#region Private methods
	protected override string GetTextFb()
	{
		string text = Localization.instance.Get("fb_text_setting");
		text = string.Format(text, Global.FACEBOOK_LINK);
		return text;
	}
	
	protected override string GetTextTw() 
	{
		string text = Localization.instance.Get("tw_text_setting");
		text = string.Format(text, Global.TWITTER_LINK);
		return text;
	}
	
	protected override void facebookComposerCompletedEvent( bool didSucceed )
	{
		if ( didSucceed == false ) return;
		FacebookBonus();
	}
	
	private void FacebookBonus()
	{
		int bonus = PlayerPrefs.GetInt( GET_FACEBOOK_BONUS_KEY, 0 );
		if( bonus == 0 )
		{			
			DataLogic.AddTicket( 10 );						
			PlayerPrefs.SetInt(GET_FACEBOOK_BONUS_KEY, 1);
			PlayerPrefs.Save();
			StartCoroutine( ShowBonusThenRefresh() );
		}
		SetBonusLabel();
	}
	
	private IEnumerator ShowBonusThenRefresh()
	{
		yield return SSPopup.ShowPopup(Localization.instance.Get("get_share_bonus"));
	}
	
	private void SetBonusLabel()
	{
		bool successFb = PlayerPrefs.GetInt( GET_FACEBOOK_BONUS_KEY ) == 1;
		bool successTw = PlayerPrefs.GetInt( GET_TWITTER_BONUS_KEY ) == 1;

		if( successFb && successTw )
		{
			labelBonusRoot.SetActive( false );
			fbtwButton.localPosition = notBonusPos;
		}
		else
		{
			labelBonusRoot.SetActive( true );
			labelBonusFb.SetActive( !successFb );
			labelBonusTw.SetActive( !successTw );
			fbtwButton.localPosition = hasBonusPos;
		}
	}	
	
	protected override void tweetSheetCompletedEvent( bool didSucceed )
	{
		if ( didSucceed == false ) return;
		TwitterBonus();
	}
	
	private void TwitterBonus()
	{
		int bonus = PlayerPrefs.GetInt( GET_TWITTER_BONUS_KEY, 0 );
		if( bonus == 0 )
		{
			DataLogic.AddTicket( 10 );			
			PlayerPrefs.SetInt(GET_TWITTER_BONUS_KEY, 1);
			PlayerPrefs.Save();
			StartCoroutine( ShowBonusThenRefresh() );
		}
		SetBonusLabel();
	}

	private void OnCloseClick()
	{
		if( SSSceneManager.Instance != null )
		{
			SSSceneManager.Instance.HidePopup(false);
		}
	}
	
	private void OnHelpClick()
	{
		string url = APIManager.ApiHostUrl + "/ginsaji/ginsaji_help.html";
		WebViewType type = WebViewType.HELP;		 
		WebViewData data = new WebViewData(type, url);		
		SSSceneManager.Instance.ShowPopup("WebViewPanel", this.gameObject, data);
	}
	
	private void OnBGMClick( bool offState )
	{
		SoundManager.Instance.SetUseBGM( !offState );
	}
	
	private void OnSEClick( bool offState )
	{
		SoundManager.Instance.SetUseSE( !offState );
	}
	
	private void OnPushClick( bool offState )
	{
		int offS = offState ? 1 : 0;
		PlayerPrefs.SetInt("off_push_key", offS );
		PlayerPrefs.Save();
		
		if( !offState )
		{
			AppController.Instance.ClearNotifs();
		}
	}
	
	protected override void ShowAndroidComposer( string text, string pathToImage, bool isFacebook )
	{
		SSSceneManager.Instance.ShieldOn();
		base.ShowAndroidComposer( text, pathToImage, isFacebook );
	}
	
	protected override void OnTextInputCancelClick()
	{
		base.OnTextInputCancelClick();
		SSSceneManager.Instance.ShieldOff();
	}
	
	protected override void twRequestSucceededEvent( object result )
	{
		base.twRequestSucceededEvent( result );
		SSSceneManager.Instance.ShieldOff();
#if DEBUG_BONUS						
		TwitterBonus();
#endif
	}
	
	protected override void twRequestFailedEvent( string error )
	{
		base.twRequestFailedEvent( error );
		SSSceneManager.Instance.ShieldOff();
	}
	
	protected override void FBPostImgOk( string error, object result )
	{
		base.FBPostImgOk( error, result );
		SSSceneManager.Instance.ShieldOff();
#if DEBUG_BONUS
		FacebookBonus();
#endif
	}
	#endregion
}
