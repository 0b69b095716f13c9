/*
 * Reads an item id and a quantity from JSON, truncating each number to an int.
 */
using UnityEngine;

public class BonusData : MonoBehaviour {

	public int  itemId;
	public int  quantity;

	public BonusData()
	{

	}
	public void LoadFromJson(JSONObject json)
	{
		itemId = (int)json.GetField("item_id").n;
		quantity = (int)json.GetField("quantity").n;
		
	}

}
