/*
 * Runs the processor shop popup. Set refreshes the list and clears the recorded outcome.
 * BuyProcessor and LevelupProcessor spend gold through DataLogic for the list's current id. On
 * success they record the outcome and id, free workers, prebuild the processor and hide the popup.
 * When the hide finishes, OnFinishHidePanel sends the recorded outcome to ProcessorController.
 * Awake gives the list controller a reference back to this screen.
 */
using UnityEngine;

public class ProcessorBuySSController : SSController 
{

	[SerializeField]
	private ProcessorBuyController buyListCtrl;

	private FinishState finishState;
	/// <summary>
	/// -1 means nothing was bought during the current opening.
	/// </summary>
	private int boughtProcessor = -1;

	public enum FinishState
	{
		NOTHING,
		BUY_SUCCESS,
		LEVELUP_SUCCESS
	}

	void Awake()
	{
		buyListCtrl.ssController = this;
	}

	public override void Set(object data)
	{
		buyListCtrl.Refresh();
		// Resetting here stops an earlier purchase from being replayed by OnFinishHidePanel when
		// the popup is next hidden.
		finishState = FinishState.NOTHING;
		boughtProcessor = -1;
	}

	//Event btn Create Processor
	public void BuyProcessor()
	{
		int currentId = buyListCtrl.CurrentId;
		DProcessor processor = DProcessorTable.GetProcessor(currentId);
		if(processor != null)
		{
			// A buy uses the base row's gold price. A false result is treated as not enough gold.
			bool isSuccess = DataLogic.BuyProcessor(processor.id, processor.price_buy_gold);
			
			if(isSuccess)
			{
				finishState = FinishState.BUY_SUCCESS;
				boughtProcessor = processor.id;

				ProcessorController.Instance.FreeAllPerson(false);
				ProcessorController.Instance.OnPreBuildProcess(processor.id);
				if (SSSceneManager.Instance != null)
				{
					SSSceneManager.Instance.HidePopup(false);
				}

				// Flags the new processor in the Processor note tab, but only after a successful
				// buy.
				DataLogic.SetNewInNote(Global.NoteTab.Processor,currentId,true);
			}
			else
			{
				//Khong du tien
				GamePopup.ShowPopupNotMoney();
			}
		}
	}

	//Event btn Levelup Processor
	public void LevelupProcessor()
	{
		int currentId = buyListCtrl.CurrentId;
		DProcessor processor = DProcessorTable.GetProcessor(currentId);

		if(processor != null)
		{
			bool isMaxLevel = DataLogic.IsLevelMaxProcessor(processor.id);
			// Returns before any gold is spent, so a max-level processor can never be charged.
			if(isMaxLevel)
			{
				Debug.LogWarning("Bug: processor got MAX but still clickable: " + processor.id);
				return;
			}

			DLevelProcessor nextLevelData = DataLogic.GetNextLevelProcessor(processor.id);
			// A level-up is charged at the next level's gold price, not the base price.
			bool isSuccess = DataLogic.LevelupProcessor(processor.id, nextLevelData.price_buy_gold);
			if(isSuccess)
			{
				finishState = FinishState.LEVELUP_SUCCESS;
				boughtProcessor = processor.id;

				ProcessorController.Instance.FreeAllPerson(false);
				ProcessorController.Instance.OnPreBuildProcess(boughtProcessor);
				if (SSSceneManager.Instance != null)
				{
					SSSceneManager.Instance.HidePopup(false);
				}
			}
			else
			{
				//Khong du tien
				GamePopup.ShowPopupNotMoney();
			}
		}
	}

	private void OnFinishShowPanel()
	{

	}

	/// <summary>
	/// Runs after the hide. BUY_SUCCESS and LEVELUP_SUCCESS pass the recorded id on. NOTHING,
	/// meaning closed without a purchase, restarts the workers' automatic running.
	/// </summary>
	private void OnFinishHidePanel()
	{
		//switch to buying scene that deal with HUD
		switch(finishState)
		{
		case FinishState.BUY_SUCCESS:
			ProcessorController.Instance.OnBuyProcessorSuccess(boughtProcessor);
			break;
		case FinishState.LEVELUP_SUCCESS:
			ProcessorController.Instance.OnLevelupProcessorSuccess(boughtProcessor);
			break;
		default:
			ProcessorController.Instance.AutoRunPerson(true);
			break;
		}
	}

	private void OnCloseClick()
	{
		if(SSSceneManager.Instance!=null)
		{
			SSSceneManager.Instance.HidePopup(false);
		}
	}
}
