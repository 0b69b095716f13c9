/*
 * Shows the level-up popup for a worker. Set lets the share base class fill the buttons and labels
 * and turns the confetti off. It takes the worker's animated model from the game cache and places
 * it under animationRoot, lights stars for the level and writes localized messages. One frame
 * later it plays the clip for that level. Confetti starts when the panel has finished showing.
 * After hiding, the model goes back to the cache before the base class fires the callbacks. The
 * share texts use the worker's name from DWorkerTable.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ワーカーレベルアップ時のポップ仕様に変換
/// </summary>
public class PopupWorkerLevelupController : PopupShareController
{
	[SerializeField]
	UISprite[]			stars;

	[SerializeField]
	UILabel				msg1;
	
	[SerializeField]
	UILabel 			msg2;

	//アニメーション
	private Animation	bone;
	[SerializeField]
	private Transform 	animationRoot;
	[SerializeField]
	private GameObject 	confettiEffect;	//紙吹雪エフェクト

	// 星画像
	private string starOn	= "icon_star_on";
	private string starOff	= "icon_star_off";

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

		//紙吹雪を止める
		confettiEffect.SetActive(false);

		LevelupPopupData _data	= (LevelupPopupData) data;
		// The model is created before the coroutine starts so that bone exists when the clip is
		// played a frame later.
		CreateWorker( _data.id );

		//星描画
		SetLevelStar( _data.level );

		msg1.text		= Localization.instance.Get("popup_worker_levelup_msg1");
		msg2.text		= Localization.instance.Get("popup_worker"+ _data.id +"_levelup_msg2");

		StartCoroutine(DelayPlayAnimation());
	}

	/// <summary>
	/// レベル分播け星を描画する
	/// </summary>
	/// <param name='level'>
	/// Level.
	/// </param>
	public void SetLevelStar( int level )
	{
		for ( var i = 0; i < stars.Length; i++ ){
			// Star i is on when i < level; for example, level 2 lights the first two stars.
			string newSymbol	= (i < level) ? starOn : starOff;

			stars[i].spriteName	= newSymbol;
		}
	}
	
	/// <summary>
	/// ワーカーを生成する
	/// </summary>
	public void CreateWorker( int workerId )
	{
		//キャッシュからワーカーの取得
		bone		= Global.gameCacheCtrl.GetBigWorker( workerId );
		// Parented under animationRoot, then scaled to 0.7 in x and y and placed at local z -5.
		bone.transform.parent	= animationRoot;
		bone.transform.localScale		= new Vector3 ( 0.7f, 0.7f, 1f );
		bone.transform.localPosition	= new Vector3 ( 0, 0, -5 );
	}
	
	private IEnumerator DelayPlayAnimation()
	{
		// Waits one frame, then plays a clip named from the level; for example level 3 plays
		// "Work_3".
		yield return null;
		//再生する画像のID
		LevelupPopupData	_data	= (LevelupPopupData) m_PopupData;
		if(bone != null)
		{
			bone.Play("Work_"+ _data.level);
		}
	}

	private void OnFinishShowPanel(){
		// Confetti starts once showing finishes and is switched off again by the next Set.
		confettiEffect.SetActive(true);
	}
	
    /// <summary>
    /// OnFinishHidePanel
    /// </summary>
    protected override void OnFinishHidePanel()
	{
		//ワーカーのアニメーションを削除
		if(bone != null)
		{
			// The model is handed back through the cache controller before the base class fires
			// the OK or Cancel event.
			Global.gameCacheCtrl.Destroy(bone.gameObject);
		}

		base.OnFinishHidePanel();
	}

	/// <summary>
	/// Gets the text to share.
	/// </summary>
	/// <returns>The text to share.</returns>
	protected override string GetTextFb()
	{
		LevelupPopupData _data	= (LevelupPopupData)m_PopupData;
		
		// The name comes from the worker table entry for the same id that Set used.
		string name				= DWorkerTable.GetWorker( _data.id ).name;
		string p				= Localization.instance.Get("fb_text_worker_levelup");
		p						= string.Format( p, name	, Global.FACEBOOK_LINK );

		return p;
		
	}
	
	/// <summary>
	/// Gets the text to share.
	/// </summary>
	/// <returns>The text to share.</returns>
	protected override string GetTextTw()
	{
		LevelupPopupData _data	= (LevelupPopupData)m_PopupData;
		
		string name				= DWorkerTable.GetWorker( _data.id ).name;
		string p				= Localization.instance.Get("tw_text_worker_levelup");
		p						= string.Format( p, name, Global.FACEBOOK_LINK );

		return p;
	}
}
