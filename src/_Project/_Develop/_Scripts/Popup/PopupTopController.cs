/*
 * A popup for the top scene layer that only chooses which of its OK and Cancel buttons to show; it
 * displays no title or content. A button press records the choice and hides the popup through
 * SSSceneTopManager. The static isWorking flag is cleared as soon as Close runs. When hiding
 * finishes, the matching PopupData event fires.
 */
using UnityEngine;

/// <summary>
/// 汎用的なポップアップ
/// </summary>
public class PopupTopController : SSController
{

	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnOK;
	
	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnCancel;
	
	private			PopupData		m_PopupData;
	
	private			ButtonClicked	clicked;

	//ポップアップ起動中かどうか
	public static bool isWorking = false;
	
	//==============================================================
	//
	// Message from Unity
	//
	//==============================================================

	private void Awake()
	{
	}


	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	/// <param name="data"></param>
	public override void Set( System.Object data )
	{
		// Only the popup type is used here; the title and content in the data are not shown by
		// this controller.
		m_PopupData = (PopupData) data;
		if(m_PopupData == null){
			return;
		}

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
	private void OnOkClick()
	{
		// Recorded before Close so that OnFinishHidePanel knows which event to fire.
		clicked		= ButtonClicked.OK;
		Close();
	}

	/// <summary>
	/// Cancelボタン押下時の処理
	/// </summary>
	private void OnCancelClick()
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
				// Only NOMAL and IMMEDIATE are handled here. Any other hide type,
				// IMMEDIATE_IF_OK_SELECTED included, hides nothing.
				switch ( m_PopupData.hideType )
				{
				case HideType.NOMAL:
					SSSceneTopManager.Instance.HidePopup( false );
					break;
				case HideType.IMMEDIATE:
					SSSceneTopManager.Instance.HidePopup( true );
					break;
				}

			 } else{
				// Null data uses the non-immediate hide.
				SSSceneTopManager.Instance.HidePopup( false );
			}
		}

		//ポップアップを閉じた瞬間にフラグを下にする
		isWorking				= false;
	}

	/// <summary>
	/// ポップアップを隠し終わった時に呼び出される
	/// </summary>
	private void OnFinishHidePanel()
	{
		// If no button was pressed, clicked holds whatever the last press set.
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
