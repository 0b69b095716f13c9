/*
 * Shows the level-up popup for a field. After the share base class fills the buttons and labels,
 * it writes two localized messages keyed by the field id. It swaps every material and food sprite
 * to the images for that id and lights one star per level. The share texts look up the field name
 * in DFieldTable and format it into localized templates.
 */
using UnityEngine;

public class PopupFieldLevelupController : PopupPersonJumpController
{
	//星
	[SerializeField]
	UISprite[] stars;

	[SerializeField]
	UILabel msg1;
	
	[SerializeField]
	UILabel msg2;

	[SerializeField] private SpriteResizer[] materials;
	[SerializeField] private SpriteResizer[] foods;

	// 星画像
	private string starOn	= "icon_star_on";
	private string starOff	= "icon_star_off";

	/// <summary>
	/// Indexed by field id minus one, so id 1 maps to cow/milk, id 2 to pig/pork and id 3 to
	/// chicken/egg (paired with foodNames).
	/// </summary>
	private readonly string[] materialNames	= new string[] {"cow", "pig", "chicken" }; 
	private readonly string[] foodNames		= new string[] {"milk", "pork", "egg" }; 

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
		
		LevelupPopupData _data	= (LevelupPopupData) data;
		
		msg1.text		= Localization.instance.Get("popup_field_levelup_msg1");
		// The key is built from the id; for example id 2 gives "popup_field2_levelup_msg2".
		msg2.text		= Localization.instance.Get("popup_field"+ _data.id +"_levelup_msg2");
		
		int index = _data.id - 1;
		// Ids outside 1 to 3 give an index outside 0 to 2, so the sprites keep whatever they
		// showed before.
		if (index >= 0 && index <= 2) 
		{
			for (int i = 0; i < materials.Length; i++) 
			{
				materials[i].SetSprite(materialNames[index]);
			}
			
			for (int i = 0; i < foods.Length; i++) 
			{
				foods[i].SetSprite(foodNames[index]);
			}

		}

		SetLevelStar( _data.level );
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
			// Star i is on when i < level. With five stars and level 3, indices 0 to 2 are on and
			// 3 to 4 off. A level of zero or less lights none, and a level at or above the star
			// count lights all.
			string newSymbol	= (i < level) ? starOn : starOff;
			
			stars[i].spriteName	= newSymbol;
		}
	}


	/// <summary>
	/// Gets the text to share.
	/// </summary>
	/// <returns>The text to share.</returns>
	protected override string GetTextFb()
	{
		// The cast needs the data given to Set to have been a LevelupPopupData.
		LevelupPopupData _data	= (LevelupPopupData)m_PopupData;
		
		string name				= DFieldTable.GetField( _data.id ).name;
		string p				= Localization.instance.Get("fb_text_field_levelup");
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
		
		string name				= DFieldTable.GetField( _data.id ).name;
		string p				= Localization.instance.Get("tw_text_field_levelup");
		p						= string.Format( p, name, Global.FACEBOOK_LINK );

		return p;
	}

}
