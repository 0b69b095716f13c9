/*
 * Holds a keyword's id and text along with an item id and quantity, read from JSON into a lazily
 * created shared instance; each load overwrites all four fields.
 */
using UnityEngine;
public class KeywordData {
	public int keywordId;
	public string keywordName;
    public int itemId;
    public int quantity;

	private static KeywordData _instance;
	public static KeywordData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new KeywordData();
			}
			return _instance;
		}
	}
    public KeywordData()
	{
		
	}
	
	public void LoadFromJson(JSONObject json)
	{
        keywordId = (int)json.GetField("keyword_id").n;
        itemId = (int)json.GetField("item_id").n;
        quantity = (int)json.GetField("quantity").n;
        keywordName = json.GetField("keyword").str;
        
	}

}
