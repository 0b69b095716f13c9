/*
 * Base popup for screens that can be shared, built on SSShareCaptureController. Set picks which
 * buttons show and fills the title and content labels. A button press records the choice and asks
 * SSSceneManager to hide the popup, immediately or not depending on the hide type. When hiding
 * completes, OnFinishHidePanel fires the matching PopupData event. The subclasses in this document
 * extend Set, override the share texts and can add work to OnFinishHidePanel before calling it.
 */
using UnityEngine;

/// <summary>
/// 汎用的なポップアップ
/// </summary>
public class PopupShareController : SSShareCaptureController
{
	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnOK;
	
	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnCancel;

	[SerializeField]
	protected		UILabel			m_Title;

	[SerializeField]
	protected		UILabel			m_Content;
	
	/// <summary>
	/// Static on this class, so every subclass instance writes the same field. The last one to wake
	/// is the one returned by Instance.
	/// </summary>
	private static PopupShareController m_Instance;
	
	protected PopupData			m_PopupData;
	
	private ButtonClicked		clicked;
	
	//==============================================================
	//
	// Singleton pattern
	//
	//==============================================================
	
	public static PopupShareController Instance { get { return m_Instance; } }
	
	//==============================================================
	//
	// Message from Unity
	//
	//==============================================================
	
	private void Awake()
	{
		m_Instance							= this;
	}
	
	//==============================================================
	//
	// Message from UIPanel or SSController
	//
	//==============================================================
	
	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	public override void Set( System.Object data )
	{
		m_PopupData = (PopupData) data;

		// Null data is still stored, so Close later takes its non-immediate branch. No button or
		// label is touched.
		if(m_PopupData == null)
		{
			return;
		}

		// Popup types other than these two leave both buttons in their current state.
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
		// The press is recorded before Close because both the IMMEDIATE_IF_OK_SELECTED case and
		// OnFinishHidePanel read it.
		clicked		= ButtonClicked.OK;
		Close();
	}
	
	/// <summary>
	/// Cancelボタン押下時の処理
	/// </summary>
	protected virtual void OnCancelClick()
	{
		clicked		= ButtonClicked.CANCEL;
		Close();
	}
	
	/// <summary>
	/// ポップアップを閉じる
	/// </summary>
	private void Close()
	{
		if ( SSSceneManager.Instance != null ){
			
			if ( m_PopupData != null ){
				switch ( m_PopupData.hideType ){
				case HideType.NOMAL:
					SSSceneManager.Instance.HidePopup( false );
					break;
				case HideType.IMMEDIATE:
					SSSceneManager.Instance.HidePopup( true );
					break;
				// An OK press hides immediately and a Cancel press does not. Hide types with no
				// case here call nothing.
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
		// Virtual so subclasses can clean up first; PopupWorkerLevelupController destroys its
		// worker and then calls this.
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
