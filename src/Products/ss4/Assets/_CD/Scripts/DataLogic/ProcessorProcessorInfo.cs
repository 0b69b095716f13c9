/*
 * Tracks the cooking slots of one processor. Init loads the processor's table data and allocates
 * Global.PROCESSOR_MAX_PROCESSING empty slots, where null means a free slot. LoadPrevProcessing
 * refills the slots from saved data, and StartProcess stores a new entry once DataLogic accepts
 * the food. UpdateInfo is polled to advance occupied slots, and the query methods scan the same
 * array. Those methods treat Done and OnTable as completed food and Progressing as still cooking.
 */
using System.Collections.Generic;

public class ProcessorProcessorInfo
{
	private int id;
				
	private DProcessor dProcessor;
	private ProcessorProcessingInfo[] processingInfos;

	public ProcessorProcessorInfo (int id)
	{
		Init(id);
	}

	public int Id
	{
		get {
			return id;
		}
	}
	
	/**
	 * return true nếu có một processor food  thay đổi trạng thái.
	 * return false nếu không có processor food nào thay đổi trạng thái.
	 * */
	public bool UpdateInfo()
	{
		bool changeState = false;
		
		foreach (ProcessorProcessingInfo info in processingInfos)
		{
			
			if (info !=null)
			{
				// Update() is evaluated before the OR so every slot advances each tick; with the
				// operands swapped, short-circuiting would skip the remaining slots once one had
				// changed.
				changeState = info.Update() || changeState;
			}
		}
		
		return changeState;
	}
	
	public void Init(int _id)
	{
		id = _id;
		
		dProcessor = DProcessorTable.GetProcessor(id);
		
		processingInfos = new ProcessorProcessingInfo[Global.PROCESSOR_MAX_PROCESSING];
	}
	
	

	/// <summary>
	/// The caller chooses the slot, and any entry already there is overwritten. When
	/// DataLogic.StartProcess refuses the food, nothing is stored and false is returned.
	/// </summary>
	public bool StartProcess(int foodId, int slot)
	{
		if (DataLogic.StartProcess(foodId))
		{
			ProcessorProcessingInfo info = new ProcessorProcessingInfo();
			DFood food = DFoodTable.GetFood(foodId);
			
			float percent = 1f;
			DLevelProcessor dLevelProcessor = DataLogic.GetLevelProcessorNow(dProcessor.id);	
			if (dLevelProcessor != null)
			{
				percent = dLevelProcessor.process_time_percent / 100f;
			}
			//tinh khuyen mai
			float promote = 1f;
			if(EventData.Instance.IsInEvent() &&
				EventData.Instance.getEventType() == EventData.EVENT_HALF_TIME){
				promote = 0.5f;
			}
			
			// Example: time_process 120 at a level with process_time_percent 80 during a half-time
			// event gives 120 * 0.8 * 0.5 = 48; with no level data percent stays 1.
			float cookingTime = food.time_process * percent*promote;
			
			info.Start(foodId, cookingTime);
			
			processingInfos[slot] = info;
			
			
			return true;

		}
		else
		{
			return false;
		}
	}
	
	private void PutFoodToTable(int foodId, int slot)
	{
		UnityEngine.Debug.LogWarning("PutFoodToTable");
		
	}
	
	private void FreeSlot(int slot)
	{
		processingInfos[slot] = null;	
	}

	public DProcessor DProcessor {
		get {
			return dProcessor;
		}
	}
	

	public ProcessorProcessingInfo[] ProcessingInfos {
		get {
			return processingInfos;
		}
	}
	
	public void LoadPrevProcessing()
	{
		for (int i = 0; i < Global.PROCESSOR_MAX_PROCESSING; i++)
		{
			// Every slot is overwritten with the saved value, so slots with nothing saved end up
			// holding whatever that call returns.
			processingInfos[i] = DataLogic.GetSavedProcessingInfo(id, i);
		}
	}
	
	public void HUD_FinishNow()
	{
		for (int i = 0; i < processingInfos.Length; i++)
		{
			if (processingInfos[i] != null)
			{
				processingInfos[i].FinishNow();
			}
			
		}
	}
	
	public int CountCompletedFood()
	{
		return GetCompletedFoodIds().Count;
	}
	
	/// <summary>
	/// Food ids come back in slot order, and a food cooked in two slots appears twice.
	/// </summary>
	public List<int> GetCompletedFoodIds()
	{
		List<int> completedFoodIds = new List<int>();
	
		foreach(ProcessorProcessingInfo info in processingInfos)
		{
			if (info != null)
			{
				if ( (info.State == ProcessorProcessingInfo.STATE.Done) ||(info.State == ProcessorProcessingInfo.STATE.OnTable) )
				{
					completedFoodIds.Add(info.footId);
				}
			}
		}
		
		return completedFoodIds;
	}
	
	/// <summary>
	/// Uses the same scan and condition as GetCompletedFoodIds, so the two lists line up element by
	/// element: slot index here, food id there.
	/// </summary>
	public List<int> GetCompletedFoodIndexs()
	{
		List<int> completedFoodIds = new List<int>();
		
		for (int index = 0; index <processingInfos.Length; index ++)
		{
			ProcessorProcessingInfo info = processingInfos[index];
			if (info != null)
			{
				if ( (info.State == ProcessorProcessingInfo.STATE.Done) ||(info.State == ProcessorProcessingInfo.STATE.OnTable) )
				{
					completedFoodIds.Add(index);
				}
			}
		}
		
		return completedFoodIds;
	}

	/// <summary>
	/// Only Progressing counts, so a processor whose slots are all Done or OnTable reports false.
	/// </summary>
	public bool IsProcessing()
	{
		for (int index = 0; index <processingInfos.Length; index ++)
		{
			ProcessorProcessingInfo info = processingInfos[index];
			if (info != null && info.State == ProcessorProcessingInfo.STATE.Progressing)
			{
				return true;
			}
		}
		
		return false;
	}

}
