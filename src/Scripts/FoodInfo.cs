/// <summary>
/// One food in the player's store (saved in PlayerPrefs "foodInfos").
/// </summary>
public class FoodInfo
{
	public int foodId;
	public int quantity;
	public bool isNewInNote;
	public bool isNewInWare;
	public bool isNewInProc;

	public FoodInfo()
	{
	}

	public FoodInfo(int foodId)
	{
		this.foodId = foodId;
	}
}
