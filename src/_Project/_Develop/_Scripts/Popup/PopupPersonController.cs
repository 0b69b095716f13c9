/*
 * Shows a confirmation popup with a character picture, opened with an animation. Set fills the
 * buttons and text, loads the character texture from Resources (cached unless quality is Low) and
 * collapses the dialog. Once the panel has finished showing, a coroutine scales the dialog up from
 * zero. The buttons are switched on partway through, and Update fades the button panel in. A
 * button press records the choice and hides the popup by hide type. After the hide, the matching
 * PopupPersonData event fires and, on Low quality, unused assets are unloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 人物付きの確認ポップアップ
/// </summary>
public class PopupPersonController : SSController
{
	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnOK;

	[SerializeField]
	protected		UnityEngine.GameObject		m_BtnCancel;

	[SerializeField]
	protected		UILabel			m_Title;

	[SerializeField]
	protected		UISysFontLabel	m_Content;

	[SerializeField]
	protected		UITexture		personImage;

	[SerializeField]
	private			GameObject		dialogRoot;

	[SerializeField]
	private			GameObject		buttonsObj;

	[SerializeField]
	private			UIPanel					buttonPanel;

	/// <summary>
	/// Loaded character textures, keyed by image name. Filled only when quality is not Low.
	/// </summary>
	private Dictionary<string, Texture2D>		personMaterials;

	protected		PopupPersonData			m_PopupData;

	private			ButtonClicked			clicked;

	/// <summary>
	/// isSetAlpha turns the button fade in Update on and off, and duration is the time elapsed in
	/// it. ResetView and ShowDialog both set them back.
	/// </summary>
	private			bool					isSetAlpha			= false;
	private			float					duration			= 0f;

	private			float					buttonTime			= 0.25f;
	private			float					dialogTime			= 0.25f;

	private			UITweener.Method		dialogType			= UITweener.Method.EaseOutBack;
	
	private void Awake()
	{
		personMaterials	= new Dictionary<string, Texture2D>();
	}

	private void Start()
	{
		// Start hides everything so that nothing shows before ShowDialog runs.
		buttonsObj.SetActive(false);
		dialogRoot.SetActive(false);
		if (buttonPanel != null){
			buttonPanel.alpha	= 0f;
		}
	}

	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	public override void Set( System.Object data )
	{
		m_PopupData = (PopupPersonData) data;
		clicked		= ButtonClicked.NONE;

		switch ( m_PopupData.popupType ){
		case PopupPersonType.OK:
			ActiveButton( m_BtnOK, true );
			ActiveButton( m_BtnCancel, false );
			break;
		case PopupPersonType.OK_CANCEL:
			ActiveButton( m_BtnOK, true );
			ActiveButton( m_BtnCancel, true );
			break;
		}
		
		if ( m_Title != null ){
			m_Title.text		= m_PopupData.title;
		}
		
		if ( m_Content != null ){
			m_Content.Text		= m_PopupData.content;
		}

		
		if (personImage != null){
			string matName	= m_PopupData.personImageName;
			if (!string.IsNullOrEmpty(matName)){
				Texture2D mat = null;
				// A cached texture is reused. Otherwise the texture is loaded from
				// Resources/CharacterImgs/<name>.
				if (personMaterials.ContainsKey(matName)){
					mat = personMaterials[matName];
				}
				else{
					mat = Resources.Load("CharacterImgs/" + m_PopupData.personImageName, typeof(Texture2D)) as Texture2D;
					// On Low quality the texture is not held in the dictionary, so the
					// Resources.UnloadUnusedAssets call after hiding can free it.
					if (QualityManager.quality != Quality.Low){
						personMaterials.Add(matName, mat);
					}
				}
				
				personImage.mainTexture	= mat;
				// Resizes the widget to the native size of the new texture.
				personImage.MakePixelPerfect();
			}
		}

		// Collapses the dialog so that the next ShowDialog animates it from zero scale.
		ResetView();
	}

	protected void ResetView()
	{
		dialogRoot.SetActive(false);
		dialogRoot.transform.localScale		= VectorUtil.Zero;
		buttonsObj.SetActive(false);

		isSetAlpha							= false;
		duration							= 0f;
	}
	
	/// <summary>
	/// ボタンの活性/非活性を行う
	/// </summary>
	/// <param name="active"></param>
	private void ActiveButton( GameObject button, bool active )
	{
		if ( button != null ){
			// SetActive is called only when the state actually changes.
			if ( button.activeSelf != active ){
				button.SetActive( active );
			}
		}
	}

	/// <summary>
	/// OKボタン押下時の処理
	/// </summary>
	protected virtual void OnOkClick()
	{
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
				switch ( m_PopupData.hideType ){
				case HideType.NOMAL:
					SSSceneManager.Instance.HidePopup( false );
					break;
				case HideType.IMMEDIATE:
					SSSceneManager.Instance.HidePopup( true );
					break;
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
	private void OnFinishHidePanel()
	{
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

		if (QualityManager.quality == Quality.Low){
			// Runs after the callbacks, which frees textures that were left out of the cache on
			// Low quality.
			Resources.UnloadUnusedAssets();
		}
	}
	
	
	/// <summary>
	/// ポップアップを表示し終わった時に呼ばれる
	/// </summary>
	/// <param name="sceneName"></param>
	protected virtual void OnFinishShowPanel( string sceneName )
	{
		StartCoroutine(ShowDialog());
	}

	private IEnumerator ShowDialog()
	{
		dialogRoot.SetActive(true);
		// Scales the dialog from zero to one over dialogTime (0.25 s) with EaseOutBack.
		TweenScale2.Begin(dialogRoot, dialogTime, dialogType, VectorUtil.Zero, Vector3.one);
		// The buttons appear after dialogTime/3, about 0.083 s, while the dialog is still growing.
		yield return new WaitForSeconds(dialogTime/3);

		buttonsObj.SetActive(true);
		isSetAlpha	= true;
		// Restarts the fade from zero so Update builds alpha up from this point.
		duration	= 0f;
	}

	protected virtual void Update()
	{
		if (isSetAlpha){
			duration	+= Time.deltaTime;
			// With buttonTime 0.25, after 0.1 s the alpha is 0.4. Once the rate passes 1 it is
			// clamped to 1 and the fade stops.
			float rate	= duration/buttonTime;

			if (rate > 1){
				rate		= 1;
				isSetAlpha	= false;
			}

			if (buttonPanel != null){
				buttonPanel.alpha	= rate;
			}
		}
	}
}
