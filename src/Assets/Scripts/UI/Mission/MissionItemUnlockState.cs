/*
 * Unlock state for a mission item: it shows the item at full brightness with its reward food and
 * flags whether the user holds enough food to exchange. Starting the state runs Refresh. Ending it
 * hides the shared unlock header, the enough-food check icon and the new icon.
 */
using UnityEngine;

public class MissionItemUnlockState : MissionItemState
{
	#region implemented abstract members of MissionItemState
	public override void StartState ()
	{
        Refresh();
	}

	public override void EndState ()
	{
		MissionController.Instance.unlockHeader.SetActive(false);
		mHost.checkEnoughIcon.SetActive(false);
		mHost.checkEnoughIcon.SetActive(false);
		mHost.newIcon.SetActive(false);
	}
	
	public override string GetNameState ()
	{
		return "MissionItemUnlockState";
	}

    /// <summary>
    /// Returns true only when exchange data exists and every required quantity is covered; for
    /// example, needing 3 and holding 2 returns false.
    /// </summary>
    bool IsEnoughFood()
    {
        if (mHost.exchangeData != null)
		{
			System.Collections.Generic.List<int> requireFoodList = mHost.exchangeData.require_food_list;
			System.Collections.Generic.List<int> requireFoodQuantityList = mHost.exchangeData.require_food_list_quantity;

			for (int i = 0; i < requireFoodList.Count; i++)
			{
				int userQuantity = DataLogic.GetFoodQuantity(requireFoodList[i]);
				if (userQuantity < requireFoodQuantityList[i])
				{
					return false;
				}	
			}
			return true;
		}
		return false;
    }

	public override void Refresh ()
	{
		mHost.icon.color = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		mHost.checkEnoughIcon.SetActive (true);
		mHost.selectFrame.SetActive (false);
        bool isEnoughFood = IsEnoughFood();
        // This result decides the final visibility of the check icon shown just above.
        mHost.checkEnoughIcon.SetActive(isEnoughFood);

        if (mHost.exchangeData != null)
		{
			int foodId = mHost.exchangeData.get_food_id;
			mHost.SetIconAndName(foodId);
			bool showNew = !DataLogic.IsGettedFood(foodId);
			mHost.newIcon.SetActive(showNew);
		}
	}
	#endregion

}
