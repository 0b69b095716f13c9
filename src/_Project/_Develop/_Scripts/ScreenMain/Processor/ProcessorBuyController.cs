/*
 * Lists processor items and handles their buy buttons. A click stores the id and checks DataLogic
 * to decide between a purchase and a level-up confirmation. Each confirmation builds a
 * PersonConfirmData, with the title from a localized template, the price from the processor table
 * or the next level, and a coin icon, and shows it in the "PersonConfirmPanel" popup. Pressing OK
 * there calls ssController to carry out the purchase or level-up.
 */
using UnityEngine;

/// <summary>
/// 製造機をリストで表示するコントローラ
/// </summary>
public class ProcessorBuyController : ListController
{
	/// <summary>
	/// Buy and Levelup call this, so it must be assigned before a confirmation's OK fires.
	/// </summary>
	[HideInInspector]public		ProcessorBuySSController		ssController;

    public ProcessorBuyItemController[] items;

	/// <summary>
	/// Set on every buy click before the popup opens, and read through CurrentId. The OK handlers
	/// receive no id, so the chosen id is held only here.
	/// </summary>
	private int currentId;
	public int CurrentId
	{
		get{ return currentId; }
	}

	//==============================================================
	//
	// For Member methods
	//
	//==============================================================

	public void Set( System.Object data )
	{

	}

	/// <summary>
	/// 購入状態などを更新し表示を全てリフレッシュする
	/// </summary>
	public void Refresh()
	{
		foreach(ProcessorBuyItemController item in items)
		{
			// Each item refreshes its own purchase state and display.
			item.Refresh();
		}
	}

	public void OnBuyClick(int id){

		currentId = id;
		// A processor that has not been bought gets the purchase confirmation; one already owned
		// gets the level-up confirmation.
		bool isBought	= DataLogic.IsBoughtProcessor(id);
		if(!isBought)
		{
			this.ShowPopupSureBuy(id);
		}
		else
		{
			this.ShowPopupSureLevelup(id);
		}
	}

	public void OnCloseClick(int id)
	{
		if ( SSSceneManager.Instance != null ){
			SSSceneManager.Instance.HidePopup( false );
		}
	}

	private void ShowPopupSureBuy(int id)
	{
		DProcessor processor = DProcessorTable.GetProcessor(id);
		if( processor == null)
		{
			return;
		}

		string title			= Localization.instance.Get("buy_processor_confirm");
		// Replace swaps only the literal "{0}", so other braces in the localized text cannot cause
		// a FormatException the way string.Format could.
		title					= title.Replace("{0}", processor.name);

		string content			= Localization.instance.Get("will_use");

		string imageName		= "character_processor";
		
		int price	= processor.price_buy_gold;
		var prsData	= new PersonConfirmData( PopupPersonType.OK_CANCEL, imageName );
		prsData.price		= price;
		prsData.title		= title;
		prsData.content		= content;
		prsData.coinImageName	= "icon_money";
		// The handler receives an object argument, unlike PopupData's parameterless events.
		prsData.onOkClick	+= Buy;
		
		if ( SSSceneManager.Instance != null ){
			// This controller's gameObject is passed along with the data when the popup opens.
			SSSceneManager.Instance.ShowPopup( "PersonConfirmPanel", gameObject, prsData );
		}
	}

	private void Buy(object obj)
	{
		ssController.BuyProcessor();
	}
	
	private void ClosePopup()
	{
		if ( SSSceneManager.Instance != null ){
			SSSceneManager.Instance.HidePopup( false );
		}
	}
	
	private void ShowPopupSureLevelup(int id)
	{
		DProcessor processor = DProcessorTable.GetProcessor(id);
		if(processor == null)
		{
			return;
		}

		string title			= Localization.instance.Get("levelup_processor_confirm");
		title					= title.Replace("{0}", processor.name);

		string content			= Localization.instance.Get("will_use");
		
		string imageName		= "character_processor";
		
		DLevelProcessor next	= DataLogic.GetNextLevelProcessor(id);
		// The level-up price is the price_buy_gold of the next level's record, not the processor's
		// own purchase price.
		int price			= next.price_buy_gold;

		var prsData	= new PersonConfirmData( PopupPersonType.OK_CANCEL, imageName );
		prsData.price			= price;
		prsData.title			= title;
		prsData.content			= content;
		prsData.coinImageName	= "icon_money";
		prsData.onOkClick		+= Levelup;
		
		if ( SSSceneManager.Instance != null ){
			SSSceneManager.Instance.ShowPopup( "PersonConfirmPanel", gameObject, prsData );
		}
	}

	private void Levelup(object obj)
	{
		// Like Buy, it acts on ssController and ignores the argument.
		ssController.LevelupProcessor();
	}

}
