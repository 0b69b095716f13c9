/*
 * Fills one note page with stickers for the tab that NoteController reports as current: foods,
 * processors or workers. Set, and PreDrag for the buffer page about to come into view, both go
 * through SetContent, which asks NoteController for the ids on that page. Each id fills one
 * sticker in order, showing its real name only once it is obtained or unlocked and otherwise a
 * localized unknown label. Stickers past the last id are hidden.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Page content: Knows how to set content with tab value, so it can't work lonely
/// </summary>
public class NotePageContent : PageContent {

	[SerializeField]
	private NoteStickItem[] stickers;

	private NoteController noteController;
	/// <summary>
	/// Looked up lazily from the NoteController singleton on first use and cached afterwards.
	/// </summary>
	private NoteController NoteController {
		get {
			if (noteController == null) {
				noteController = global::NoteController.Instance;
			}
			return noteController;
		}
	}

	/// <summary>
	/// The page that is about to be dragged in is filled before it becomes visible.
	/// </summary>
	public override void PreDrag (SIDE direction, int bufferPage) {
		Set (bufferPage);
	}

	public override void Set (int page) {
		base.Set (page);
		int curTab = NoteController.CurTab ();
		SetContent (curTab, page);
	}

	private void SetContent(int curTab, int page){
		// Any other tab value leaves the stickers as they were.
		switch (curTab) {
		case (int)Global.NoteTab.Food:
			SetFoodContent (page);
			break;
		
		case (int)Global.NoteTab.Processor:
			SetProcessorContent (page);
			break;

		case (int)Global.NoteTab.Worker:
			SetWorkerContent (page);
			break;
		}
	}

	/// <summary>
	/// Sets the food content.
	/// </summary>
	/// <param name="page">Page index</param>
	private void SetFoodContent(int page){
		List<int> foods = NoteController.GetFoodsInPage (page);
		for (int i = 0; i < foods.Count; i++) {
			int foodId = foods[i];
			DFood food = DFoodTable.GetFood(foodId);
			bool isNew = DataLogic.IsNewInNote (Global.NoteTab.Food, foodId);
			bool isGot = DataLogic.IsGettedFood(foodId);
			// A food not yet obtained shows the localized "unknow" label, and its new mark is
			// shown only once it has been obtained.
			string foodName = (isGot) ? food.name : Localization.instance.Get("unknow");
			stickers [i].Set (foodId, Global.NoteTab.Food, foodName, isGot, (isNew && isGot));
			stickers [i].SetActive (true);
		}

		// Hides the unused stickers up to the page size; the stickers array must hold at least
		// NOTE_MAX_FOOD_IN_PAGE entries, and a page must not return more ids than that.
		for (int i = foods.Count; i < Global.NOTE_MAX_FOOD_IN_PAGE; i++) {
			stickers [i].SetActive (false);
		}
	}

	/// <summary>
	/// Sets the processor content.
	/// </summary>
	/// <param name="page">Page index</param>
	private void SetProcessorContent(int page){
		List<int> processors = NoteController.GetProcessorsInPage (page);
		
		for(int i = 0; i < processors.Count; i++){
			int id = processors[i];
			stickers[i].SetActive(true);
			bool isNew = DataLogic.IsNewInNote (Global.NoteTab.Processor, id);
			bool isUnlocked = DataLogic.IsUnlockedProcessor(id);
			if (isUnlocked) {
				DProcessor proccessor = DProcessorTable.GetProcessor (id);
				stickers [i].Set (id, Global.NoteTab.Processor, proccessor.name, isUnlocked, (isNew && isUnlocked));
			} else {
				string unknowName = Localization.instance.Get("unknow");
				stickers [i].Set (id, Global.NoteTab.Processor, unknowName, isUnlocked, (isNew && isUnlocked));
			}
		}
		
		// The processor and worker pages use a fixed count of 6, so at most six ids fit on a page
		// and the stickers array needs at least six entries.
		for(int i = processors.Count; i < 6; i++){
			stickers[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Sets the worker content.
	/// </summary>
	/// <param name="page">Page index</param>
	private void SetWorkerContent(int page){
		List<int> persons = NoteController.GetPersonsInPage (page);
		
		for(int i = 0; i < persons.Count; i++){
			int id = persons[i];
			stickers[i].SetActive(true);
			bool isNew = DataLogic.IsNewInNote (Global.NoteTab.Worker, id);
			bool isUnlocked = DataLogic.IsUnlockedPerson(id);
			if (isUnlocked) {
				DPerson person = DPersonTable.GetPerson (id);
				stickers [i].Set (id, Global.NoteTab.Worker, person.name, isUnlocked, (isNew && isUnlocked));
			} else {
				string unknowName = Localization.instance.Get("unknow");
				stickers [i].Set (id, Global.NoteTab.Worker, unknowName, isUnlocked, (isNew && isUnlocked));
			}
		}
		
		for(int i = persons.Count; i < 6; i++){
			stickers[i].SetActive(false);
		}
	}
	#region -------------------------Button click-----------------------------
	/// <summary>
	/// On Item click
	/// </summary>
	/// <param name="id">Worker/Food/... id</param>
	public void OnClickItem(int id){
		NoteController.OnClickItem (id);
	}

	#endregion
}
