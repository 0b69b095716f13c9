/*
 * Singleton window that shows the processor the player opened. ToogleView opens, rebinds or closes
 * the window, and SetupData binds _currentProcessorInfo before refreshing the header, the food
 * buttons and the slot views. The processings array mirrors _currentProcessorInfo.ProcessingInfos
 * slot by slot: each non-null info gets a pooled ProcessorProcessing placed at
 * processPossition[slot], and a null info frees its view. Calls carrying a ProcessorProcessorInfo
 * are dropped unless it is the one shown. Starting food runs SelectedProcess, CreateNewProcess,
 * GetFreeSlot and ProcessorProcessorInfo.StartProcess, then tweens the new view from its button
 * into its slot.
 */
using SmoothMoves;
using UnityEngine;

public class ProcessorWindowController : MonoBehaviour
{
    #region Public properties

    public ProcessorWindowShowHide processorWindowShowHide;
    public ProcessorFoodButton[] foodButtons;
    public CacheManager cacheManager;
    public Transform processingTransform;
    public Transform arrow;

    #endregion

    #region View

    [SerializeField]
    private UITexture header;
    private Texture2D[] cacheHeaders;

    [SerializeField]
    private PageManager pageManager;

    #endregion

    #region Private (controller) properties

    private DFood[] foods;
    private ProcessorProcessorInfo _currentProcessorInfo;
    private ProcessorProcessing[] processings;
    private static ProcessorWindowController _instance;
    /// <summary>
    /// Local positions of six slot views, three per page; slots 0–2 are 165 apart on one page and
    /// slots 3–5 repeat that spacing further right, matching the page that CreateNewProcess scrolls
    /// to.
    /// </summary>
    private Vector3[] processPossition = new[]
    {
        new Vector3(-165, 0, 0),
        new Vector3(000, 0, 0),
        new Vector3(165, 0, 0),
        new Vector3(475, 0, 0),
        new Vector3(640, 0, 0),
        new Vector3(805, 0, 0),
    };
    /// <summary>
    /// -1 means no food button is selected; SetupData resets it whenever another processor is
    /// bound.
    /// </summary>
    private int _curFoodButtonSelect = -1;

    #endregion

    #region Processor properties

    public bool IsHiding
    {
        // True when the window can be shown, meaning it is currently hidden.
        get { return processorWindowShowHide.IsCanShow(); }
    }

    public static ProcessorWindowController Instance
    {
        get { return _instance; }
    }

    #endregion

    #region Awake

    /// <summary>
    /// cacheHeaders has one entry per processor, indexed by id - 1.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        processings = new ProcessorProcessing[Global.PROCESSOR_MAX_PROCESSING];
        foods = new DFood[6];
        cacheHeaders = new Texture2D[DProcessorTable.Count()];
    }

    #endregion

    public void HideNow()
    {
        // Sets the instance here too, so HideNow works even if called before Awake.
        if (_instance == null)
            _instance = this;

        processorWindowShowHide.HideNow();
    }

    #region Show and Hide

    public bool IsShowing
    {
        get { return processorWindowShowHide.IsCanHide(); }
    }

    /// <summary>
    /// Returns true when the window ends up showing this processor. Clicking the processor already
    /// shown closes the window and returns false; another processor is rebound without hiding;
    /// false is also returned when neither showing nor hiding is possible.
    /// </summary>
    public bool ToogleView(ProcessorProcessorInfo processorInfo, int processorIndex)
    {
        if (processorWindowShowHide.IsCanShow())
        {
            processorWindowShowHide.Show();
            SetupData(processorInfo);
            SetArrowPossition(processorIndex);
            pageManager.RefreshAllPage();
            return true;
        }
        else if (processorWindowShowHide.IsCanHide())
        {
            if (_currentProcessorInfo != null && processorInfo.Id == _currentProcessorInfo.Id)
            {
                processorWindowShowHide.Hide();
                return false;
            }
            else
            {
                SetupData(processorInfo);
                SetArrowPossition(processorIndex);
                pageManager.RefreshAllPage();
                return true;
            }
        }

        return false;
    }

    private void SetArrowPossition(int processorIndex)
    {
        // The processor index modulo the per-page count gives its column on the page, and the
        // arrow's x is the start position plus column times the spacing.
        int vt = processorIndex % Global.PROCESSOR_MAX_PROCESSOR_IN_PAGE;
        Vector3 p = arrow.localPosition;
        p.x = Global.PROCESSOR_PROCESSOR_START_POS.x + vt*Global.PROCESSOR_PROCESSOR_DISTANCE;
        arrow.localPosition = p;
    }

    public void PreDrag()
    {
        if (processorWindowShowHide.IsCanHide())
            processorWindowShowHide.Hide();
    }

    #endregion

    #region Processors processing

    /// <summary>
    /// Runs only while the window is active. Buttons for foods the processor does not make, up to
    /// index 2, are hidden, and the saved selection is reapplied to each button.
    /// </summary>
    public void SetProcessFoods()
    {
        var dprocessor = _currentProcessorInfo.DProcessor;

        if (gameObject.activeInHierarchy)
        {
            var processFoos = dprocessor.list_process_food_id;
            var count = processFoos.Count;
            for (int i = 0; i < count; i++)
            {
                foods[i] = DFoodTable.GetFood(processFoos[i]);
                foodButtons[i].Set(foods[i], i);
                foodButtons[i].Select (i == _curFoodButtonSelect);
                if (!foodButtons[i].gameObject.activeSelf)
                    foodButtons[i].gameObject.SetActive(true);
            }

            for (int i = count; i < 3; i++)
            {
                foodButtons[i].gameObject.SetActive(false);
            }
        }
    }

    #region IsProcessing

    /// <summary>
    /// kiem tra liệu có món nào đang xử lý
    /// </summary>
    /// <returns></returns>
    public bool isProcessing()
    {
        // A slot counts as busy while its view exists and is not IsDone.
        if (processings == null || (processings != null && processings.Length == 0))
            return false;

        for (int i = 0; i < processings.Length; i++)
        {
            if (processings[i] != null && !processings[i].IsDone())
                return true;
        }
        return false;
    }

    #endregion

    public void SetProcessingFoods()
    {
        if (_currentProcessorInfo == null)
            return;

        //chỉ refresh các slot có thông tin
        ProcessorProcessingInfo[] infos = _currentProcessorInfo.ProcessingInfos;
        // Existing views are reset with SetInfo instead of being recreated, and Begin runs on
        // every occupied slot.
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i] != null)
            {
                //info còn nhưng ko hiển thị -> tạo
                ProcessorProcessing processing = processings[i];
                if (processing == null)
                {
                    processing = CreateNewFoodProcess(infos[i].footId, i);
                    processing.Begin();
                }
                else
                {
                    processing.SetInfo(infos[i].footId, i);
                    processing.Begin();
                }

                processing.transform.localPosition = processPossition[i];
            }
            else
            {
                if (processings[i] != null)
                {
					cacheManager.Destroy(processings[i].gameObject);
					processings[i] = null;
                }
            }
        }
    }

    public void UpdateProgress(ProcessorProcessorInfo processorInfo, int slot, float remainTime)
    {
        // Progress for a processor other than the one shown has no views here, so it is dropped.
        if (processorInfo != _currentProcessorInfo)
            return;

        if (processings[slot] != null)
        {
            processings[slot].UpdateProgress(remainTime);
        }
    }

    #endregion

    #region Set info

    private void SetupData(ProcessorProcessorInfo processorInfo)
    {
        _currentProcessorInfo = processorInfo;
        _curFoodButtonSelect = -1;
        SetHeader();
        SetProcessFoods();
        SetProcessingFoods();
    }

    /// <summary>
    /// Processor ids start at 1, hence id - 1. On Low quality the header is not cached and unused
    /// assets are unloaded after the swap, so the previous header texture can be released.
    /// </summary>
    private void SetHeader()
    {
        if (_currentProcessorInfo == null)
            return;

        int id = _currentProcessorInfo.Id;
        Texture2D res = null;
        if (cacheHeaders[id - 1] != null)
        {
            res = cacheHeaders[id - 1];
        }
        else
        {
            res = Resources.Load("ProcessorHeader/header_" + id, typeof (Texture2D)) as Texture2D;

            if (QualityManager.quality != Quality.Low)
            {
                cacheHeaders[id - 1] = res;
            }
        }

        header.mainTexture = res;
        header.transform.localScale  = new Vector3(580, 188, 1);

        if (QualityManager.quality == Quality.Low)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Fetches a pooled "Processing" object, adds the component if the prefab lacks it, and
    /// registers the view in processings[slot], replacing whatever reference was there.
    /// </summary>
    public ProcessorProcessing CreateNewFoodProcess(int foodId, int slot)
    {
        GameObject newProcessing = cacheManager.GetInstanceObject("Processing");
        newProcessing.transform.parent = processingTransform;
        newProcessing.transform.localScale = Vector3.one;

        ProcessorProcessing processorProcess = newProcessing.GetComponent<ProcessorProcessing>();
        if (processorProcess == null)
            processorProcess = newProcessing.AddComponent<ProcessorProcessing>();

        processorProcess.SetInfo(foodId, slot);
        processings[slot] = processorProcess;
        return processorProcess;

    }

    /// <summary>
    /// Only the first 3 + level slots are usable; level 2, for example, allows slots 0–4. It scans
    /// the view array, not the info array, and returns -1 when all of those slots are taken.
    /// </summary>
    private int GetFreeSlot()
    {
        int level = DataLogic.GetLevelProcessor(_currentProcessorInfo.Id);
        int nodeNumber = 3 + level;
        int ret = -1;
        for (int i = 0; i < nodeNumber; i++)
        {
            if (processings[i] == null)
                return i;
        }
        return ret;
    }

    /// <summary>
    /// Tween completion callback; objs[0] is the view passed by CreateNewProcess, so its progress
    /// starts only after it lands in its slot.
    /// </summary>
    private void StartProcess(object[] objs)
    {
        ((ProcessorProcessing)objs[0]).Begin();
    }

    public void FreeSlot(ProcessorProcessorInfo processorInfo, int slot)
    {
        if (processorInfo != _currentProcessorInfo)
            return;

        if (processings[slot] != null)
        {
			cacheManager.Destroy(processings[slot].gameObject);
			processings[slot] = null;
		}
    }

    #endregion

    #region Open foodTable

    public bool GetProduct(int productId, int processSlot)
    {
        int res = ProcessorController.Instance.GetFoodInWindow(_currentProcessorInfo.Id, productId, processSlot);

        return (res == -2 || res > 0);
    }

    #endregion

    #region Create processing

    /// <summary>
    /// Here slot is the food button index, not a processing slot. A food that
    /// DataLogic.IsCanProcess refuses opens the how-to-get popup for that food instead.
    /// </summary>
    public void SelectedProcess(int slot)
    {
        if (slot < 0 || slot > _currentProcessorInfo.DProcessor.list_process_food_id.Count)
            return;
        int foodId = _currentProcessorInfo.DProcessor.list_process_food_id[slot];

        if (DataLogic.IsCanProcess(foodId))
        {
            CreateNewProcess(foodId, slot);
        }
        else
        {
            SSSceneManager.Instance.ShowPopup("ProcessorHowToGetPanel", null, foodId);
        }
    }

    /// <summary>
    /// The clicked button toggles and every other button is deselected; the stored index lets
    /// SetProcessFoods restore the selection.
    /// </summary>
    public void ReportSelect(int slot)
    {
        _curFoodButtonSelect = slot;
        for (int i = 0; i < foodButtons.Length; i++)
        {
            if (i == slot)
                foodButtons[i].Toggle();
            else
                foodButtons[i].Select(false);
        }

        ProcessorController.Instance.RefeshUIPanel();
    }

    /// <summary>
    /// A view is created only after the processor info accepts the food; otherwise nothing on
    /// screen changes.
    /// </summary>
    private void CreateNewProcess(int foodId, int slot)
    {
        TutorialManager.Instance.SetFinishCurrentAndNextState();
        int insertSlot = GetFreeSlot();
        if (insertSlot != -1)
        {
			bool status = _currentProcessorInfo.StartProcess(foodId, insertSlot);
			if(status){
				ProcessorProcessing processing = CreateNewFoodProcess(foodId, insertSlot);
				processing.gameObject.transform.position = foodButtons[slot].transform.position;

				TweenSimple.BeginByTime(processing.gameObject, processPossition[insertSlot], 0.5f, TweenSimple.EaseType.InQuad,
				                        StartProcess, new object[] {processing}, TweenSimple.CurveType.BezierCurve);

				ProcessorController.Instance.ReportStartProcess(foodId);
				SetProcessFoods();

				// Pages hold three slots, so insertSlot 4 goes to page (int)(4 / 3f) + 1 = 2.
				pageManager.GoTo((int) ((float) insertSlot/3) + 1);
			}
        }
        else
        {
            int level = DataLogic.GetLevelProcessor(_currentProcessorInfo.Id);

            // At level 3 only the generic full message is shown; lower levels format the message
            // with the current capacity level + 3.
            if (level == 3)
            {
                SSPopup.ShowPopup(Localization.instance.Get("processor_full_slot"));
            }
            else
            {
                string content = Localization.instance.Get("processor_full_slot_please_levelup");
                content = string.Format(content, level + 3);
                SSPopup.ShowPopup(content);
            }
        }
    }

    #endregion

    #region Instance finish process

    /// <summary>
    /// Holds the chosen slot between the confirm popup and its DoInstanceFinish callback; -1 means
    /// none.
    /// </summary>
    private int instance_slot = -1;

    /// <summary>
    /// Shows a confirm popup priced at the food's instant_done_ticket. An unknown food aborts the
    /// flow before any popup is shown.
    /// </summary>
    public void InstanceFinish(int foodId, int slot)
    {
        instance_slot = slot;

        DFood food = DFoodTable.GetFood(foodId);
        if (food == null)
            return;

        int ticket = food.instant_done_ticket;

        string title = Localization.instance.Get("processor_instance_finish_title");
        string content = Localization.instance.Get("processor_instance_finish_message");

        string character = "character_processor";
        GamePopup.ShowConfirm(title, content, character, "icon_ticket", ticket, DoInstanceFinish, null, null);
    }

    private void DoInstanceFinish(System.Object obj)
    {
        TutorialManager.Instance.SetFinishCurrentAndNextState();
        // The slot may have emptied while the popup was open, so it is checked again here.
        if (instance_slot == -1)
            return;

        if (_currentProcessorInfo.ProcessingInfos[instance_slot] == null)
            return;

        int foodId = _currentProcessorInfo.ProcessingInfos[instance_slot].footId;

        // On success, plays the grow effect over the slot view and finishes the info; otherwise it
        // shows the not-enough-ticket popup with the food's cost.
        if (DataLogic.FinishProcessingNow(foodId))
        {
            SoundManager.Instance.SE("se6");
            ProcessorController.Instance.PlayLookAt("GrowUp", processings[instance_slot].transform, 1.5f, new Vector3(0, 40, -2));
            _currentProcessorInfo.ProcessingInfos[instance_slot].FinishNow();
            if(!TutorialManager.Instance.IsRunningTutorial){
				GoogleAnalytics.SendEvent("Processor", "Instant process", string.Empty, foodId);
			}
        }
        else
        {
            var food = DFoodTable.GetFood(foodId);
            GamePopup.ShowNotEnoughtTicketPopup(food.instant_done_ticket);
        }
    }

    #endregion

    /// <summary>
    /// Detaches the view from its slot without returning it to the cache, so the caller owns it; an
    /// out-of-range slot or empty view yields null.
    /// </summary>
    public GameObject CutProcessings(int slot)
    {
        GameObject icon = null;

        if (processings != null && slot >= 0 && slot < processings.Length)
        {
            if (processings[slot] != null)
            {
                icon = processings[slot].gameObject;
            }
            processings[slot] = null;
        }
        return icon;
    }

    public void OnCloseClick()
    {
        // Routes through ProcessorClick with the shown id rather than hiding the window directly.
        ProcessorController.Instance.ProcessorClick(_currentProcessorInfo.Id);
    }

    public bool IsDraging()
    {
        return pageManager.IsMoving;
    }

    public int GetCurrentProcessorId()
    {
        if (_currentProcessorInfo != null)
        {
            return _currentProcessorInfo.Id;
        }
        // Returns 1 when no processor is bound.
        return 1;
    }

    public void SetDragablePad(bool canDrag)
    {
        pageManager.SetEnable(canDrag);
    }

    public void ResetToPad1()
    {
        pageManager.GoToInstantly(1);
    }
}
