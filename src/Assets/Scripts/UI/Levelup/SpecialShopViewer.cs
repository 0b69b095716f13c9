/*
 * Fills each price label from the shop entry with the matching item id and sets the description
 * from shop item 1. Calls after the first do nothing.
 */
using UnityEngine;

public class SpecialShopViewer : MonoBehaviour
{
	[SerializeField] private int[] itemIds;
	[SerializeField] private UILabel[] prices;
	[SerializeField] private UISysFontLabel description;
	private bool isSetted = false;

	public void Set ()
	{
		if (isSetted) {
			return;
		}

		for (int i = 0; i < prices.Length; i++) {
			DItemShop itemShop = DItemShopTable.GetItemShop(itemIds [i]);
			prices [i].text = itemShop.price_buy_cash.ToString();
		}

		description.Text = DItemShopTable.GetItemShop(1).description;

		isSetted = true;
	}
}
