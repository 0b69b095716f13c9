/*
 * Shows one recipe button in the processor window. Set shows the icon, name, sell price and scaled
 * processing time, up to three ingredient rows, and a grey icon when the food can't be processed.
 * A click reports the slot to the window controller. Select and Toggle swap the ingredient area
 * for the Do or How-to-get button, depending on whether the food can be processed.
 */
using UnityEngine;

public class ProcessorFoodButton : MonoBehaviour
{	
	[SerializeField]
	private ProcessorWindowController processWindowController;

	[SerializeField]
	private SpriteResizer foodIcon;

	[SerializeField]
	private UILabelAutoSize foodName;

	[SerializeField]
	private UILabel foodPrice;

	[SerializeField]
	private UILabel timeProcess;

	[SerializeField]
	private GameObject newIcon;

	[SerializeField]
	private ProcessorFoodReq[] foodsReq;

	[SerializeField]
	private GameObject reqRoot;

	[SerializeField]
	private GameObject doButton;

	[SerializeField]
	private GameObject howToGetButton;

	private int slot;
	private DFood food;
	private bool isShowingButton;

	/// <summary>
	/// Foods 34 and 50 get the taller box; every other food gets the normal one.
	/// </summary>
	private Vector2 _sizeHack = new Vector2(100, 75);
	private Vector2 _siseNormal = new Vector2(100, 65);

    /// <summary>
    /// maxLength is the limit AutoTrim applies.
    /// </summary>
    int maxLength = 8;
	public void Set(DFood food, int slot)
	{
		this.food = food;
		this.slot = slot;

		foodIcon.SetSprite("f"+food.id);
		foodName.text = food.name;
		foodPrice.text = food.price_sell_gold.ToString();

		int processorId = processWindowController.GetCurrentProcessorId();
		DLevelProcessor processorData = DataLogic.GetLevelProcessorNow(processorId);
		// With no level data for the processor the time is not scaled.
		float percent = 1;
		if(processorData != null)
		{
			percent = processorData.process_time_percent/100f;
		}

		float halfTimePercent = 1f;
		if(EventData.Instance.IsInEvent() && EventData.Instance.getEventType() == EventData.EVENT_HALF_TIME)
		{
			halfTimePercent = 0.5f;
		}
		// For example, time_process 120 at 80 percent during a half-time event gives 120 × 0.8 ×
		// 0.5 = 48.
		float sec = food.time_process*percent * halfTimePercent;
		
		// The cast drops any fraction, and Time2Text reads the value as minutes.
		timeProcess.text = Time2Text((int)sec);
		
		bool isNew = DataLogic.IsNewInProcessor(food.id);

		newIcon.SetActive(isNew);
		
		int idx = 0;
		// idx carries over into the next loop. Both lists must be the same length and hold at most
		// three entries, because foodsReq is filled by position.
		for(;idx<food.list_process_food_id.Count; idx++)
		{
			int id = food.list_process_food_id[idx];
			int req = food.list_process_food_quantity[idx];
			int have = DataLogic.GetFoodQuantity(id);

			foodsReq[idx].Set(id, req, have);
		}

		for(;idx<3;idx++)
		{
			foodsReq[idx].Unuse();
		}

		if(DataLogic.IsCanProcess(food.id))
		{
			foodIcon.SetColor(Color.white);
		}
		else
		{
			foodIcon.SetColor(new Color(0.627451f, 0.627451f, 0.627451f));
		}

		if (food.id == 34 || food.id == 50) {
			foodIcon.Resize(_sizeHack);
		} else {
			foodIcon.Resize(_siseNormal);
		}
	}

	/// <summary>
	/// 125 gives h = 2 and minute = 5, so the text is the prefix, a space, "2", the hour text, "5"
	/// and the minute text. Values under 60 show minutes only.
	/// </summary>
	private string Time2Text(int minute)
	{
		int h = minute/60;
		minute %=60;
		string hourPass = Localization.instance.Get("hour_pass");
		string minuteText = Localization.instance.Get("minute");
		
		string ret = Localization.instance.Get("processor_time_prefix") + " ";
		if(h > 0)
		{
			ret += h+hourPass+minute+minuteText;
		}
		else
		{
			ret += minute+minuteText;
		}
		return ret;
	}

	private string AutoTrim(string str)
	{
		// With maxLength 8, a nine-letter name keeps seven letters plus "..", so it ends up nine
		// characters long.
		if(str.Length > maxLength)
		{
			str = str.Remove(maxLength-1);
			str = str + "..";
		}
		return str;
	}

	void OnClick() {
		SoundManager.Instance.SE("se2");

		// A click on the first slot also advances the tutorial before the selection is reported.
		if (slot == 0) {
			TutorialManager.Instance.SetFinishCurrentAndNextState();
		}
		processWindowController.ReportSelect(slot);
	}

	public void Toggle()
	{
		Select(!isShowingButton);
	}

	/// <summary>
	/// When selected, the Do button shows if the food can be processed, otherwise the How-to-get
	/// button; deselecting hides both.
	/// </summary>
	public void Select(bool isSelect)
	{
		if(isSelect)
		{
			if(DataLogic.IsCanProcess(food.id))
			{
				ActiveButton(true, false);
			}
			else
			{
				ActiveButton(false, true);
			}
		}
		else
		{
			ActiveButton(false, false);
		}
	}

	void OnDoButtonClick()
	{
		processWindowController.SelectedProcess(slot);	
	}

	void OnHowToGetButtonClick()
	{
		processWindowController.SelectedProcess(slot);
	}

	/// <summary>
	/// The ingredient area shows only when neither button does, and isShowingButton is true
	/// whenever a button is visible, which lets Toggle flip between the two. SetActive is called
	/// only when the active state actually changes.
	/// </summary>
	private void ActiveButton(bool isActiveDoButton, bool isActiveHowToGetButton)
	{
		bool isShowReq = !isActiveDoButton && !isActiveHowToGetButton;
		if(reqRoot.activeSelf != isShowReq)
		{
			reqRoot.SetActive(isShowReq);
		}
		
		if(doButton.activeSelf != isActiveDoButton)
		{
			doButton.SetActive(isActiveDoButton);
		}
		
		if(howToGetButton.activeSelf != isActiveHowToGetButton)
		{
			howToGetButton.SetActive(isActiveHowToGetButton);
		}

		isShowingButton = isShowReq != true;
	}
}
