/*
 * PopupData is a general-purpose bag of popup settings plus OK and Cancel events, and
 * PopupController displays it. Set picks which buttons show, fills the title and content labels
 * and sizes the content text. A button press records which button was pressed. For most hide types
 * it asks SSSceneManager to hide the popup, and the matching PopupData event fires only from
 * OnFinishHidePanel once hiding is done. With NO_HIDE the popup stays open and the event fires at
 * once. The static Instance points at the most recently awakened controller.
 */
using UnityEngine;

/// <summary>
/// 汎用的なデータを渡して使用する事により、アプリケーション全体で使いまわしできる
/// </summary>
public class PopupData
{
	/// <summary>
	/// ポップアップタイプ
	/// </summary>
	public PopupType popupType;

	/// <summary>
	/// ポップアップのタイトル
	/// </summary>
	public string popupTitle;

	/// <summary>
	/// ポップアップのコンテンツ
	/// </summary>
	public string popupContent;
	
	/// <summary>
	/// ポップアップのOKボタンのテキスト
	/// </summary>
	public string popupOkText;
	
	/// <summary>
	/// ポップアップのCancelボタンのテキスト
	/// </summary>
	public string popupCancelText;
	
	/// <summary>
	/// ポップアップの非表示タイプ
	/// </summary>
	public HideType hideType;

	/// <summary>
	/// 文字サイズの変更(contentが大きいゲーム説明ではfalseでデフォルトを小さく)
	/// </summary>
	public bool useSmallFontSize;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PopupData( PopupType type , string title , string content )
	{
		popupType		= type;
		popupTitle		= title;
		popupContent	= content;
		
		// Only this constructor sets NOMAL and empty button texts. The parameterless one leaves
		// hideType at the enum's default value and the texts null.
		hideType		= HideType.NOMAL;
		
		popupOkText		= string.Empty;
		popupCancelText	= string.Empty;
	}


	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PopupData()
	{
		
	}

	//OKボタン押下時のコールバック
	public event System.Action  onOkClick;

	//Cancelボタン押下時のコールバック
	public event System.Action onCancelClick;

	/// <summary>
	/// OKのコールバック呼び出し
	/// </summary>
	public void OnOkClick()
	{
		// An event with no subscribers is null, and invoking it would throw a
		// NullReferenceException, hence the check.
		if ( onOkClick != null ){
			onOkClick();
		}
	}

	/// <summary>
	/// Cancelのコールバックの呼び出し
	/// </summary>
	public void OnCancelClick()
	{
		if ( onCancelClick != null ){
			onCancelClick();
		}
	}

}

/// <summary>
/// 汎用的なポップアップ
/// </summary>
public class PopupController : SSController
{

	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnOK;
	
	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnCancel;

	[SerializeField]
	protected		UILabel			m_Title;

	[SerializeField]
	protected		UILabel			m_Content;

	protected		PopupData			m_PopupData;
	
	private			ButtonClicked		clicked;
	
	/// <summary>
	/// Static, so it is shared by every popup. In this class it is only ever cleared, in OnOkClick;
	/// Cancel leaves it as it is.
	/// </summary>
	public static bool isWorkingNow = false;

	//インスタンス
	private static	PopupController		m_Instance	= null;
	public static	PopupController		Instance { get { return m_Instance; } }
	
	private void Awake()
	{
		// The last PopupController to wake replaces any earlier one. Instance stays null until one
		// has woken.
		m_Instance	= this;
	}


	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	public override void Set( System.Object data )
	{
		m_PopupData = (PopupData) data;
		// Reset before the null check so that a press from an earlier showing cannot trigger this
		// showing's callbacks.
		clicked		= ButtonClicked.NONE;
		if(m_PopupData == null){
			return;
		}

		// Popup types other than these two leave both buttons in whatever active state they
		// already had.
		switch ( m_PopupData.popupType ){
		case PopupType.OK:
			ActiveButton( m_BtnOK, true );
			ActiveButton( m_BtnCancel, false );
			break;
		case PopupType.OK_CANCEL:
			ActiveButton( m_BtnOK, true );
			ActiveButton( m_BtnCancel, true );
			break;
		}

		if ( m_Title != null ){
			m_Title.text		= m_PopupData.popupTitle;
		}

		if ( m_Content != null ){
			m_Content.text		= m_PopupData.popupContent;

			if (m_PopupData.useSmallFontSize)
			{
				// Text size is set through the label's local scale: 24 when useSmallFontSize is
				// set, 32 otherwise.
				m_Content.transform.localScale = new Vector3 ( 24f, 24f, 1f );
			}
			else
			{
				m_Content.transform.localScale = new Vector3 ( 32f, 32f, 1f );
			}
		}
	}

	/// <summary>
	/// ボタンの活性/非活性を行う
	/// </summary>
	/// <param name="active"></param>
	private void ActiveButton( GameObject button, bool active )
	{
		if ( button != null ){
			button.SetActive( active );
		}
	}

	/// <summary>
	/// OKボタン押下時の処理
	/// </summary>
	protected virtual void OnOkClick()
	{
		clicked		= ButtonClicked.OK;
		// Unless the hide type is NO_HIDE, the callback waits until hiding ends
		// (OnFinishHidePanel). With NO_HIDE nothing hides, so the callback is run directly.
		if(this.m_PopupData.hideType != HideType.NO_HIDE){
			Close();
		}
		else{
			this.CallCallback();
		}

		// Cleared after the OK handling, including when NO_HIDE has already run the callback.
		PopupController.isWorkingNow = false;
	}

	/// <summary>
	/// Cancelボタン押下時の処理
	/// </summary>
	protected virtual void OnCancelClick()
	{
		clicked		= ButtonClicked.CANCEL;
		if(this.m_PopupData.hideType != HideType.NO_HIDE){
			Close();
		}
		else{
			this.CallCallback();
		}
	}

	/// <summary>
	/// ポップアップを閉じる
	/// </summary>
	protected void Close()
	{

		// If no scene manager exists, nothing is hidden.
		if ( SSSceneManager.Instance != null ){
			
			if ( m_PopupData != null ){
				switch ( m_PopupData.hideType ){
				case HideType.NOMAL:
					SSSceneManager.Instance.HidePopup( false );
					break;
				case HideType.IMMEDIATE:
					SSSceneManager.Instance.HidePopup( true );
					break;
				// The choice depends on the press recorded just before Close. An OK press gives
				// HidePopup(true), a Cancel press gives HidePopup(false). Hide types with no case
				// here, such as NO_HIDE, call nothing.
				case HideType.IMMEDIATE_IF_OK_SELECTED:
					//OKが選ばれていたら、即時消去
					bool immediate	= (clicked == ButtonClicked.OK);
					SSSceneManager.Instance.HidePopup( immediate );
					break;
				}
				
			} else{
				SSSceneManager.Instance.HidePopup( false );
			}
		}

	}

	/// <summary>
	/// ポップアップを隠し終わった時に呼び出される
	/// </summary>
	protected virtual void OnFinishHidePanel()
	{
		// Runs after the hide has completed, so the OK or Cancel event fires only once the popup
		// is gone.
		CallCallback();
	}

	private void CallCallback(){
		// If clicked is still NONE, meaning no button was pressed since Set, neither event fires.
		switch ( clicked ){
		case ButtonClicked.OK:
			if ( m_PopupData != null ){
				m_PopupData.OnOkClick();
			}
			break;
		case ButtonClicked.CANCEL:
			if ( m_PopupData != null ){
				m_PopupData.OnCancelClick();
			}
			break;
		}
	}


}
