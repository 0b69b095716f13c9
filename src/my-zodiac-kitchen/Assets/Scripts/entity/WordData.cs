/*
 * Holds a word's type, id, text, item id and quantity, read from JSON into a lazily created shared
 * instance.
 */
using UnityEngine;

public class WordData {
	
	public int type;
	public int wordId;
	public string wordName;
	public int itemId;
	public int quantity;
	
	private static WordData _instance;
	public static WordData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new WordData();
			}
			return _instance;
		}
	}
	public WordData()
	{
		
	}
	
	public void LoadFromJson(JSONObject json)
	{
		type = (int)json.GetField("type").n;
		// word_id may be absent, and then wordId keeps its value from the previous load instead of
		// being reset.
		JSONObject idObi = json.GetField("word_id");
		if (idObi != null){
			wordId = (int)idObi.n;
		}
		wordName = json.GetField("word").str;
		itemId = (int)json.GetField("item_id").n;
		quantity = (int)json.GetField("quantity").n;
		
	}
	
}
