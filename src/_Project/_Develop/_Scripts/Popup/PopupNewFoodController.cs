/*
 * Shows the popup for a newly unlocked food. NewFoodPopupData adds a food id and a remaining count
 * to the general popup data. Set plays a sound, looks the food up in DFoodTable and shows its
 * image and name. It shows a first-bonus row only for a positive bonus, moving the description to
 * fit, and writes the remaining count when there is one. Showing and confirming each advance
 * TutorialManager's state.
 */
using UnityEngine;
using System;

public class NewFoodPopupData : PopupData
{
	/// <summary>
	/// foodId is the key for DFoodTable.GetFood. remain feeds the "food_remain_to_full" text and
	/// both share texts.
	/// </summary>
	public int		foodId;
	public int		remain;

	public NewFoodPopupData( PopupType type, string title, string content ) : base( type, title, content )
	{
	}
}

/// <summary>
/// レベルアップした時に表示
/// </summary>
public class PopupNewFoodController : PopupPersonJumpController
{
	//食べ物画像
	[SerializeField]
	private SpriteResizer foodImage;

	//食べ物名をセット
	[SerializeField]

	private	UILabel		foodName;

	//読み込んだボーナスのセット
	[SerializeField]

	private	UILabel		coinBonus;
	
	
	[SerializeField]
	private UILabel description;

	[SerializeField]
	private GameObject bonusObj;

	//==============================================================
	//
	// For Member methods
	//
	//==============================================================
	protected override string GetTextFb()
	{
		NewFoodPopupData _data	= (NewFoodPopupData) m_PopupData;

		string p		= Localization.instance.Get("fb_text_newfood");
		// This reads foodName.text, so the share text uses whatever name Set last put on the
		// label.
		p					= string.Format( p, foodName.text, _data.remain, Global.FACEBOOK_LINK );

		return p;
	}

	protected override string GetTextTw()
	{
		NewFoodPopupData _data	= (NewFoodPopupData) m_PopupData;

		string p		= Localization.instance.Get("tw_text_newfood");
		p				= string.Format( p, foodName.text, _data.remain, Global.TWITTER_LINK);

		return p;
	}


	/// <summary>
	/// ポップアップの表示内容をセットする
	/// </summary>
	public override void Set (System.Object data)
	{
		base.Set (data);
		SoundManager.Instance.SE("se17");
				
		NewFoodPopupData newFoodData	= (NewFoodPopupData)data;
		if (newFoodData != null){
			//食べ物のID
			DFood food	= DFoodTable.GetFood( newFoodData.foodId );
			if ( food != null ){
				//食べ物の画像表示
				foodImage.SetSprite( ("f"+food.id) );
				foodName.text	= food.name;

				//食べ物のボーナスの表示（エクセルのfirst_bonusが0だったら非表示）
				if ( food.first_bonus > 0 ){
					this.bonusObj.SetActive(true);
					this.coinBonus.text				= food.first_bonus.ToString();
					// With the bonus row visible, the description moves down to y = -130 to clear
					// it. With the row hidden it sits at -88. Only y changes.
					description.gameObject.transform.localPosition	= new Vector3 (description.gameObject.transform.localPosition.x, -130,description.gameObject.transform.localPosition.z);
				}
				else{
					this.bonusObj.SetActive(false);
					description.gameObject.transform.localPosition	= new Vector3 (description.gameObject.transform.localPosition.x, -88,description.gameObject.transform.localPosition.z);
				}
				
				// A remain of zero or less clears the description instead of showing the count.
				if (newFoodData.remain > 0) {
					string p				= Localization.instance.Get("food_remain_to_full");
					p					= string.Format( p, newFoodData.remain );
					this.description.text	= p;
				}
				else {
					this.description.text	= string.Empty;
				}
			}
		}

		// The tutorial advances on every Set, even when the food lookup failed.
		TutorialManager.Instance.NextState();
	}

	protected override void OnOkClick(){
		// The current tutorial step is finished before the base handling closes the popup.
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		base.OnOkClick ();
	}

}
