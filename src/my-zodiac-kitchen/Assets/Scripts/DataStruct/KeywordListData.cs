/*
 * Keeps one lazily created shared keyword list, which LoadFromJson rebuilds from a JSON array.
 * Each load replaces any earlier entries and then sorts the list by ascending id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class KeywordListData {

	public List<Keyword> keywordList=new List<Keyword>();
	private static KeywordListData _instance;
	public static KeywordListData Instance
	{
		
		get {
			if(_instance == null)
			{
				_instance = new KeywordListData();
			}
			return _instance;
		}
	}
    public KeywordListData()
	{
		
	}
	
	public void LoadFromJson(JSONObject json)
	{
		ArrayList wordArray = json.list;
		keywordList = new List<Keyword>();
		foreach(JSONObject wordOb in wordArray)
		{
			Keyword word = new Keyword();
			word.id = (int)wordOb.GetField("id").n;
			word.isUsed = wordOb.GetField("is_used").b;
			word.keyword = wordOb.GetField("keyword").str;			
			keywordList.Add(word);
		}
		// The comparison returns 1, -1 or 0, so ids 5, 2, 9 become 2, 5, 9; entries with equal ids
		// have no guaranteed order, because List.Sort is unstable.
		keywordList.Sort(
	        delegate(Keyword p1,Keyword p2)
	        {
	            if (p1.id > p2.id)
	              return 1;
	            else if (p1.id < p2.id)
	              return -1;
	            return 0;
	        });
	}

}
public class Keyword
{
	public int id;
	public string keyword;
	public bool isUsed;
}
