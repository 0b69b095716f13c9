/*
 * Fills a popup explaining how to get a food. It shows each ingredient's icon and how-to-get text
 * in up to three slots and hides the slots it does not use.
 */
using UnityEngine;

public class ProcessorHowToGetController : PopupPersonController 
{
	[SerializeField]
	private SpriteResizer[] foodIcons;
	[SerializeField]
	private UISysFontLabel[] descripts;
	
	public override void Set (object data)
	{
		ResetView();
		m_Title.text = Localization.instance.Get("processor_howtoget_title");

		// data must be a boxed int; unboxing any other type throws InvalidCastException.
		int foodId = (int)data;
		DFood food = DFoodTable.GetFood(foodId);
		// An unknown food returns after only the title is set, leaving the slots as ResetView left
		// them.
		if(food == null)
		{
			return;
		}

		// The ingredient list must have no more entries than foodIcons and descripts. Each slot's
		// parent is activated only if it is inactive.
		for(int i = 0; i<food.list_process_food_id.Count; i++)
		{
			if(!foodIcons[i].transform.parent.gameObject.activeSelf)
			{
				foodIcons[i].transform.parent.gameObject.SetActive(true);
			}
			int id = food.list_process_food_id[i];
			foodIcons[i].SetSprite("f"+id);

			DFood childFood = DFoodTable.GetFood(id);
			descripts[i].Text = childFood.how_to_get_processor;
		}

		// Hides the leftover slots up to three: with one ingredient, slots 1 and 2 are hidden.
		for(int i = food.list_process_food_id.Count;i<3;i++)
		{
			if(foodIcons[i].transform.parent.gameObject.activeSelf)
			{
				foodIcons[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}


}
