/*
 * Runs the processor screen. It keeps processor info objects in a list sorted by id and shows them
 * four per page through the page manager. Each frame it updates the timers of the processors on
 * the current page, pushes progress to the open window, and sends random workers walking across
 * the scene. Buying or levelling up a processor plays a Build effect whose bone triggers
 * (crap_start, then build_end) drive the next steps. For a purchase, those steps create the
 * processor only after a second building effect ends. Worker ids move between the free list and
 * the running dictionary, and the left-side list flips when a walk finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ProcessorController : SSController
{
	/// <summary>
	/// Number of processors per page; used to count pages, to find a processor's page, and to find
	/// its slot within that page.
	/// </summary>
	private const int PAGE_SIZE = 4;
	/// <summary>
	/// Stand spot recorded for a worker that has not picked one; half of it (100) is also the
	/// smallest gap GetRandomPositon will split.
	/// </summary>
	private const float DEFAULT_POS = 200f;
	/// <summary>
	/// Minimum spacing between worker stand spots, and the inward shift for jumping workers beside
	/// a processor at a page edge.
	/// </summary>
	private const float DISTANCE_POS = 50f;
	/// <summary>
	/// Upper bound for the integer Random.Range in RandomWorkerRun, whose upper bound is exclusive:
	/// with 3, the range is (1, 3), so the next worker starts after 1 or 2 seconds.
	/// </summary>
	private int delayRun = 3;

	public GameObject processorPrefab;
	public CacheManager cacheManager;
	public PageManager pageManager;

	[SerializeField] private Transform slidingRoot;
	[SerializeField] private Transform effectRoot;
	[SerializeField] private Transform workerRoot;
	[SerializeField] private GameObject buttonShop;
	[SerializeField] private UIPanel panel;
	[SerializeField] private Camera camera2D;
	[SerializeField] private Transform foodsFlyRoot;
	[SerializeField] private GameObject processorGetObj;
	[SerializeField] private FixCloudLimitX[] limits;
	[SerializeField] private UnityEngine.GameObject eventObject;
	[SerializeField] private UISprite eventMessage;
	
	[SerializeField] private Transform leftOutPos;
	[SerializeField] private Transform rightOutPos;

	/// <summary>
	/// Ids of workers now on the left side; they enter from the left and exit right, and
	/// OnWorkerRunFinish flips membership after each walk.
	/// </summary>
	private List<int> personsInLeftSide;
	/// <summary>
	/// Ids RandomWorkerRun may pick; an id leaves this list when its walk starts and returns when
	/// it finishes.
	/// </summary>
	private List<int> freePersons;
	/// <summary>
	/// At most one active WorkerAction per worker id; AddToRunningList tears down an existing entry
	/// before replacing it.
	/// </summary>
	private Dictionary<int,WorkerAction> runningPersons;
	
	private DateTime nextRun; //Gio tiep theo se chay
	private float speed = 130f;
    private bool autoRun = true;

	/// <summary>
	/// Last chosen stand x for each worker, indexed by id minus 1 and measured without the page
	/// offset.
	/// </summary>
	private List<float> _personsPos;

	public ProcessorWindowController processorWindowController;

	/// <summary>
	/// Kept sorted by Id so page slices and the index passed to the window follow id order.
	/// </summary>
	private List<ProcessorProcessorInfo> processors;

    private ProcessorProcessorInfo currentProcessor;

	private int currentPage;
	/// <summary>
	/// Upper bound for the random stay count (1 to stayLoop) in RandomWorkerRun.
	/// </summary>
	private int stayLoop = 3;
	private int jumpNumber = 3;
	/// <summary>
	/// Id of the processor being bought or levelled up; the bone-trigger handlers and
	/// FinishBuyProcessor read it after the animation ends.
	/// </summary>
	private int buyProcessorId = 1;

	/// <summary>
	/// Build and building effect instances are held so that the build_end handlers can destroy
	/// them.
	/// </summary>
	private GameObject build;
	private GameObject building;

	private static ProcessorController _instance;

	public static ProcessorController Instance {
		get {
			return ProcessorController._instance;
		}
	}

	/// <summary>
	/// Hides the shop button only when every processor in the table is bought and the levels of ids
	/// 1 through the table count add up to count times 3; for example, five processors at level 3
	/// sum to 15.
	/// </summary>
	private void ShowHideButtonShop() {
		bool isBoughtAll = DataLogic.GetBoughtProcessors().Count == DProcessorTable.Count();
		bool isMaxLevelAll = false;
		if (isBoughtAll) {
			int totalProcessor = DProcessorTable.Count();
			int totalLevel = 0;
			for (int i = 1; i <= totalProcessor; i++) {
				totalLevel += DataLogic.GetLevelProcessor(i);
			}
			if (totalLevel == totalProcessor * 3) {
				isMaxLevelAll = true;
			}
		}
		this.buttonShop.SetActive (!isMaxLevelAll);
	}

	/// <summary>
	/// The singleton is set before loading, and the shop button state is computed from the loaded
	/// data.
	/// </summary>
	private void Awake ()
	{
		ProcessorController._instance = this;
		this.processors = new List<ProcessorProcessorInfo> ();
		this.Load ();
		ShowHideButtonShop ();
	}

	private void OnDisable ()
	{
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowTabMenu (true);
		}
	}

	/// <summary>
	/// Resets the screen each time it is shown. The page count comes from the current processors,
	/// and worker 1 starts on the left. nextRun is set to now, so the first random worker starts on
	/// the next Update.
	/// </summary>
	public override void Set (object data)
	{
		processorWindowController.HideNow ();
		panel.Refresh ();
		currentProcessor = null;
		RefreshPageNumber (processors.Count);
        TutorialManager.Instance.NextState();
        personsInLeftSide = new List<int> {1};
		// Must follow RefreshPageNumber because the worker count depends on MaxPage.
		SetPersonsFreeID ();
        runningPersons = new Dictionary<int,WorkerAction> ();
        nextRun = GameTime.Now;
		autoRun = true;
		Talker.CloseAll ();
		// One worker may talk while the window is closed; ProcessorClick sets this to 0 while the
		// window is open.
		Talker.MaxTalk = 1;
		panel.Refresh ();

		if(slidingRoot != null)
		{
			SlidingRoot sliding = slidingRoot.GetComponent<SlidingRoot>();
			if(sliding != null)
			{
				sliding.MoveToOriginalPosition();
			}
		}

		GoogleAnalytics.SendViewScreen ("Processor");
	}

	/// <summary>
	/// Worker count grows with pages: 1 page gives 3 workers, 2 pages give 6, and more give 7. All
	/// stand spots reset to DEFAULT_POS. runningPersons is not touched, so callers with workers
	/// still walking must remove those ids from the free list themselves.
	/// </summary>
	private void SetPersonsFreeID() {
		if(this.pageManager.MaxPage == 1)
		{
			this.freePersons = new List<int>{1,2,3};
			this._personsPos = new List<float>(){DEFAULT_POS, DEFAULT_POS, DEFAULT_POS};
		}
		else if(this.pageManager.MaxPage == 2)
		{
			this.freePersons = new List<int> {1,2,3,4,5,6};
			this._personsPos = new List<float>(){DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS};
		}else {
			this.freePersons = new List<int> {1,2,3,4,5,6,7};
			this._personsPos = new List<float>(){DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS, DEFAULT_POS};
		}
	}

    /// <summary>
    /// Only processors on the current page are updated. The call comes before the || so every
    /// processor still updates after one reports a change, and at most one page reload follows.
    /// </summary>
    public void UpdateInfo()
	{
		bool needUpdateView = false;
		List<ProcessorProcessorInfo> onScreen = this.GetProcessorInfo(this.pageManager.CurrentPage, PAGE_SIZE);
		foreach (ProcessorProcessorInfo processor in onScreen)
		{
			needUpdateView = processor.UpdateInfo() || needUpdateView;
			if (processor == currentProcessor)
			{
				// For the selected processor, sends the remaining time of each non-empty slot to
				// the window.
				for (int i = 0; i < Global.PROCESSOR_MAX_PROCESSING; i++)
				{
					if (currentProcessor.ProcessingInfos[i] != null && ProcessorWindowController.Instance != null)
					{
						ProcessorWindowController.Instance.UpdateProgress(currentProcessor, i, currentProcessor.ProcessingInfos[i].Remain);
					}
				}
			}
		}
		if (needUpdateView)
		{
			this.pageManager.ReloadCurrentPage();
		}
	}

	void UpdateEvent() {
		this.ShowEventObject (EventData.Instance.IsInEvent ());
	}

	// detect worker
	private void Update()
	{
		UpdateInfo();
        // RandomWorkerRun moves nextRun forward even when no worker is free, so failed attempts
        // are also spaced out.
        if (GameTime.Now > nextRun && autoRun) {
			RandomWorkerRun();
        }
		UpdateEvent ();
	}

	/// <summary>
	/// Returns the earliest endTime among slots in the Progressing state across all processors, or
	/// DateTime.MaxValue when there are none.
	/// </summary>
	public DateTime GetNearlessCompleteProcessing()
	{
		DateTime time = DateTime.MaxValue;
		if (this.processors != null)
		{
			foreach (ProcessorProcessorInfo processor in this.processors)
			{
				foreach (ProcessorProcessingInfo processing in processor.ProcessingInfos)
				{
					if (processing !=null && processing.State == ProcessorProcessingInfo.STATE.Progressing && processing.endTime < time)
					{
						time = processing.endTime;
					}
				}
			}
		}
		return time;
	}

	/// <summary>
	/// The list index i, not the id, goes to the window. When the window opens, paging is disabled
	/// and all talk is closed. When it closes, the selection clears and one talker is allowed
	/// again.
	/// </summary>
	public void ProcessorClick(int processorId)
	{
		this.processorWindowController.ResetToPad1();
		for (int i = 0; i < this.processors.Count; i++)
        {
            if (processors[i].Id == processorId) {
                this.currentProcessor = this.GetProcessorInfo(processorId);
				bool isShow = this.processorWindowController.ToogleView(this.currentProcessor, i);
				if(!isShow)
				{
					this.currentProcessor = null;
				}
                this.pageManager.SetEnable(!isShow);
				this.panel.Refresh();
				if(isShow)
				{
					Talker.CloseAll();
					Talker.MaxTalk = 0;
				}else {
					Talker.MaxTalk = 1; // da chay
				}
                return;
            }
		}
	}

	/// <summary>
	/// Pages are 1-based; for example, page 2 with size 4 and six processors gives indices 4 and 5.
	/// A page outside the list gives an empty list.
	/// </summary>
	public List<ProcessorProcessorInfo> GetProcessorInfo(int page, int size)
	{
		List<ProcessorProcessorInfo> onPages = new List<ProcessorProcessorInfo>();
		int startIndex = (page - 1) * size;
		int endIndex = startIndex + size;
		if(startIndex >= 0 && startIndex < this.processors.Count)
		{
			endIndex = Math.Min (endIndex, this.processors.Count);
			for (int i = startIndex; i < endIndex; i++) {
				onPages.Add(this.processors[i]);
			}
		}
		return onPages;
	}

    /// <summary>
    /// Linear search by id; returns null when the id is not loaded.
    /// </summary>
    private ProcessorProcessorInfo GetProcessorInfo(int processorId)
    {
        for (int i = 0; i < this.processors.Count; i++)
        {
            if (this.processors[i].Id == processorId)
            {
                return processors[i];
            }
        }
        return null;
    }

	// ham show popup mua processor
	private void OnButtonShopClick()
	{
		ShowShopPopup ();
	}

	public void ShowShopPopup()
	{
		if(SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowPopup("ProcessorBuyPanel",this.gameObject,this);
		}
	}

	public void Load()
	{
		LoadProcess();
	}

    /// <summary>
    /// With nothing bought, records processor 1 as bought and creates it without restoring
    /// processing; otherwise each bought id is created and its saved processing restored.
    /// </summary>
    private void LoadProcess()
    {
        List<int> boughtprocessor = DataLogic.GetBoughtProcessors();

        if (boughtprocessor.Count == 0) {
            DataLogic.BuyProcessor(1, 0);
            this.CreateProcessor(1);
        } else {

            foreach (int id in boughtprocessor)
            {
                ProcessorProcessorInfo proinfo = this.CreateProcessor(id);
                proinfo.LoadPrevProcessing();
            }
        }
    }

	/// <summary>
	/// Places two jumping workers 110 to each side of the processor's slot, 30 lower and 5 nearer
	/// in z. On the first slot of a page (id % 4 == 1), the left worker moves 50 right. On the last
	/// slot (id % 4 == 0), the right worker moves 50 left. Example: id 5 is slot 0 on page 2, so
	/// the left worker's x is the start x + 640 - 110 + 50. Worker 2 is turned 180 degrees on y.
	/// </summary>
	public void OnPreBuildProcess(int processorId)
	{
		RefreshPageNumber (processorId);
		Vector3 offset = new Vector3 (0, -30f, -5f);
		Vector3 sizeOfProcessor = new Vector3 (110, 0, 0);
		Vector3 localPosInPage = GetProcessorLocalPosInPage (processorId);
		Vector3 lastPosLeftPos = localPosInPage + offset - sizeOfProcessor;
		if(processorId % PAGE_SIZE == 1) {
			lastPosLeftPos.x += DISTANCE_POS;
		}
		CreateJumpWorker (1, lastPosLeftPos, new Vector3 (0, 0, 0), leftOutPos.localPosition);
		Vector3 lastPosRightPos = localPosInPage + offset + sizeOfProcessor;
		if(processorId % PAGE_SIZE == 0) {
			lastPosRightPos.x -= DISTANCE_POS;
		}
		CreateJumpWorker (2, lastPosRightPos, new Vector3 (0, 180f, 0), rightOutPos.localPosition);
	}

	/// <summary>
	/// Chains three actions: a stay, then jumpNumber jumps, then a walk to outPos. The worker
	/// leaves the free list and replaces any running worker with the same id.
	/// </summary>
	private void CreateJumpWorker(int workerId, Vector3 initPos, Vector3 initRotation, Vector3 outPos)
	{
		List<WAction> actions = new List<WAction> ();
		WAction stayDelayAction = new WAction (Worker.State.Stay, 1, false, Vector3.zero, 0, 2);
		actions.Add (stayDelayAction);
		WAction actJumpLoop = new WAction (Worker.State.Jump, this.jumpNumber, false, new Vector3 (), 500f);
		actions.Add (actJumpLoop);
		WAction goOut = new WAction (Worker.State.Walk, -1, true, outPos, speed);
		actions.Add (goOut);
		
		GameObject instance = Global.gameCacheCtrl.GetInstanceObject("WorkerAction");
		instance.transform.parent = this.workerRoot;
		instance.transform.localScale = Vector3.one;
        instance.transform.localPosition  = initPos;
		WorkerAction workerController = instance.GetComponent<WorkerAction>();
		workerController.Set(workerId, actions);
        workerController.SetLocalEulerAngles(initRotation);
		// On finish, the id returns to the free list and its side flips.
		workerController.onFinish += this.OnWorkerRunFinish;
		workerController.StartNow();
		Talker talker = instance.GetComponent<Talker> ();
		if (talker != null) {
			talker.Stop();
		}
		freePersons.Remove(workerId);
		this.AddToRunningList(workerId,workerController);
	}

	// Xayra ra khi click mua thanh cong
	public void OnBuyProcessorSuccess(int id)
	{
        SoundManager.Instance.SE("se15");
		this.buyProcessorId = id;
		// Counts one more processor than exists because the new one is created only in
		// FinishBuyProcessor, after the build animation.
		this.RefreshPageNumber(this.processors.Count + 1);
		this.pageManager.GoTo (this.pageManager.MaxPage);
		this.BuildProcess (id);
		SetPersonsFreeID ();
		// The free list is rebuilt from scratch, so ids still walking are removed again to avoid
		// starting a second copy of a worker.
		freePersons.RemoveAll(runningPersons.ContainsKey);
    }

	// Xayra ra khi click nâng cấp thanh cong
	public void OnLevelupProcessorSuccess(int id)
	{
		SoundManager.Instance.SE("se15");
		this.buyProcessorId = id;
		this.LevelupProcess(id);
		// Page of the processor, e.g. id 5 gives 4 / 4 + 1 = 2.
		int page = (id - 1) / PAGE_SIZE + 1;
		this.RefreshPageNumber(this.processors.Count);
		this.pageManager.GoTo (page);

		ProcessorProcessorView view = this.GetProcessorFromId (id);
		view.HideAllStars ();
		ShowHideButtonShop ();
	}

	/// <summary>
	/// Called by OnBuildingEvent at the end of the purchase animation. It creates the processor for
	/// buyProcessorId, refreshes the pages and shop button, and shows the completion popup at 100
	/// percent collected. Random workers resume after 5 seconds.
	/// </summary>
	public void FinishBuyProcessor()
	{
		int mid = this.buyProcessorId;
		this.CreateProcessor(mid);
		this.pageManager.ReloadAll();

		ShowHideButtonShop ();

		int percentCollectedProcessor = DataLogic.ProcessorCollectedProgress();
		if(percentCollectedProcessor == 100)
		{
			GamePopup.ShowCompletedPopup(Global.NoteTab.Processor, "processor");
		}

		this.nextRun = GameTime.Now.AddSeconds (5);
		this.autoRun = true;

		//tao su kien dinh gia
		if (mid == 2){
			EtceteraAndroid.askForReviewNow(Localization.instance.Get("ask_review_title"),
			                                Localization.instance.Get("ask_review_message"), 
			                                false);
			EtceteraAndroid.askForReview (10, 24, 24, Localization.instance.Get("ask_review_title"),
			                              Localization.instance.Get("ask_review_message"), 
			                              false);
		}else if (mid == 5){
			// set time special exchange only for processor 5
			ExchangeManager.Instance.SetupSpecialExchange();
		}
	}
	/// <summary>
	/// Membership is tested with ProcessorProcessorInfo's own equality. The constructed instance is
	/// returned whether or not it was added.
	/// </summary>
	private ProcessorProcessorInfo CreateProcessor(int Id)
	{
		ProcessorProcessorInfo pProcessor = new ProcessorProcessorInfo(Id);
		if (!this.processors.Contains(pProcessor))
		{
			this.processors.Add(pProcessor);
			// Re-sorting after each add keeps id order for paging and slot positions.
			this.processors.Sort((ProcessorProcessorInfo p1, ProcessorProcessorInfo p2) => {
				return p1.Id.CompareTo(p2.Id);
			});
		}
		return pProcessor;
	}
	
	public List<ProcessorProcessorInfo> Processors
	{
		get
		{
			return this.processors;
		}
	}

	public void ReportStartProcess(int foodId)
    {
        
		// Clears the food's new flag before reloading pages.
		DataLogic.SetNewInProcessor(foodId, false); // Remove nhung food đã từng xuất hiện trên processor
		this.pageManager.ReloadAll();
    }

    public void ReportCompleted(int foodId)
    {
        SoundManager.Instance.SE("se10");
    }
    
    // User click button 'Tăng tốc' in Processor window
    public void HUD_FinishNow()
	{
		if (this.currentProcessor != null)
		{
			this.currentProcessor.HUD_FinishNow();
		}
	}

	public int CountCompletedFood()
	{
		int count = 0;
		foreach (ProcessorProcessorInfo proc in processors) {
			count += proc.CountCompletedFood();
		}
		return count;
	}

	public void PreDrag (SIDE direction)
	{
		processorWindowController.PreDrag ();
	}

	/// <summary>
	/// Returns the latest endTime among Progressing slots, but never a time earlier than now;
	/// returns now if nothing is running.
	/// </summary>
	public DateTime GetTimeWhenAllProcessingComplete()
	{
		DateTime time = GameTime.Now;
		if (processors == null) {
			return time;
		}

		foreach (ProcessorProcessorInfo processor in this.processors)
		{
			foreach (ProcessorProcessingInfo processing in processor.ProcessingInfos)
			{
                if (processing != null && processing.State == ProcessorProcessingInfo.STATE.Progressing && processing.endTime > time)
                {
					time = processing.endTime;

                }
			}
		}
		return time;
	}

	/// <summary>
	/// Acts only while the window is hidden. For each completed slot, the food id is read before
	/// GetFoodAfterProcess clears the slot. A result of -2 or a positive value cuts and flies the
	/// food, with the food id passed as the excepted id only for -2. After the loop, one extra
	/// effect plays on the last food object cut.
	/// </summary>
	public void GetAllCompletedFoods(ProcessorProcessorView processorView, int processorId)
	{
		if (!this.processorWindowController.IsHiding) {
			return;
		}

		SoundManager.Instance.SE("se11");

		ProcessorProcessorInfo processor = this.GetProcessorInfo (processorId);
		List<int> fromIndexs = processor.GetCompletedFoodIndexs();
		
		GameObject foodObject = null;
		foreach (int fromIndex in fromIndexs) {
			int foodId = processor.ProcessingInfos[fromIndex].footId;
			int afterFoodId = this.GetFoodAfterProcess(processorId, foodId, fromIndex);
			
			if(afterFoodId == -2 || afterFoodId > 0) {
				foodObject = processorView.CutFood(foodId);
				if(foodObject != null) {
					int exceptFoodId = afterFoodId == -2? foodId : -1;
					FoodFly.BeginObj (exceptFoodId, foodObject, 0.6f, "GetSmokeEffect");
					this.Play("ProcessorGet",foodObject.transform, 1.5f);
				}
			}
		}
		if(foodObject != null) {
			this.Play("ProcessorGet",foodObject.transform, 1.5f, new Vector3(0, 0 ,0));
		}
		this.Reload ();
	}

    /// <summary>
    /// Returns -1 when the food is missing from the table, or when storage is full (shows the
    /// warehouse popup), and the slot is kept. Any other result from AddFoodNoShowBonus clears the
    /// slot and is returned. Callers animate only for -2 or positive values.
    /// </summary>
    public int GetFoodAfterProcess(int processorId, int foodId, int slot)
	{
		DFood food = DFoodTable.GetFood(foodId);
		if (food == null)
		{
			return -1;
		}

		int error = DataLogic.AddFoodNoShowBonus (food.id, food.done_process_quantity);
		if (error == -1)
		{
			GamePopup.ShowFullWareHouse ();
			return error;
		}
		ProcessorProcessorInfo processor = this.GetProcessorInfo(processorId);
		processor.ProcessingInfos[slot] = null;
		this.ReportGetFood (foodId);
		return error;
	}

	/// <summary>
	/// Same collection as GetAllCompletedFoods but for one window slot. FoodFly is given UpdateView
	/// and this object as its callback target.
	/// </summary>
	public int GetFoodInWindow(int processorId, int foodId, int slot)
	{
        int error = GetFoodAfterProcess(processorId, foodId, slot);
	    if (error == -2 || error > 0)
		{
			GameObject foodObject = processorWindowController.CutProcessings (slot);
			if(foodObject != null) {
			    int exceptFoodId = error == -2 ? foodId : -1;
                FoodFly.BeginObj(exceptFoodId, foodObject, 0.7f, "GetSmokeEffect", "UpdateView", this.gameObject);
				this.Play("ProcessorGet",foodObject.transform, 1.5f);
			}
		}
		this.Reload ();

		return error;
	}

	/// <summary>
	/// Plays the get animation and refreshes the window's foods when it is active.
	/// </summary>
	private void UpdateView()
	{
		processorGetObj.animation.Play ("ProcessorGet");
		if(processorWindowController.gameObject.activeSelf) {
			processorWindowController.SetProcessFoods();
		}
	}

	/// <summary>
	/// Reloads every page and, if the window is active, its processing slots.
	/// </summary>
	public void Reload()
	{
		this.pageManager.ReloadAll ();
		if(processorWindowController.gameObject.activeSelf) {
			processorWindowController.SetProcessingFoods();
		}
	}

	public void ReportGetFood(int foodId)
	{
	}

	void OnGoWareHouseClick ()
	{
		if (SSSceneManager.Instance != null) {
			SSSceneManager.Instance.ShowSceneLevel0("WareHousePanel", this.gameObject, "bgm4", null);
		}
	}

	void PrevPage() {
		this.pageManager.PrevPage ();
	}
	
	void NextPage ()
	{
		this.pageManager.NextPage ();
	}

	/// <summary>
	/// Rounds count / 4 up: 5 processors give 1 remainder 1, so 2 pages; 8 give 2 pages; 0 gives 0.
	/// Paging is re-enabled, and each cloud limit is updated.
	/// </summary>
	private void RefreshPageNumber (int processorCount)
	{
		int norm = processorCount / PAGE_SIZE;
		int remain = processorCount % PAGE_SIZE;
		this.pageManager.MaxPage = remain == 0 ? norm : norm + 1;
		this.pageManager.SetEnable (true);
		foreach (FixCloudLimitX limit in this.limits)
		{
			limit.FixPage(this.pageManager.MaxPage);
		}
	}

	/// <summary>
	/// Bone triggers from the Build effect arrive at OnBuildEvent on this object.
	/// </summary>
	private void BuildProcess(int id) {
		this.build = this.CreateEffect ("Build", this.GetProcessorLocalPosInPage (id));
		this.build.transform.localPosition += new Vector3 (0, 0, -3);
		UserTriggerDelegate.RegBoneTrigger (this.build, this.gameObject, "OnBuildEvent");
	}

	/// <summary>
	/// Tags are lowercased before matching. crap_start plays a one-second Crap effect offset by (0,
	/// 19, 10). build_end replaces the Build effect with Smoke and an effect named from the id
	/// padded by StringUtil.AddZeroChar to width 3. That second effect's own build_end goes to
	/// OnBuildingEvent.
	/// </summary>
	private void OnBuildEvent(string tag) {
		tag = tag.ToLower ();
		switch (tag) {
		case "crap_start":
			Vector3 posCrapEffect = this.GetProcessorLocalPosInPage (this.buyProcessorId);
			posCrapEffect += new Vector3(0,19,10);
			this.PlayEffect ("Crap", posCrapEffect, 1);
			break;
		case "build_end":
			this.cacheManager.DestroyHard(this.build, 0);
			this.PlayEffect("Smoke", this.GetProcessorLocalPosInPage (this.buyProcessorId), 1);
			string pStringId = StringUtil.AddZeroChar (this.buyProcessorId, 3);
			this.building = this.CreateEffect (pStringId, this.GetProcessorLocalPosInPage (this.buyProcessorId));
			UserTriggerDelegate.RegBoneTrigger(building, this.gameObject, "OnBuildingEvent");
			break;
		}
	}

	private void OnBuildingEvent(string tag) {
		tag = tag.ToLower ();
		if (tag == "build_end") {
			this.cacheManager.DestroyHard (this.building, 0);
			this.FinishBuyProcessor();
		}
	}

	/// <summary>
	/// Takes a pooled instance under effectRoot; the caller is responsible for destroying it.
	/// </summary>
	private GameObject CreateEffect(string name, Vector3 pos) {
		GameObject instance = this.cacheManager.GetInstanceObject(name);
		instance.transform.parent = this.effectRoot;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = pos;
		return instance;
	}

	/// <summary>
	/// Pages are laid side by side 640 apart. Example: id 6 gives slot 1 on page index 1, so x =
	/// start x + PROCESSOR_PROCESSOR_DISTANCE + 640.
	/// </summary>
	private Vector3 GetProcessorLocalPosInPage(int processId) {
		int index = (processId-1) % PAGE_SIZE;
		int parentIndex = (processId-1)/PAGE_SIZE;
		Vector3 proLocalPos = Global.PROCESSOR_PROCESSOR_START_POS;
		proLocalPos.x += index * Global.PROCESSOR_PROCESSOR_DISTANCE + parentIndex*640;
		return proLocalPos;
	}

	/// <summary>
	/// Like CreateEffect, but the instance is destroyed after timeLife seconds.
	/// </summary>
	private void PlayEffect(string name, Vector3 possision ,float timeLife) {
		GameObject instance = this.cacheManager.GetInstanceObject(name);
		instance.transform.parent = this.effectRoot;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = possision;
		this.cacheManager.DestroyHard(instance, timeLife);
	}

	/// <summary>
	/// Puts the effect at fromTransform under the same parent, adds the offset, and stops then
	/// plays each particle system so a pooled instance restarts. It is destroyed after timeLife.
	/// </summary>
	public void Play(string effectName, Transform fromTransform, float timeLife, Vector3 offsetPos = default(Vector3))
	{
		GameObject banner = this.cacheManager.GetInstanceObject(effectName);
		ParticleSystem[] paras = banner.GetComponentsInChildren<ParticleSystem> ();
		TransUtil.ResetTransform (banner.transform, fromTransform.parent, fromTransform);
		banner.transform.localScale = new Vector3 (1f, 1f, 1f);
		banner.transform.localPosition += offsetPos;
        foreach (ParticleSystem para in paras)
		{
			para.Stop();
            para.Play();
		}
		this.cacheManager.DestroyHard(banner, timeLife);
	}

	/// <summary>
	/// Same as Play, but adds a LookAtCamera facing camera2D the first time a pooled instance lacks
	/// one.
	/// </summary>
	public void PlayLookAt(string effectName, Transform fromTransform, float timeLife, Vector3 offsetPos = default(Vector3))
	{
		GameObject banner = this.cacheManager.GetInstanceObject(effectName);
		LookAtCamera look = banner.GetComponent<LookAtCamera> ();
		if (look == null) {
			look = banner.AddComponent<LookAtCamera>();
			look.SetCamera(camera2D);
		}
		ParticleSystem[] paras = banner.GetComponentsInChildren<ParticleSystem> ();
		TransUtil.ResetTransform (banner.transform, fromTransform.parent, fromTransform);
		banner.transform.localScale = new Vector3 (1f, 1f, 1f);
		banner.transform.localPosition += offsetPos;
        foreach (ParticleSystem para in paras)
		{
			para.Stop();
            para.Play();
		}
		this.cacheManager.DestroyHard(banner, timeLife);
    }

	public void RandomWorkerRun ()
	{
		// The next run is scheduled first, so an early return still waits a full delay.
		nextRun = GameTime.Now.AddSeconds (UnityEngine.Random.Range (delayRun / 3, delayRun));
		if (freePersons == null || freePersons.Count <= 0) {
			return;
		}
		List<WAction> actions = new List<WAction> ();

		int wIndex = freePersons[UnityEngine.Random.Range(0,freePersons.Count)];

		bool isLeft = personsInLeftSide.Contains (wIndex);
		Worker.State state = Worker.State.Walk;

		// Workers at level 2 or 4 have a 50 percent chance to use Work instead of Walk, which also
		// skips the stand-spot detour.
		DLevelWorker info = DataLogic.GetCurrentLevelWoker (wIndex);
		if (info.level == 2 || info.level == 4) {
			int seed = UnityEngine.Random.Range (0, 2);
			if (seed == 1) {
				state = Worker.State.Work;
			}
		}

		// Each worker gets its own depth, e.g. worker 2 sits at z = -6.
		Vector3 lastPos = new Vector3 (0, 0, -wIndex * 3);
		if (state == Worker.State.Walk) {
			bool goRandom = UnityEngine.Random.Range (0, 2) == 1;
			// With 50 percent chance, the worker first walks to a spaced stand spot on the current
			// page. It then works or stays there for 1 to stayLoop loops.
			if (goRandom) {
				Vector3 pos = this.leftOutPos.localPosition;
				float lastPosX = this.GetRandomPositon(wIndex-1);
				this._personsPos[wIndex-1] = lastPosX;
				pos.x = lastPosX + (pageManager.CurrentPage-1)*640;
				pos += lastPos;
				WAction goRandomAct = new WAction(state, 1, true, pos, speed);
				actions.Add(goRandomAct);
				Worker.State stateRandom = UnityEngine.Random.Range (0, 2) == 1? Worker.State.Work : Worker.State.Stay;
				int stayTimeRandom = UnityEngine.Random.Range (1, (this.stayLoop + 1));
				WAction stayAct = new WAction(stateRandom, stayTimeRandom, false, new Vector3(), 500f);
				actions.Add(stayAct);
			}
		}

		// Exits to the side opposite the one it starts from.
		Vector3 pos2 = isLeft ? this.rightOutPos.localPosition : this.leftOutPos.localPosition;
		pos2 += lastPos;
		WAction goOut = new WAction (state, 1, true, pos2, speed);
		actions.Add (goOut);
		
		GameObject instance = Global.gameCacheCtrl.GetInstanceObject("WorkerAction");
		instance.transform.parent = this.workerRoot;
		instance.transform.localScale = Vector3.one;
		instance.transform.localPosition = isLeft ? this.leftOutPos.localPosition + lastPos : this.rightOutPos.localPosition + lastPos;
		WorkerAction workerController = instance.GetComponent<WorkerAction>();
		workerController.Set(wIndex, actions);
		workerController.onFinish += this.OnWorkerRunFinish;
		workerController.StartNow();
		Talker talker = instance.GetComponent<Talker> ();

		bool isTalk = UnityEngine.Random.Range (0, 2) == 1;

		if (isTalk) {
			// Integer Random.Range gives 2 to 5 talks.
			float talkTimesRamdom = UnityEngine.Random.Range (2, 6);
			talker.SetTimer (10f, 4f, 4f, talkTimesRamdom);
			talker.SetMsgList (DTalkingTable.GetTalkings (wIndex));
			talker.StartNow ();
			talker.HackScale (Vector3.one);
		} else {
			talker.Stop();
		}
		freePersons.Remove(wIndex);
		this.AddToRunningList(wIndex,workerController);
	}

	/// <summary>
	/// Tries a random x in [-200, 200] and accepts it if it is at least 50 away from both sorted
	/// neighbours. The bounds -250 and 250 lie outside that range, so a neighbour always exists on
	/// each side. Otherwise it returns the midpoint of the first gap of at least 100. Example: a
	/// try of 190 beside spots at 200 fails, and the gap from -250 to 190 gives -30. If no gap
	/// qualifies, the rejected try is returned.
	/// </summary>
	private float GetRandomPositon(int wid) {
		float pos = UnityEngine.Random.Range (-200f, 200f);
		List<float> ps = new List<float> (this._personsPos);
		ps [wid] = pos;
		ps.Add (-250);
		ps.Add (250);
		ps.Sort ();
		int index = ps.FindIndex(new Predicate<float>((item) => {return item == pos;}));
		if (pos >= ps [index - 1] + DISTANCE_POS && pos <= ps [index + 1] - DISTANCE_POS) {
			return pos;
		}

		int tmpIndex = -1;
		for(int k = 1; k < ps.Count;k++) {
			if(Mathf.Abs(ps[k]-ps[k-1]) >= DEFAULT_POS/2) {
				tmpIndex = k;
				break;
			}
		}
		if (tmpIndex >= 0) {
			pos = Mathf.Abs(ps[tmpIndex]-ps[tmpIndex-1])/2f + ps[tmpIndex-1];
		}

		return pos;
	}

	/// <summary>
	/// A replaced worker is destroyed and unsubscribed, so its finish cannot free the new worker's
	/// id.
	/// </summary>
	private void AddToRunningList (int wid, WorkerAction worker)
	{
		if (!this.runningPersons.ContainsKey (wid)) {
			this.runningPersons.Add (wid, worker);
		} else {
			this.runningPersons[wid].DestroyAll();
			this.runningPersons[wid].onFinish -= this.OnWorkerRunFinish;
			this.runningPersons.Remove (wid);
			this.runningPersons.Add (wid, worker);
		}
	}

	/// <summary>
	/// The id must be between 1 and the _personsPos size, since its stand spot is reset at id minus
	/// 1. The side flips on every finish, whether or not the worker was running.
	/// </summary>
	private void OnWorkerRunFinish (int id)
	{
		if (this.runningPersons.ContainsKey (id) && this.runningPersons[id] != null) {
			this.runningPersons[id].DestroyAll();
			this.runningPersons[id].onFinish -= this.OnWorkerRunFinish;
		}
		if (!this.freePersons.Contains (id)) {
			this._personsPos[id-1] = DEFAULT_POS;
			this.freePersons.Add (id);
		}
		this.runningPersons.Remove (id);
		if (this.personsInLeftSide.Contains (id)) {
			this.personsInLeftSide.Remove (id);
		} else {
			this.personsInLeftSide.Add (id);
		}
	}

	private void Log(string tag)
	{
        string text = tag + ": freePersons: ";
		for(int i=0;i < freePersons.Count;i++) {
			text = text + freePersons[i] + " ";
		}
		text += "; runningPerson: ";
		foreach(var kv in runningPersons) {
			text = text + kv.Key+ " ";
		}

		Debug.Log(text);
	}

	private void OnFinishHidePanel()
	{
		this.SetLevelAllProcessors ();
		this.FreeAllPerson (false);
		this.processorWindowController.HideNow ();
		if (GamePanelController.Instance != null)
		{
			GamePanelController.Instance.CaculateProcessorNotify();
		}
	}

	/// <summary>
	/// Keys are copied first so teardown runs over a fixed snapshot. The free list is then rebuilt
	/// for the current page count, and isAutoRunNext decides whether random runs continue.
	/// </summary>
	public void FreeAllPerson (bool isAutoRunNext = true)
	{
		int[] pids = new int[this.runningPersons.Count];
		this.runningPersons.Keys.CopyTo(pids,0);
		foreach(int pid in pids) {
			if(runningPersons[pid] != null) {
				runningPersons[pid].DestroyAll();
				runningPersons[pid].onFinish -= this.OnWorkerRunFinish;
			}
		}
		this.runningPersons.Clear ();
		this.SetPersonsFreeID ();
		this.autoRun = isAutoRunNext;
	}

	public void AutoRunPerson (bool isAuto)
	{
		autoRun = isAuto;
	}

	public void RefeshUIPanel()
	{
		panel.Refresh ();
	}

	/// <summary>
	/// Paging works only while focused and while the processor window is not showing.
	/// </summary>
	private void OnFocus (bool isFocus)
	{
		bool isShowProcessor = processorWindowController.IsShowing;
		bool isEnable = !isShowProcessor && isFocus;
		pageManager.SetEnable (isEnable);
	}
	/// <summary>
	/// The controller is kept alive after the panel hides.
	/// </summary>
	public override bool IsDestroyAfterHide ()
	{
		return false;
	}

	/// <summary>
	/// Scans every ProcessorProcessorView in the scene; returns null if none has the id.
	/// </summary>
	private ProcessorProcessorView GetProcessorFromId (int id)
	{
        UnityEngine.Object[] objs = FindObjectsOfType(typeof(ProcessorProcessorView));
		foreach (object obj in objs)
		{
			ProcessorProcessorView view = (ProcessorProcessorView)obj;
			if (view.Id == id)
			{
				return view;
			}
		}
		return null;
	}

	public void SetLevelAllProcessors()
	{
        UnityEngine.Object[] objs = FindObjectsOfType(typeof(ProcessorProcessorView));
        foreach (object obj in objs)
		{
			ProcessorProcessorView view = (ProcessorProcessorView)obj;
			view.SetLevel();
		}
	}

	/// <summary>
	/// Uses the same Build effect as a purchase, but its triggers go to OnLevelupEvent, which
	/// creates no processor.
	/// </summary>
	private void LevelupProcess(int id) {
		this.build = this.CreateEffect ("Build", this.GetProcessorLocalPosInPage (id));
		this.build.transform.localPosition += new Vector3 (0, 0, -3);
		UserTriggerDelegate.RegBoneTrigger (this.build, this.gameObject, "OnLevelupEvent");
	}
	
	/// <summary>
	/// build_end destroys the Build effect and plays the level-up effect on the processor's view.
	/// </summary>
	private void OnLevelupEvent(string tag) {
		tag = tag.ToLower ();
		switch (tag) {
		case "crap_start":
			Vector3 posCrapEffect = this.GetProcessorLocalPosInPage (this.buyProcessorId);
			posCrapEffect += new Vector3(0,19,10);
			this.PlayEffect ("Crap", posCrapEffect, 1);
			break;
		case "build_end":
			this.cacheManager.DestroyHard(this.build, 0);
			ProcessorProcessorView view = this.GetProcessorFromId(buyProcessorId);
			view.PlayLevelupEffect();
			break;
		}
	}
	
	private void OnLevelupBuildingEvent(string tag) {
		tag = tag.ToLower ();
		if (tag == "build_end") {
		}
	}

	/// <summary>
	/// Runs every frame from UpdateEvent. The half-time event shows the double-speed sprite; any
	/// other type shows the 2x label.
	/// </summary>
	private void ShowEventObject(bool isShow)
	{
		eventObject.SetActive (isShow);
		eventMessage.spriteName = EventData.Instance.getEventType() == EventData.EVENT_HALF_TIME ? "event_doublespeed" : "label_farm_2x";
		eventMessage.MakePixelPerfect ();
	}

	private void OnEventObjectClick ()
	{
		GamePopup.ShowEventPopup (this.OnEventImageClick);
	}

	/// <summary>
	/// Opens the event link only when one is set.
	/// </summary>
	private void OnEventImageClick ()
	{
		if (!string.IsNullOrEmpty(EventData.Instance.url))
			UnityEngine.Application.OpenURL(EventData.Instance.url);
	}
}
