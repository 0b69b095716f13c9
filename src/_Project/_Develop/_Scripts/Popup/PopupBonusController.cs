/*
 * Shows a bonus popup whose data carries a title sprite name and either ready-made content text
 * (bonusId -1) or a bonus id with a quantity. Set plays a sound effect, sets the title sprite,
 * then picks the image and text by id: -1 uses the given content, the ticket code formats a
 * localized ticket message, and any other id is looked up as a food. Set then advances the
 * tutorial. The close click finishes the tutorial step and hides the popup. Finishing the show
 * animation saves data, and the controller is kept after hiding.
 */
using UnityEngine;

public class PopupBonusData : PopupData
{
	public int bonusId;
	public int bonusQuantity;
	public string titleImageName;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PopupBonusData( string titleImage, string content ) : base( PopupType.OK , string.Empty , content )
	{
		titleImageName	= titleImage;
		// -1 marks a content-only popup, and Set shows the ticket icon with this content text.
		bonusId			= -1;			//-1はエラー

	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PopupBonusData( string titleImage, int bonusId, int bonusQuantity ) : base( PopupType.OK , string.Empty , string.Empty )
	{
		this.bonusId	= bonusId;
		this.bonusQuantity	= bonusQuantity;
		titleImageName		= titleImage;
	}

}

public class PopupBonusController : PopupController
{

	//ボーナス画像
	[SerializeField]
	private SpriteResizer	bonusImage;

	[SerializeField]
	private UISprite		titleImage;

	public override void Set(System.Object data)
	{
		base.Set(data);
		SoundManager.Instance.SE("se17");
		
		// An explicit cast throws on data of another type, so the null check only covers null
		// data.
		PopupBonusData bonusData	= (PopupBonusData)data;
		if (bonusData != null){
			titleImage.spriteName	= bonusData.titleImageName;
			titleImage.MakePixelPerfect();

			if (bonusData.bonusId == -1)
			{
				//bonus=-1の場合は、インセンのボーナスとして
				bonusImage.SetSprite("icon_ticket_large");
				m_Content.text	= bonusData.popupContent;
				
			}
			else if(bonusData.bonusId == Global.TICKET_CODE)//インセントチケット
			{
				bonusImage.SetSprite("icon_ticket_large");
				string p		= Localization.instance.Get("bonus_ticket");
				string name		= Localization.instance.Get("ticket");
				// The localized "bonus_ticket" pattern gets the ticket name as {0} and the
				// quantity as {1}.
				p				= string.Format(p,name, bonusData.bonusQuantity);
				m_Content.text	= p;

			}
			else 
			{
				// If the id has no food, this method leaves the image and text as they were.
				DFood food	= DFoodTable.GetFood( bonusData.bonusId );
				if ( food != null )
				{
					LoginBonusFood( food, bonusData.bonusQuantity );
				}
			}
		}

		// Runs even when data is null, so every Set moves the tutorial on by one state.
		TutorialManager.Instance.NextState();
	}

	/// <summary>
	/// ログインボーナスによる飲食物
	/// </summary>
	private void LoginBonusFood( DFood food, int quantity  )
	{
		// The sprite name is "f" plus the food id, so id 12 gives "f12".
		if ( food != null ){
			//食べ物の画像表示
			bonusImage.SetSprite( ("f"+food.id) );
			
			string p	= Localization.instance.Get("bonus_food");
			p			= string.Format( p, food.name, quantity );
			m_Content.text	= p;
		}
	}


	/// <summary>
	/// ボーナスボタンが押された
	/// </summary>
	private void OnCloseClick()
	{
		// The tutorial step is finished first, and the popup is hidden only when a scene manager
		// instance exists.
		TutorialManager.Instance.SetFinishCurrentAndNextState();
		if (SSSceneManager.Instance) {
			SSSceneManager.Instance.HidePopup( false );
		}
	}


	//==============================================================
	//
	// Message from UIPanel or SSController
	//
	//==============================================================

	/// <summary>
	/// ポップアップが表示完了したタイミング　
	/// </summary>
	private void OnFinishShowPanel()
	{
		DataLogic.Save();
	}

	/// <summary>
	/// 非表示になった後に破棄しない
	/// </summary>
	public override bool IsDestroyAfterHide()
	{
		// Returning false keeps this controller alive so it can be reused by a later Set.
		return false;
	}
}
