/*
 * Shows an event popup. Its data formats the start and end times as text, maps the event type to a
 * texture name and exposes an image-click event. Set shows the end time, hides the note for the
 * half-time event and starts a coroutine that loads the texture from persistent data, falling back
 * to streaming assets. Tapping the image sets a flag and closes the popup. When hiding finishes,
 * the flag decides whether the data's click event fires in place of the base hide handling.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PopupEventData : PopupData
{
	public string fromTime;
	public string toTime;
	public string eventTexture;

	public int event_type	= -1;
	
	public PopupEventData( int eventType, System.DateTime fromW, System.DateTime toW )
	{
		fromTime			= fromW.ToString("yyyy/MM/dd HH:mm");
		toTime				= toW.ToString("yyyy/MM/dd HH:mm");
		// An out-of-range type leaves eventTexture null, so Set then loads a file named just
		// ".png".
		if (eventType >= 0 && eventType < EventData.EVENT_TEXTURE.Length){
			eventTexture	= EventData.EVENT_TEXTURE[eventType];
		}
		event_type			= eventType;

		popupType			= PopupType.OK;
		popupTitle			= string.Empty;
		popupContent		= string.Empty;
		hideType			= HideType.NOMAL;
		popupOkText			= string.Empty;
		popupCancelText		= string.Empty;
	}

	//画像クリックした時
	public event System.Action onImageClick;
	/// <summary>
	/// Raises the event only when it has subscribers. The controller calls this after the popup has
	/// finished hiding.
	/// </summary>
	public void OnImageClick()
	{
		if ( onImageClick != null ){
			onImageClick();
		}
	}
}

public class PopupEventController : PopupController
{
	//画像をタップしたかどうか
	private bool 	isImageClick;

	protected PopupEventData m_PopupEventData;
	private Texture2D m_EventTexture;

	public UITexture eventImg;
	public UISysFontLabel eventLimitTime;
	public UISysFontLabel eventNote;

	//==============================================================
	//
	// For Member methods
	//
	//==============================================================

	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	public override void Set( System.Object data )
	{
		base.Set( data );
		
		//タップしたかどうかの初期化
		isImageClick		= false;

		//表示データの受け取り
		m_PopupEventData		= (PopupEventData) data;

		//半額チケットの時はノートを非表示にする
		eventNote.gameObject.SetActive(m_PopupEventData.event_type != EventData.EVENT_HALF_TIME);

		eventLimitTime.Text	= m_PopupEventData.toTime + "まで";

		StartCoroutine(_ieloadTexture(m_PopupEventData.eventTexture + ".png"));
	}

	protected virtual void OnImageClick()
	{
		// The flag must be set before Close, because OnFinishHidePanel reads it when hiding ends.
		isImageClick	= true;
		Close();
		PopupController.isWorkingNow = false;
	}

	/// <summary>
	/// ポップアップを隠し終わった時に呼び出される
	/// </summary>
	protected override void OnFinishHidePanel()
	{
		//画像をタップしていたら、画像クリックのコールバックを呼ぶ
		if ( isImageClick ){
			// A tapped image replaces the base hide handling instead of adding to it.
			if ( m_PopupEventData != null ){
				m_PopupEventData.OnImageClick();
			}
		}
		else{
			base.OnFinishHidePanel();
		}
	}

	/// <summary>
	/// 画像読み込みを行う
    /// </summary>
	private IEnumerator _ieloadTexture( string filename ) 
	{
		string filePath	= Path.Combine(Application.persistentDataPath, filename);
		if (!File.Exists(filePath)){
			filePath	= Path.Combine(Application.streamingAssetsPath, filename);
		}
		if ( !filePath.Contains("://") ) {
			filePath	= "file://" + filePath;
		}
		Debug.Log ("Path to image " + filePath);

		using (WWW www = new WWW(filePath)){
			yield return www;
			Texture2D texObj	= null;
			// On an error or a null texture, the previously shown texture stays in place.
			if (string.IsNullOrEmpty(www.error) && (texObj = www.texture) != null){
				// The old texture is destroyed before it is replaced, because a reused popup loads
				// a new one on each Set.
				if (m_EventTexture != null){
					Destroy(m_EventTexture);
				}
				m_EventTexture	= texObj;
				eventImg.mainTexture	= texObj;
				eventImg.MakePixelPerfect();
			}
		}
	}
}
