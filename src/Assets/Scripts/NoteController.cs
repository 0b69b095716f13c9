/*
 * Runs a collection screen with an index of three categories (food, processor, worker) and a paged
 * view of entries. NoteController.Set shows the index with each category's collected percentage
 * and new markers. TabClick opens the paged view for one category, clears that category's new
 * flag, sets the page count and resets the page manager. The Get…InPage methods cut each id list
 * into pages, which NoteStickItem entries draw with locked items tinted dark and a badge sprite.
 * NoteController.OnClickItem opens a detail popup for unlocked entries and for any worker.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One entry in a note page: it shows the icon for its category, a name, and a badge, and reports
/// clicks with its id.
/// </summary>
public class NoteStickItem : MonoBehaviour {
	[SerializeField]
	private SpriteResizer imgFood;
	[SerializeField]
	private SpriteResizer imgProcessor;
	[SerializeField]
	private SpriteResizer imgWorker;
	[SerializeField]
	private UILabelAutoSize foodName;
	[SerializeField]
	private UISysFontLabel itemName;
	[SerializeField]
	private UISprite newIcon;
	[SerializeField]
	private NotePageContent pageContent;

	private int targetId;

	private bool isUnlock;

    /// <summary>
    /// Near-black tint applied to the icon of an entry that is not yet unlocked.
    /// </summary>
    private Color colorLock = new Color(0.1f, 0.1f, 0.1f, 1);

    /// <summary>
    /// Holds the label's designed size so that each Set can restore it before shrinking.
    /// </summary>
    private int defaultFontSize = 22;
    private void Awake()
    {
        defaultFontSize = itemName.FontSize;
    }
	/// <summary>
	/// 項目名設定
	/// </summary>
	/// <param name="id"></param>
	/// <param name="type"> 0=食べ物、1=加工場、2=人</param>
	/// <param name="name"></param>
	public void Set(int id, Global.NoteTab type, string name, bool isUnlock, bool isNew) {
		this.targetId = id;
		this.itemName.Text = name;
        // Restores the size before SysFontFixSize runs, because that only ever lowers it; without
        // this, a long name shown earlier would leave a reused entry with a smaller font.
        itemName.FontSize = defaultFontSize;

        var fixer = itemName.GetComponent<SysFontFixSize>();
        if (fixer != null)
        {
            fixer.FixSize();
        }

		this.isUnlock = isUnlock;
		Color color = isUnlock == true ? Color.white : this.colorLock;
		
		// Food id 12 gives "f12", processor id 3 gives "processor_3", and any other tab value
		// gives "worker_" plus the id.
		string spriteName = type == Global.NoteTab.Food ? "f" + id : type == Global.NoteTab.Processor ? "processor_" + id : "worker_" + id;
		SpriteResizer icon = type == Global.NoteTab.Food ? imgFood : type == Global.NoteTab.Processor ? imgProcessor : imgWorker;
		icon.SetSprite(spriteName);
		icon.SetColor(color);
		// This id gets a fixed 120x92 size, which no other id receives.
		if(id == DPerson.PERSON_ID_DOG) {
			icon.Resize(new Vector2(120, 92));
		}
		
		// Unlocked entries show "new_main" only when isNew; locked workers always show "howtoget";
		// locked food and processors hide the badge.
		if(isUnlock) {
			this.newIcon.spriteName = "new_main";
			this.newIcon.MakePixelPerfect();
			this.newIcon.gameObject.SetActive(isNew);
		} else {
			if(type == Global.NoteTab.Worker) {
				this.newIcon.spriteName = "howtoget";
				this.newIcon.MakePixelPerfect();
				this.newIcon.gameObject.SetActive(true);
			} else {
				this.newIcon.gameObject.SetActive(false);
			}
		}
		// Hides the two icon objects that do not belong to this type, so a reused entry shows just
		// one.
		this.Active(type);
		SetActive(true);
	}

	public void SetActive(bool isActive) {
		// Calls SetActive only when the state actually changes.
		if(this.gameObject.activeSelf != isActive) {
			this.gameObject.SetActive(isActive);
		}
	}

	void OnClick() {
		// Clicks are ignored while the page content is moving; only unlocked entries lose their
		// new badge here, so a locked worker keeps "howtoget".
		if(pageContent.IsMoving == false) {
			if(this.isUnlock) {
				this.newIcon.gameObject.SetActive(false);
			}
			pageContent.OnClickItem(targetId);
		}
	}

	/// <summary>
	/// Indexes by the enum's integer value, so Food, Processor and Worker must be 0, 1 and 2; any
	/// other value throws IndexOutOfRangeException.
	/// </summary>
	private void Active(Global.NoteTab type) {
		bool[] arr = new bool[3];
		arr[(int)type] = true;
		imgFood.gameObject.SetActive(arr[0]);
		imgProcessor.gameObject.SetActive(arr[1]);
		imgWorker.gameObject.SetActive(arr[2]);
	}
}



/// <summary>
/// Shrinks a label's font so its estimated width (font size times character count) fits FixedWidth.
/// For example, 10 characters at size 22 give 220 against a width of 200, so the size becomes
/// floor(200 / 10) = 20. Empty text or a FixedWidth of 0 or less leaves the size unchanged. The
/// label is looked up on the first call and kept.
/// </summary>
public class SysFontFixSize : MonoBehaviour
{
    private UISysFontLabel label;
    public float FixedWidth;

    public void FixSize()
    {
        if (label == null)
        {
            label = GetComponent<UISysFontLabel>();
        }

        if (label != null)
        {
            if(FixedWidth > 0)
            {
                if(label.FontSize * label.Text.Length > FixedWidth)
                {
                    label.FontSize = Mathf.FloorToInt(FixedWidth / label.Text.Length);
                }
            }
        }
    }
}



/// <summary>
/// Screen controller for the note; Awake stores it as the static Instance.
/// </summary>
public class NoteController : SSController {
	[SerializeField]
	private NotePageManager pageManager;
	[SerializeField]
	private TabController tabControl;

	[SerializeField]
	private GameObject indexRoot;
	[SerializeField]
	private GameObject mainRoot;


    [SerializeField] public UILabel[] indexButtonTexts;
    [SerializeField] public GameObject[] indexNewImgs;

	[SerializeField]
	private UILabel title;
	[SerializeField]
	private UISprite titleImg;


	[SerializeField]
	public UIAtlas foodAtlas;
	[SerializeField]
	public UIAtlas processorAtlas;
	[SerializeField]
	public UIAtlas workerAtlas;

	private static NoteController _instance;

	public static NoteController Instance {
		get { return _instance; }
	}

    /// <summary>
    /// The data argument is not used; every call returns to the index with fresh progress figures
    /// and new markers.
    /// </summary>
    public override void Set(object data)
    {
        this.SetIndexButtonText();
        this.SetNewIcon();
        indexRoot.SetActive(true);
        this.mainRoot.SetActive(false);
        GoogleAnalytics.SendViewScreen("Note");
    }

    private void SetIndexButtonText()
    {
        // Slots 0, 1 and 2 are food, processor and character, the same order as the tabs.
        indexButtonTexts[0].text = Localization.instance.Get("food") + "  " + DataLogic.FoodCollectedProgress() + "%";
        indexButtonTexts[1].text = Localization.instance.Get("processor") + "  " + DataLogic.ProcessorCollectedProgress() + "%";
        indexButtonTexts[2].text = Localization.instance.Get("character") + "  " + DataLogic.WorkerCollectedProgress() + "%";
    }

    private void SetNewIcon()
    {
        indexNewImgs[0].SetActive(DataLogic.IsNewInNoteIndex(Global.NoteTab.Food));
        indexNewImgs[1].SetActive(DataLogic.IsNewInNoteIndex(Global.NoteTab.Processor));
        indexNewImgs[2].SetActive(DataLogic.IsNewInNoteIndex(Global.NoteTab.Worker));
    }

    private void Awake() {
		_instance = this;
	}

	void Update() {
	}

	// ページに表示する食べ物リストを取得する
	public List<int> GetFoodsInPage(int page) {
		List<int> ids = DFoodTable.GetAllFoodIds();
		
		int numPerPage = Global.NOTE_MAX_FOOD_IN_PAGE;
		int start = (page - 1) * numPerPage;
		if(start >= ids.Count) {
			return new List<int>();
		}
		int end = Mathf.Min(page * numPerPage, ids.Count);
		return ids.GetRange(start, end - start);
	}
	// ページに表示する加工場リストを取得する
	public List<int> GetProcessorsInPage(int page) {
		List<int> foods = DProcessorTable.GetAll();
		
		// Six per page here must match the value that SetViewProcessor uses to count pages.
		int numPerPage = 6;
		int start = (page - 1) * numPerPage;
		if(start >= foods.Count) {
			return new List<int>();
		}
		int end = Mathf.Min(page * numPerPage, foods.Count);
		return foods.GetRange(start, end - start);
	}
	// ページに表示する人物リストを取得する
	public List<int> GetPersonsInPage(int page) {
		// Uses the sorted person list, so page contents follow that sort order.
		List<int> persons = DPersonTable.GetAllAndSort();
		
		int numPerPage = 6;
        int start = (page - 1) * numPerPage;
		if(start >= persons.Count) {
			return new List<int>();
		}
		int end = Mathf.Min(page * numPerPage, persons.Count);
        return persons.GetRange(start, end - start);
	}

	/// <summary>
	/// Tab 0, 1 or 2 opens that category; any other value skips the switch but still swaps to the
	/// main view.
	/// </summary>
	private void TabClick(int tab) {
		SoundManager.Instance.SE("se2");
		switch(tab) {
		case 0:
			SetViewFood();
            indexNewImgs[0].SetActive(false);
			DataLogic.SetNewInNoteIndex(Global.NoteTab.Food, false);
			break;
		case 1:
			SetViewProcessor();	
			indexNewImgs[1].SetActive(false);
            DataLogic.SetNewInNoteIndex(Global.NoteTab.Processor, false);
			break;
		case 2:
			SetViewWorker();
			indexNewImgs[2].SetActive(false);
            DataLogic.SetNewInNoteIndex(Global.NoteTab.Worker, false);
			break;
		}

        indexRoot.SetActive(false);
		mainRoot.SetActive(true);
	}

	private void SetViewFood() {
		int progress = DataLogic.FoodCollectedProgress();
		titleImg.spriteName = "icon_food";
		titleImg.MakePixelPerfect();
		title.text = Localization.instance.Get("food") + progress + "%";
		// MaxPage is set before Reset, so the reset runs against the new category's page count.
		pageManager.MaxPage = NeedTotalPages(DFoodTable.Count(), Global.NOTE_MAX_FOOD_IN_PAGE);
		pageManager.Reset();
	}
	private void SetViewProcessor() {
		int progress = DataLogic.ProcessorCollectedProgress();
		titleImg.spriteName = "icon_processor";
		titleImg.MakePixelPerfect();
		title.text = Localization.instance.Get("processor") + progress + "%";
		pageManager.MaxPage = NeedTotalPages(DProcessorTable.Count(), 6);
		pageManager.Reset();
	}
	private void SetViewWorker() {
		int progress = DataLogic.WorkerCollectedProgress();
		titleImg.spriteName = "icon_character_main";
		titleImg.MakePixelPerfect();
		title.text = Localization.instance.Get("character") + progress + "%";
		pageManager.MaxPage = NeedTotalPages(DPersonTable.Count(), 6); // ページを決める
		pageManager.Reset();
	}

	/// <summary>
	/// Rounds up: 13 items at 6 per page give 2 full pages plus a remainder of 1, so 3 pages; 0
	/// items give 0 pages.
	/// </summary>
	private int NeedTotalPages(int totalItem, int numItemInPage) {
		int numPage = totalItem / numItemInPage;
		int mod = totalItem % numItemInPage;
		if(mod == 0) {
			return numPage;
		} else {
			return numPage + 1;
		}
	}

	public int CurTab() {
		return tabControl.CurrentTab;
	}

	private void ShowPopupOK(string msg) {
		PopupData popupData = new PopupData(PopupType.OK, string.Empty, msg);
		SSPopup.ShowPopup("PopupPanel", null, popupData);
	}

	// アイテム詳細を表示する
	public void OnClickItem(int id) {
		// Worker entries skip the unlock check and always open the popup; locked food or processor
		// entries only play the "se3" sound.
		int tab = tabControl.CurrentTab;
		bool isUnlocked = false;

		switch(tab) {
		case 0:
			isUnlocked = DataLogic.IsGettedFood(id);
			break;
		case 1:
			isUnlocked = DataLogic.IsUnlockedProcessor(id);
			break;
		case 2:
			break;
		}

		if(isUnlocked || tab == 2) {
			SoundManager.Instance.SE("se2");
			NotePopupData popupData = new NotePopupData(tab, id);
			SSPopup.ShowPopup("NotePopupPanel", null, popupData);
		} else {
			SoundManager.Instance.SE("se3");
		}
	}

	/// <summary>
	/// Refreshes only the percentages on the way back; the new markers keep their last state.
	/// </summary>
	private void OnBackButtonClick() {
        this.mainRoot.SetActive(false);
        indexRoot.SetActive(true);
        this.SetIndexButtonText();
	}

	private void OnFocus(bool isFocus) {
		pageManager.SetEnable(isFocus);
	}
}
