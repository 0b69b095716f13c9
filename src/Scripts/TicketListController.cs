/*
 * Drives ticket purchases through Google billing events and maps product ids to list rows. Buy
 * stores the id and raises the scene shield, then queries inventory first when Global.productList
 * is not loaded, or purchases directly. A successful query caches the product list, purchases
 * currentId and consumes owned products. A successful purchase credits tickets from the row's
 * title and consumes the product. Handlers are attached only while enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class TicketListController : ListController {
	
	public TicketItemController[] itemList;
	
	#region Private variables
	/// <summary>
	/// The id of the purchase in progress; Purchase reads it after an inventory query returns.
	/// </summary>
	private string currentId;
	#endregion

	#region Public methods
	public void Set()
	{
		// Each product in Global.productList needs a row with the same Id, because GetItem returns
		// null otherwise.
		foreach( GoogleSkuInfo sku in Global.productList )
		{
			TicketItemController item = GetItem( sku.productId );			
			item.SetPrice( sku.price );
		}
	}
	#endregion
	
	#region Private methods
	private void OnEnable()
	{	
		// Subscribing here and removing the same handlers in OnDisable keeps one subscription per
		// enable.
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	private void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	private void productListRequestFailed( string error )
	{
		if( Global.IsDebug )
		{
			Debug.Log( "productListRequestFailed: " + error );
		}
		SSPopup.ShowPopup(Localization.instance.Get("purchase_failed"));
	}
	
	private void purchaseFailed( string error )
	{
		if ( Global.IsDebug )
		{
			Debug.Log( "purchase failed with error: " + error );
		}
		SSPopup.ShowPopup(Localization.instance.Get("purchase_failed"));
	}
	
	private void queryInventorySucceededEvent( List<GooglePurchase> purchase, List<GoogleSkuInfo> productList )
	{
		// With the list cached, later Buy calls skip the query.
		Global.productList = productList;
		Purchase();
		foreach( GooglePurchase pur in purchase )
		{
			// Consumes each product already owned so that it can be bought again.
			GoogleIAB.consumeProduct( pur.productId );
		}
	}
	
	private void queryInventoryFailedEvent( string error )
	{
		SSPopup.ShowPopup(Localization.instance.Get("purchase_failed"));
	}
	
	private void purchaseSucceededEvent( GooglePurchase purchase )
	{
		TicketItemController item = GetItem( purchase.productId );
		// Tickets are credited before the product is consumed.
		ShowPopupBought( item.GetTicketQuantity() );			
		GoogleIAB.consumeProduct(purchase.productId);
	}
	
	private void purchaseFailedEvent( string error )
	{
		string message = string.Empty;
		// An error containing "User canceled" shows the cancel text, and any other error shows the
		// failure text.
		if( error.Contains( "User canceled" ) )
		{
			message = Localization.instance.Get("purchase_cancel");			
		}
		else
		{
			message = Localization.instance.Get("purchase_failed");						
		}
		
		if ( Global.IsDebug )
		{
			Debug.Log( "purchaseFailedEvent: " + error );  	
		}
		EtceteraAndroid.showAlert(string.Empty, message, "OK");
		SSSceneManager.Instance.ShieldOff();
	}
	
	private void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		if ( Global.IsDebug )
		{
			Debug.Log( "consumePurchaseSucceededEvent: " + purchase.productId );
		}
	}
	
	private void consumePurchaseFailedEvent( string er )
	{
		if ( Global.IsDebug )
		{			
			Debug.Log( "consumePurchaseFailedEvent: " + er );  			
		}
	}
	
	private void purchaseCancelled( string error )
	{
		SSSceneManager.Instance.ShieldOff();
	}
	
	public void ShowPopupBought( int quantity )
	{
		// After adding the tickets, the quantity is formatted into the localized message, e.g. 5
		// becomes "5".
		DataLogic.AddTicket( quantity );
		
		string message = Localization.instance.Get("ticket_has_bought");
		message = string.Format(message, quantity.ToString());
		string button = Localization.instance.Get("ok");
		EtceteraAndroid.showAlert(string.Empty, message, button);
		SSSceneManager.Instance.ShieldOff();
	}
	
	public void Buy( string id )
	{				
		// The shield is lowered by ShieldOff in ShowPopupBought, in purchaseFailedEvent or in
		// Purchase's unsupported branch.
		currentId = id;		
		SSSceneManager.Instance.ShieldOn();
		// When no product list is cached, the query's success handler makes the purchase instead.
		if( Global.productList == null )
		{
			Request();
		}
		else
		{
			Purchase();
		}		
	}		
	
	private void Request()
	{
		// Without billing support, no query is sent and a popup is shown.
		if( Global.billingSupported )
		{			
		  	GoogleIAB.queryInventory( Global.productIdentifiers );	
		}
		else
		{
			SSPopup.ShowPopup(Localization.instance.Get("billing_not_supported"));
		}	
	}
	
	private void Purchase()
	{
		if ( Global.IsDebug )
		{
			Debug.Log("purchase product: " + currentId);
		}
		if ( Global.billingSupported )
		{			
		  	GoogleIAB.purchaseProduct( currentId );	
		}
		else
		{
			string message = Localization.instance.Get("billing_not_supported");
			EtceteraAndroid.showAlert(string.Empty, message, "OK");
			SSSceneManager.Instance.ShieldOff();
		}
	}	
			
	private TicketItemController GetItem( string id )
	{
		for( int i = 0; i < itemList.Length; i ++ )
		{
			// Linear search that returns the first row whose Id compares equal, or null.
			if( string.Compare(id, itemList[i].Id) == 0 )
			{
				return itemList[i];
			}
		}			
		return null;
	}
	#endregion
}
