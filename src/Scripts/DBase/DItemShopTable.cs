/*
 * Loads shop items from the "itemshop" resource into data on first use and returns an item by id,
 * or null if absent.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class DItemShop
{
	public int id;
	public int rate;
	public int duration;
	public int price_buy_gold;
	public int price_buy_cash;
	public string name;
	public string description;
}

public class DItemShopTable : DBaseTable
{
	public static Dictionary<string,DItemShop> data;
	
	static DItemShopTable() 
	{
		DBaseTable.DATA_FULL_PATH = "itemshop";
		TextAsset dataText = Resources.Load(DBaseTable.DATA_FULL_PATH) as TextAsset;
		data = JsonMapper.ToObject<Dictionary<string,DItemShop>>(dataText.text);
	}
	public static DItemShop GetItemShop(int id)
	{
		// Builds the string key once and reuses it for both the check and the read, matching the
		// JSON object's keys.
		string key = id.ToString();
		if(data.ContainsKey(key))
		{
			return data[key];
		}
		return null;
	}
}
