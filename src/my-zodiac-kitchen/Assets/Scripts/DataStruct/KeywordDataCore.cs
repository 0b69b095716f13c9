/*
 * Plain holder that copies the id, name, item id and quantity out of a KeywordData through
 * LoadFromKeywordData.
 */
using UnityEngine;

public class KeywordDataCore {

	public int keywordId;
	public string keywordName;
    public int itemId;
    public int quantity;

	public KeywordDataCore()
	{

	}
	public void LoadFromKeywordData(KeywordData kw)
	{

        keywordId = kw.keywordId;
        keywordName = kw.keywordName;
        itemId = kw.itemId;
        quantity = kw.quantity;
		
	}
}
