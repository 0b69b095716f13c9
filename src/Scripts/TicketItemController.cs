/*
 * One row of the ticket list: it holds a product id, shows a price, and passes buy clicks with
 * that id to the list controller.
 */
using UnityEngine;

public class TicketItemController : ListItemController {
	
	#region Serialized variables
	[SerializeField] protected string m_Id;
	[SerializeField] protected GameObject buyButton;
	[SerializeField] protected UISprite buyButtonImage;	
	[SerializeField] protected UISprite icon;
	[SerializeField] protected UILabel title;
	[SerializeField] protected UILabel content;	
	[SerializeField] protected UISysFontLabel point;
	[SerializeField] protected TicketListController listCtrl;
	#endregion
	
	#region Public Properties
	public string Id {
		get {return m_Id;}
		set {m_Id = value;}
	}
	#endregion
	
	#region MonoBehaviour methods
	void Awake()
	{
		Refresh();
	}	
	#endregion
	
	#region Public methods
	public void Set(string id)
	{
		m_Id = id;
	}
	
	public void OnBuyClick()
	{
		listCtrl.Buy( Id );
	}	

	public void Refresh()
	{
		// Set only reassigns the id, so this refresh changes nothing on screen.
		Set(m_Id);
	}
	
	public int GetTicketQuantity()
	{
		// The quantity is read from the title label, and int.Parse throws if that text is not a
		// plain integer.
		return int.Parse( title.text );
	}
	
	public void SetPrice( string price )
	{
		if ( Global.IsDebug )
		{
			Debug.Log( "SetPrice: " + price );
		}
		this.point.Text = price;
	}
	#endregion
}
