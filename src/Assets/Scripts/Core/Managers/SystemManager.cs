/*
 * Wraps server requests in coroutines. Each IE method builds a parameter dictionary, usually
 * holding the stored user token, waits on the API manager's POST or GET call, and then runs
 * VerifyApiResult, which copies the manager's last status into this object's status, metadata and
 * error text. Only when verification passes does the method parse the JSON "response" field into a
 * data singleton or a field here. Callers start a request through its Coroutine-returning wrapper,
 * yield on it, and then read LastStatus and ErrMsg or call ShowLastErrorMessage. Instance is set
 * in Awake, so it is null until this component has woken.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SystemManager : MonoBehaviour {

	#region constante

	/// <summary>
	/// Serves both as the JSON field read from the wallpaper-token response and as the parameter
	/// name that sends that token on.
	/// </summary>
	private const string PREFS_KEY_TOKEN = "token";

	#endregion

	#region variable

	private static SystemManager _instance;

	/// <summary>
	/// Resolved in Awake; every request and every result read goes through this one manager.
	/// </summary>
	private APIManager _ApiManager;

	/// <summary>
	/// Outcome of the most recent verified request; each VerifyApiResult call overwrites it, so it
	/// reflects whichever request finished last.
	/// </summary>
	protected bool _LastStatus;
	protected int _StatusCode;
	protected MetaData _Meta;
	
	/// <summary>
	/// Error text from ErrorManager. It is only replaced on failure, so after a success it still
	/// holds the previous error.
	/// </summary>
	protected string errmsg = string.Empty;

	private BonusData inviteBonus;
	private BonusListData inviteBonusList;
	/// <summary>
	/// This default stands until an InvitationCheck succeeds and replaces it with the server's max;
	/// a failed check keeps the previous value.
	/// </summary>
	private int inviteMax = 5;

	#endregion

	#region system

	public static SystemManager Instance {
		get {
			return _instance;
		}
	}

	protected void Awake ()
	{
		// The last Awake wins: if a second instance wakes, Instance points at it.
		_instance = this;
		// GameObject.Find returns null when no active object has this name, and this line then
		// throws.
		_ApiManager = GameObject.Find("ApiManager").GetComponent<APIManager>();
	}

	public bool LastStatus {
		get {
			return _LastStatus;
		}
	}
	
	public int StatusCode {
		get {
			return _StatusCode;
		}
	}

	public MetaData Meta {
		get {
			return _Meta;
		}
	}

	protected void InitStatus ()
	{
		_LastStatus = true;
		_StatusCode = 0;
	}
	
	public string ErrMsg {
		get {
			return errmsg;
		}
	}

	public BonusData InviteBonus {
		get {
			return inviteBonus;
		}
	}
	
	public BonusListData InviteBonusList {
		get {
			return inviteBonusList;
		}
	}

	public int InviteMax {
		get {
			return inviteMax;
		}
	}
	
	/// <summary>
	/// Must run right after the request it checks, because it reads the API manager's last-status
	/// fields. A transport failure maps the status code through GetSysErrorMessage. A transport
	/// success whose metadata HasError flags maps the metadata code through GetAppErrorMessage.
	/// Both failure paths set LastStatus false and return false.
	/// </summary>
	private bool VerifyApiResult ()
	{		
		_StatusCode = _ApiManager.LastStatusCode;
		// Cleared first, so a transport failure leaves Meta null instead of the previous request's
		// metadata.
		_Meta = null;
		if(_ApiManager.LastStatus) {
			_Meta = _ApiManager.LastMeta;
			if(_Meta.HasError()) {
				errmsg = ErrorManager.GetAppErrorMessage(_Meta.code);
				_LastStatus = false;
				if(Global.IsDebug) {
					Debug.LogWarning(errmsg);
				}
			} else {
				_LastStatus = true;
			}
		} else {
			if(Global.IsDebug) {
				Debug.Log("StatusCode: " + _StatusCode);
			}
			errmsg = ErrorManager.GetSysErrorMessage(_StatusCode);
			_LastStatus = false;
			if(Global.IsDebug) {
				Debug.LogWarning(errmsg);
			}
		}
		return _LastStatus;
	}

	public void ShowLastErrorMessage()
	{
		// Suppressed while a tutorial runs or when no scene manager exists; the text still stays
		// available in ErrMsg.
		if(SSSceneManager.Instance != null && !TutorialManager.Instance.IsRunningTutorial) {
			PopupData data = new PopupData(PopupType.OK , string.Empty , errmsg);
			SSSceneManager.Instance.ShowPopup("PopupPanel" , null , data);
		}
	}

	#endregion

	#region PostRequest

		#region User

	public Coroutine UserRegister ()
	{
		// Each wrapper runs its coroutine on this MonoBehaviour. Yielding on the returned
		// Coroutine waits until both the request and the verification have finished.
		return StartCoroutine(IEUserRegister());
	}
	
	public IEnumerator IEUserRegister ()
	{
		yield return StartCoroutine(_ApiManager.CallPostRequest("/user"));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		// Runs only after verification passes; the parsed response goes into the UserRegData
		// singleton, whose token the later calls send.
		UserRegData.Instance.LoadFromJson(json.GetField("response"));
	}

	public Coroutine UserPushRegister (string deviceToken)
	{
		return StartCoroutine(IEUserPushRegister(deviceToken));
	}
	
	public IEnumerator IEUserPushRegister (string deviceToken)
	{
		Dictionary<string , object> param = new Dictionary<string, object>();
		// Like the other user-scoped calls, this sends whatever token UserRegData currently holds.
		param.Add("user_token" , UserRegData.Instance.token);
		param.Add("push_token" , deviceToken);
		param.Add("device" , 1);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/user_push" , param));
		if(!VerifyApiResult()) {
			yield break;
		}
	}

		#endregion

		#region Keyword

	public Coroutine KeywordList ()
	{
		return StartCoroutine(IEKeywordList());
	}
	
	public IEnumerator IEKeywordList ()
	{
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/keywords_list" , param));
		if(!VerifyApiResult()) {
			yield break;
		}

		JSONObject json = _ApiManager.ResultJson;
		// On failure the coroutine stops before this point, so KeywordListData keeps its previous
		// contents.
		KeywordListData.Instance.LoadFromJson(json.GetField("response"));
	}

	public Coroutine KeywordGet (string keyword)
	{
		return StartCoroutine(IEKeywordGet(keyword));
	}
	
	public IEnumerator IEKeywordGet (string keyword)
	{
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		param.Add("keyword" , keyword);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/keywords" , param));
		if(!VerifyApiResult()) {
			yield break;
		}

		JSONObject json = _ApiManager.ResultJson;
		KeywordData.Instance.LoadFromJson(json.GetField("response"));
	}

		#endregion

		#region Word

	public Coroutine WordGet (string word)
	{
		return StartCoroutine(IEWordGet(word));
	}
	
	public IEnumerator IEWordGet (string word)
	{
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		param.Add("word" , word);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/words" , param));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		WordData.Instance.LoadFromJson(json.GetField("response"));

	}

		#endregion
		
		#region Wallpaper
		
	public Coroutine WallpaperGet (string wallpaperName)
	{
		return StartCoroutine(IEWallpaperGet(wallpaperName));
	}

	public IEnumerator IEWallpaperGet (string wallpaperName)
	{
		// Takes two round trips. A POST first fetches a token, and the GET then sends it together
		// with the name and the current screen size in pixels. If either step fails verification,
		// the coroutine stops there.
		yield return StartCoroutine(_ApiManager.CallPostRequest("/wallpaper_token"));
		if(!VerifyApiResult()) {
			yield break;
		}

		JSONObject json = _ApiManager.ResultJson;
		string token = json.GetField("response").GetField(PREFS_KEY_TOKEN).str;

		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("name" , wallpaperName);
		param.Add("width" , Screen.width);
		param.Add("height" , Screen.height);
		param.Add(PREFS_KEY_TOKEN , token);
		
		yield return StartCoroutine(_ApiManager.CallGetRequest("/wallpaper" , param , true));
		if(!VerifyApiResult()) {
			yield break;
		}

		if(Global.IsDebug) {
			Debug.Log("Wallpaper download success!!!");
		}
	}
	
	public Coroutine WallpaperThumbGet (string wallpaperName)
	{
		return StartCoroutine(IEWallpaperThumbGet(wallpaperName));
	}
	
	public IEnumerator IEWallpaperThumbGet (string wallpaperName)
	{
		// Follows the same token-then-GET sequence as the full wallpaper request, but sends no
		// screen size.
		yield return StartCoroutine(_ApiManager.CallPostRequest("/wallpaper_token"));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		string token = json.GetField("response").GetField(PREFS_KEY_TOKEN).str;
		
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("name" , wallpaperName);
		param.Add(PREFS_KEY_TOKEN , token);
		
		yield return StartCoroutine(_ApiManager.CallGetRequest("/wallpaper_thumb" , param , true));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		if(Global.IsDebug) {
			Debug.Log("Thumbnail download success!!!");
		}
	}

	public Coroutine AdCar ()
	{
		return StartCoroutine(IEAdCar());
	}
	
	public IEnumerator IEAdCar ()
	{
		yield return StartCoroutine(_ApiManager.CallPostRequest("/adcar"));
		if(!VerifyApiResult()) {
			yield break;
		}

		JSONObject json = _ApiManager.ResultJson;
		AdCarDataList.Instance.LoadFromJson(json.GetField("response"));
	}

	/// <summary>
	/// Reads the API manager's current result image. This class neither stores nor clears it, so
	/// callers read it after the wallpaper or thumbnail coroutine completes.
	/// </summary>
	public Texture2D GetLastImage ()
	{
		return _ApiManager.ResultImage;
	}

		#endregion
	
		#region Easter egg
	
	public Coroutine Trick ()
	{
		return StartCoroutine(IETrick());
	}
	
	public IEnumerator IETrick ()
	{
		// The key concatenates to "pr_enable_key1". A stored 1 skips the server entirely; a stored
		// 0 or a missing entry makes the request.
		int enable = PlayerPrefs.GetInt("pr_enable_key" + 1 , 0);
		if(enable == 1) {
			Global.isEnablePr = true;
			yield break;
		}
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/urawaza"));
		if(!VerifyApiResult()) {
			// A failure sets the flag false for this session without saving it, so the next call
			// asks the server again.
			Global.isEnablePr = false;
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		// .b reads the "enable" field as a boolean.
		Global.isEnablePr = json.GetField("response").GetField("enable").b;
		enable = Global.isEnablePr ? 1 : 0;
		// Saving 0 does not stop future requests, because only a stored 1 returns early above.
		PlayerPrefs.SetInt("pr_enable_key" + 1 , enable);
		PlayerPrefs.Save();
	}
	
		#endregion

		#region Invitation
	
	public Coroutine InvitationRegister ()
	{
		return StartCoroutine(IEInvitationRegister());
	}
	
	public IEnumerator IEInvitationRegister ()
	{
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/invitation_register" , param));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		string inviteCode = json.GetField("response").GetField("code").str;
		// The code is kept both in memory on UserRegData and in PlayerPrefs under invite_code_key.
		UserRegData.Instance.invitationCode = inviteCode;

		PlayerPrefs.SetString("invite_code_key" , inviteCode);
		PlayerPrefs.Save();
		
		if(Global.IsDebug) {
			Debug.Log("inviteCode: " + inviteCode);
		}
	}

	public Coroutine Invitation (string invitationCode)
	{
		return StartCoroutine(IEInvitation(invitationCode));
	}
	
	public IEnumerator IEInvitation (string invitationCode)
	{
		// Cleared before the request, so a failed call leaves InviteBonus null instead of an
		// earlier bonus.
		inviteBonus = null;
		
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		param.Add("invitation_code" , invitationCode);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/invitation" , param));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		inviteBonus = new BonusData();
		inviteBonus.LoadFromJson(json.GetField("response"));
	}
	
	public Coroutine InvitationCheck ()
	{
		return StartCoroutine(IEInvitationCheck());
	}
	
	public IEnumerator IEInvitationCheck ()
	{
		// Cleared first for the same reason; on failure InviteBonusList stays null while InviteMax
		// keeps its old value.
		inviteBonusList = null;
		
		Dictionary<string , object> param = new Dictionary<string, object>();
		param.Add("user_token" , UserRegData.Instance.token);
		
		yield return StartCoroutine(_ApiManager.CallPostRequest("/invitation_check" , param));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		inviteBonusList = new BonusListData();
		inviteBonusList.LoadFromJson(json.GetField("response").GetField("invite"));
		// The numeric field is cast to int, which truncates any fraction: 5.9 becomes 5.
		inviteMax = (int)json.GetField("response").GetField("max").n;
	}

		#endregion
		
		#region Event

	public Coroutine EventCheck ()
	{
		return StartCoroutine(IEEventCheck());
	}
	
	public IEnumerator IEEventCheck ()
	{
		yield return StartCoroutine(_ApiManager.CallPostRequest("/event"));
		if(!VerifyApiResult()) {
			yield break;
		}

		JSONObject json = _ApiManager.ResultJson;
		EventData.Instance.LoadFromJson(json.GetField("response"));
	}

		#endregion

		#region Version
	
	public Coroutine VersionCheck ()
	{
		return StartCoroutine(IEVersionCheck());
	}
	
	public IEnumerator IEVersionCheck ()
	{
		yield return StartCoroutine(_ApiManager.CallPostRequest("/version/android"));
		if(!VerifyApiResult()) {
			yield break;
		}
		
		JSONObject json = _ApiManager.ResultJson;
		VersionData.Instance.LoadFromJson(json.GetField("response"));
	}

		#endregion



	#endregion

}
