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
	public void LoadFromWordData(WordData kw)
	{
        type = kw.type;
		wordId = kw.wordId;
		wordName = kw.wordName;
        itemId = kw.itemId;
        quantity = kw.quantity;
		
	}
}
