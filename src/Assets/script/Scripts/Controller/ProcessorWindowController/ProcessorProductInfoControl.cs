/*
 * Fills the recipe panel for one food: its name, its icon, up to three ingredient lines and the
 * craft button. SetContent shows each ingredient's required and held counts and hides unused
 * lines. It then enables the button and shows the craft time only when DataLogic.IsCanProcess
 * allows the food.
 */
using UnityEngine;

public class ProcessorProductInfoControl : MonoBehaviour {
	public UISysFontLabel productName;
	public UISprite productIcon;
	public UISysFontLabel timeCraft;
	public BoxCollider btnColliber;
	public UISprite btnImage;
	public UIImageButton btnUIImageButton;
	public ProcessorComponentControl[] productComponentControls;
	
	private bool unlock;

	public bool IsUnlock
	{
		get
		{
			return unlock;
		}
	}

	public void SetContent(DFood food) 
	{
		unlock = true;

		productName.Text = food.name;
		productIcon.spriteName = "f" + food.id.ToString();
		
		int i = 0;
		for (; i < food.list_process_food_id.Count; i++) {
			int fid = food.list_process_food_id[i];
			int require = food.list_process_food_quantity[i];
			int number = DataLogic.GetFoodQuantity(fid);
			
			unlock = unlock && (require <= number);
			
			productComponentControls[i].SetContent(fid, require, number);
		}
		
		// The panel has three ingredient lines, so a recipe with two ingredients hides the third.
		for (; i < 3; i++) {
			productComponentControls[i].Disable();
		}

		unlock = DataLogic.IsCanProcess(food.id);

		CheckUnlock(food.time_process);
	}
	
	private void CheckUnlock(float _timeCraft) {
		if (unlock) {
			btnColliber.enabled = true;
			btnUIImageButton.enabled = true;
			btnImage.spriteName = "btn_recipe_composition";
			
			// Shows time_process as is, without a unit.
			timeCraft.Text = _timeCraft.ToString();
		} else {
			btnColliber.enabled = false;
			btnUIImageButton.enabled = false;
			btnImage.spriteName = "btn_recipe_disable_composition";
			
			timeCraft.Text = string.Empty;
		}
	}
	
}
