/*
 * Lays out up to four processor views for one page of the processor list. Each slot reuses its
 * view, and a view is created from the cache only the first time that slot is filled. Set gets the
 * page's entries from ProcessorController, places each view along a row and hands it its entry.
 * Slots past the end of the list are hidden.
 */
using UnityEngine;

public class ProcessorPageContent : PageContent {

	private const int SIZE = 4;
	[SerializeField]
	private Transform processorsRoot;
	private GameObject[] objs;
	private CacheManager _cache;
	
	void Awake() {
		objs = new GameObject[SIZE];
	}
	
	void Start() {
		_cache = ProcessorController.Instance.cacheManager;
	}

	public override void Set (int page)
	{
		base.Set(page);

		var list = ProcessorController.Instance.GetProcessorInfo(page, SIZE);
		
		int startIdx = 0;
		int endIdx = Mathf.Min(list.Count, SIZE);
		
		for(int i = startIdx; i < endIdx; i++) 
		{
			GameObject processorView;
			if (objs[i] != null)
			{
				processorView = objs[i];
				if (!processorView.activeSelf)
					processorView.SetActive(true);
			}
			else
			{
				// Set can run before Start has read the cache, so the cache is fetched here as
				// well.
				if (_cache == null)
				{
					_cache = ProcessorController.Instance.cacheManager;
				}
                processorView = _cache.GetInstanceObject("Processor");
				processorView.transform.parent = processorsRoot;
				processorView.transform.localScale = Vector3.one;
				objs[i] = processorView;
			}
			
			Vector3 localPos = Global.PROCESSOR_PROCESSOR_START_POS;
			localPos.x += i * Global.PROCESSOR_PROCESSOR_DISTANCE;
			// The entry with Id 12 sits 7 units further right than its row position.
			if (list[i].Id == 12)
				localPos.x += 7;

			processorView.transform.localPosition = localPos;
			ProcessorProcessorView ppv = processorView.GetComponentInChildren<ProcessorProcessorView>();
			ppv.Set(this, list[i]);
		}

		for(int i = list.Count; i < SIZE; i ++)
		{
			if (objs[i] != null)
				objs[i].SetActive(false);
		}
	}

	public override void PreDrag (SIDE direction, int bufferPage)
	{
		ProcessorController.Instance.PreDrag(direction);
	}

}
