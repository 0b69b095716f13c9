/*
 * The ticket shop screen: Set fills row prices only when the product list is already loaded and
 * logs a screen view, and closing hides the popup.
 */
using UnityEngine;

public class TicketShopSSController : SSController
{
	#region Serialized variables
	[SerializeField] TicketListController listCtrl;
	#endregion
	
	#region Public methods
	public override void Set (object data)
	{		
		if( Global.productList != null )
		{
			listCtrl.Set();
		}
		GoogleAnalytics.SendViewScreen("Ticket Shop");
	}
	#endregion
	
	#region Private methods
	private void OnCloseClick()
	{
		if( SSSceneManager.Instance != null )
		{
			SSSceneManager.Instance.HidePopup(false);
		}
	}
	#endregion
}
