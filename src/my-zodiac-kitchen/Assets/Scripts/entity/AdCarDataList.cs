/*
 * Keeps a lazily created shared dictionary of ad entries keyed by id. LoadFromJson rebuilds it
 * from the "ad" array and caches it as JSON in PlayerPrefs. When the dictionary is empty, GetList
 * reloads it from that cache, or from DAdCarTable if nothing is cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AdCarDataList {
	private const string AD_CAR_LIST = "ad_car_list";
	private static AdCarDataList _instance;
	private Dictionary<string, DAdCar> adCarList = new Dictionary<string, DAdCar>();

	public AdCarDataList()
	{
		
	}

	public static AdCarDataList Instance
	{

		get {
			if(_instance == null)
			{
				_instance = new AdCarDataList();
			}
			return _instance;
		}
	}
	
	public void LoadFromJson(JSONObject json)
	{
		JSONObject adJson = json.GetField("ad");
		ArrayList adArray = adJson.list;
		adCarList = new Dictionary<string, DAdCar>();
		foreach(JSONObject jsonOb in adArray)
		{
			DAdCar adData = new DAdCar();
			adData.id = (int)jsonOb.GetField("id").n;
			adData.text = jsonOb.GetField("text").str;
			adData.priority = (int)jsonOb.GetField("priority").n;
			// The key is the id as text, so 7 becomes "7"; Dictionary.Add throws if the same id
			// appears twice.
			adCarList.Add(adData.id + "", adData);
		}
		string json2String = LitJson.JsonMapper.ToJson(adCarList);
		PlayerPrefs.SetString(AD_CAR_LIST, json2String);
		PlayerPrefs.Save();
	}

	public Dictionary<string, DAdCar> GetList() {
		if(adCarList == null || adCarList.Count == 0)
		{
			string adCarJson =  PlayerPrefs.GetString(AD_CAR_LIST, string.Empty);
			if(string.IsNullOrEmpty(adCarJson))
		    {
			   adCarList = DAdCarTable.GetList();
			}
			else
			{
				adCarList = LitJson.JsonMapper.ToObject<Dictionary<string, DAdCar>>(adCarJson);
			}
		}
		return adCarList;
	
	}

}
