/*
 * Shows one ingredient row: the food icon, the required count, and a background that turns red
 * when fewer are held than required. For example, 5 required with 3 held gives the red background.
 */
using UnityEngine;

public class ProcessorFoodReq : MonoBehaviour
{
	[SerializeField]
	private SpriteResizer foodImg;

	[SerializeField]
	private UISprite numFoodBg;

	[SerializeField]
	private UILabel numReq;

	public void Set(int foodId, int foodReq, int foodHave)
	{
		// Set reactivates a row that Unuse hid earlier.
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		foodImg.SetSprite("f"+foodId);
		string numReqStr = foodReq.ToString();
		numReq.text = numReqStr;
		numFoodBg.spriteName = foodHave >= foodReq ? "bg_number" : "bg_number_red";

		// Counts of three or more digits, such as "100", widen the background x scale to 40;
		// shorter counts use 24.
		if(numReqStr.Length > 2)
		{
			TransUtil.SetTransformLocalScaleX(numFoodBg.transform, 40f);
		}
		else
		{
			TransUtil.SetTransformLocalScaleX(numFoodBg.transform, 24f);
		}
	}

	public void Unuse()
	{
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
}
