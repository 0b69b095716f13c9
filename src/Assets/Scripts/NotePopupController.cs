/*
 * Shows a detail popup for one note entry. NotePopupData gives a tab and an id, and Set dispatches
 * on the tab to the food, processor or worker setup. Each setup shows only its own image and fills
 * the name and description. If the player has not got the entry, it shows the unknown placeholder
 * and darkens the image. It then clears the entry's new flag. Only the food setup turns the price
 * and count block on.
 */
using UnityEngine;

public class NotePopupData {
	public int tab;
	public int id;
	
	public NotePopupData(int _tab, int _id) {
		this.tab = _tab;
		this.id = _id;
	}
}

public class NotePopupController : SSController {
	[SerializeField]
	public UIAtlas gameAtlas;
	[SerializeField]
	private SpriteResizer imgFood;
	[SerializeField]
	private SpriteResizer imgProcessor;
	[SerializeField]
	private SpriteResizer imgWorker;
	[SerializeField]
	private UILabel itemName;
	[SerializeField]
	private UISysFontLabel itemNameTxt;
	[SerializeField]
	private GameObject priceInfo;
	[SerializeField]
	private UILabelAutoSize price;
	[SerializeField]
	private UILabelAutoSize number;
	[SerializeField]
	private UISysFontLabel description;
	
	private NotePopupData info;

    /// <summary>
    /// Near-black tint that silhouettes entries the player has not obtained or unlocked.
    /// </summary>
    private Color BLACK = new Color(0.1f, 0.1f, 0.1f, 1);

	public override void Set (object data) {
		this.info = (NotePopupData)data;
		// A tab outside the three cases leaves the popup unchanged. An id missing from its table
		// also returns before anything is shown or the new flag is cleared.
		switch(info.tab) {
		case (int)Global.NoteTab.Food:
			SetupFood();
			break;
		case (int)Global.NoteTab.Processor:
			SetupProcessor();
			break;
		case (int)Global.NoteTab.Worker:
			SetupWorker();
			break;
		}
	}

	private void SetupFood() {
		DFood food = DFoodTable.GetFood(info.id);
		if(food == null) {
			return;
		}
		this.imgFood.SetSprite("f" + food.id);
		this.SetActive(0);
		int n = DataLogic.GetFoodStats(info.id);
		// A count of zero or less means the food was never obtained, so every field, including
		// price and count, shows the localized unknown text.
		if(n > 0) {
			this.imgFood.SetColor(Color.white);
			this.itemNameTxt.Text = food.name;
			this.description.Text = food.description;
			this.price.text = food.price_sell_gold.ToString();
			this.number.text = n.ToString();
			
		} else {
			string unknow = Localization.instance.Get("unknow");
			this.imgFood.SetColor(this.BLACK);
			
			this.itemNameTxt.Text = unknow;
			this.description.Text = unknow;
			this.price.text = unknow;
			this.number.text = unknow;
		}
		DataLogic.SetNewInNote(Global.NoteTab.Food, info.id, false);
		this.priceInfo.SetActive(true);
	}

	private void SetupProcessor() {
		DProcessor processor = DProcessorTable.GetProcessor(info.id);
		if(processor == null) {
			return;
		}
		this.imgProcessor.SetSprite("processor_" + processor.id);
		this.SetActive(1);
		bool isUnlocked = DataLogic.IsUnlockedProcessor(info.id);
		if(isUnlocked) {
			this.itemNameTxt.Text = processor.name;
			this.description.Text = processor.note_description;
			this.imgProcessor.SetColor(Color.white);
		} else {
			string unknow = Localization.instance.Get("unknow");
			this.imgProcessor.SetColor(BLACK);

			this.itemNameTxt.Text = unknow;
			this.description.Text = unknow;
		}
		DataLogic.SetNewInNote(Global.NoteTab.Processor, info.id, false);
		this.priceInfo.SetActive(false);
	}

	private void SetupWorker() {		
        DPerson person = DPersonTable.GetPerson(info.id);
		if(person == null) {
			return;
		}
		this.imgWorker.SetSprite("worker_" + person.id);
		this.SetActive(2);
		bool isUnlocked = DataLogic.IsUnlockedPerson(info.id);
		if(isUnlocked) {
			this.itemNameTxt.Text = person.name;
			this.description.Text = person.note_description;
			this.imgWorker.SetColor(Color.white);
		} else {
			string unknow = Localization.instance.Get("unknow");
			this.imgWorker.SetColor(BLACK);

			this.itemNameTxt.Text = unknow;
            // A locked worker still shows its hint as the description, unlike a locked processor.
            this.description.Text = person.hint;
		}
		DataLogic.SetNewInNote(Global.NoteTab.Worker, info.id, false);
		this.priceInfo.SetActive(false);
	}

	private void OnCloseClick() {
		if(SSSceneManager.Instance != null) {
			SSSceneManager.Instance.HidePopup();
		}
	}
	

	/// <summary>
	/// Only the slot at index is true, so exactly one of the three images stays active; an index
	/// outside 0 to 2 throws.
	/// </summary>
	private void SetActive(int index) {
		bool[] arr = new bool[3];
		arr[index] = true;
		imgFood.gameObject.SetActive(arr[0]);
		imgProcessor.gameObject.SetActive(arr[1]);
		imgWorker.gameObject.SetActive(arr[2]);
	}

}
