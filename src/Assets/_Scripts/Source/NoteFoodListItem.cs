using UnityEngine;

public class NoteFoodListItem : MonoBehaviour
{
	[SerializeField]
	private SpriteResizer foodImageResize;
	[SerializeField]
	private UISprite foodImage;
	[SerializeField]
	private UISysFontLabel foodName;
	[SerializeField]
	private UISysFontLabel description;
	[SerializeField]
	private UISysFontLabel numberText;

	/// <summary>
	/// Set the specified food and number.
	/// If number = -1 this mean it is not exist in warehouse
	/// </summary>
	/// <param name="foodId">Food id.</param>
	/// <param name="number">Number of items has</param>
	public void Set(int foodId, int number) {
		if (Application.isPlaying && Application.platform == RuntimePlatform.WindowsEditor) {
		} else {
			foodName.enabled = true;
			description.enabled = true;
			numberText.enabled = true;
		}

		gameObject.name = "FoodItem_" + foodId;
		DFood food = DFoodTable.GetFood (foodId);
		foodImageResize.SetSprite ("f" + foodId);
		foodName.Text = food.name;
		description.Text = food.description;
		if (number < 0) {
			numberText.Text = string.Empty;
			foodImage.color = new Color(0f, 0f, 0f);
		} else {
			numberText.Text = "x" + number;
			foodImage.color = new Color(1f, 1f, 1f);
		}
	}
}
