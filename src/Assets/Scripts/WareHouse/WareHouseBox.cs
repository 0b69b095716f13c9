/*
 * Shows one warehouse box: its food sprite, its count, a background chosen by the food's rank and
 * a "new" badge. It sends checkbox changes to the warehouse controller, keyed by ogiIndex.
 * WareHouseBoxInfo is the plain record that the controller's box list holds.
 */
using UnityEngine;

public class WareHouseBox : MonoBehaviour
{
	public int foodId;
	public int numberOfProduct;
	public int ogiIndex;
	
	public SpriteResizer	foodImageResizer;
	public UILabel numberLabel;
	public GameObject iconNew;
	public UISprite bgImg;
	public UISprite foodImg;
	
	CheckBox checkbox;
	
	void Awake()
	{
		checkbox = gameObject.GetComponent<CheckBox>();
	}
	
	public bool IsActive
	{
		get
		{
			return gameObject.activeInHierarchy;
		}
	}

	public bool IsSelected
	{
		get
		{
			return checkbox.IsSelected;
		}
	}
	
	public void SetUp(int foodId, int numberOfProduct, int ogiIndex)
	{
		this.foodId = foodId;
		this.numberOfProduct = numberOfProduct;
		this.ogiIndex = ogiIndex;
		
		foodImageResizer.SetSprite("f" + foodId);
		Vector2 size;
		// Milk gets a larger 95x66 target size, and every other food is resized to 80x60.
		if(foodId == DFood.FOOD_ID_MILK)
			size = new Vector2(95, 66);
		else
			size = new Vector2(80, 60);
		foodImageResizer.Resize(size);
		
		numberLabel.text = numberOfProduct.ToString();
		DFood food = DFoodTable.GetFood(foodId);
		bgImg.spriteName = "box_" + food.rank;
		
		iconNew.SetActive(DataLogic.IsNewInWareHouse(foodId));
	}
	
	public void ChangeViewOnly(bool isSelected)
	{
		if(IsActive)
			checkbox.SetViewOnly(isSelected);
	}
	
	void OnSelectedChange(bool isSelected)
	{
		// ogiIndex is this box's position in the controller's box list, so ReportSelect updates
		// that exact entry.
		WareHouseController.Instance.ReportSelect(ogiIndex, isSelected);
	}
	
	public void SetEnableCheckbox(bool isEnable)
	{
		checkbox.SetEnable(isEnable);
	}
}

public class WareHouseBoxInfo
{
	public int foodId;
	public int quantity;
	public bool isSelected;
	
	public WareHouseBoxInfo(int _foodId, int _quantity)
	{
		foodId = _foodId;
		quantity = _quantity;
		isSelected = false;
	}
}
