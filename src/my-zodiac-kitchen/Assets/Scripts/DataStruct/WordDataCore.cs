/*
 * Plain holder that copies the type, id, name, item id and quantity out of a WordData through
 * LoadFromWordData.
 */
using UnityEngine;

public class WordDataCore {
	
	public int type;
	public int wordId;
	public string wordName;
    public int itemId;
    public int quantity;
	
	public WordDataCore()
	{
		
	}
	public void LoadFromWordData(WordData word)
	{
        type = word.type;
		wordId = word.wordId;
		wordName = word.wordName;
        itemId = word.itemId;
        quantity = word.quantity;
		
	}
}
