/*
 * Builds the field workers from pooled objects and forwards taps to them. Awake stores the static
 * instance, falls back to the global cache and fills the name table used as cache keys. Init
 * creates workers 1 to 3 once, each parented to its field, bounded by a pair of limit points,
 * given a bone animation and registered for its "UserTrigger" callback. CreateSpecialWorker builds
 * workers 4 to 6 the same way on fields 1 to 3 but hands them back to the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorkerController : MonoBehaviour, ITouch
{
    [SerializeField]
    private Material[] materials;
    [SerializeField] 
    private Material characterMaterial;
    [SerializeField]
    private CacheManager _cache;

	// from					// to
	// 1 --- 2    3 --- 4    5 --- 6
    [SerializeField]
    private Transform[] limitPoints;
    [SerializeField]
    private Transform[] fields;

    private List<Worker> workers;

    private static WorkerController _instance;
    public static WorkerController Instance
    {
        get
        {
            return _instance;
        }
    }

    public void OnTouch(GameObject go, Vector3 delta)
    {
        // Only a zero delta counts as a tap; a touch that moved is ignored.
        if (delta == Vector3.zero)
        {
            Worker worker = go.GetComponent<Worker>();
            if(worker != null)
                worker.OnTouch();
        }
    }

    public string GetTag()
    {
        return "Worker";
    }

    private bool isInited = false;
    private string[] workerNames;

    void Awake()
    {
        workers = new List<Worker>();
        
		_instance = this;

        if (_cache == null)
        {
            _cache = Global.gameCacheCtrl;
        }

        // Indexed by worker id minus one to pick each worker's bone object from the cache.
        workerNames = new string[] { "Mikage", "Hachiken", "Komaba", "Aikawa", "Yoshino", "Tokiwa", "Tamako" };
    }

    void Start()
    {
    }

    public void Init()
    {
        // Guards against repeated calls creating duplicate workers.
        if (isInited)
        {
            return;
        }

        if (Global.IsDebug)
        {
            Debug.Log("WorkerController.Init()");
        }

        CreateWorker(1);
        CreateWorker(2);
        CreateWorker(3);

        isInited = true;
    }

    public Worker CreateSpecialWorker(int id) {
        // Ids 4 to 6 reuse fields 1 to 3; id 5 gives fieldId 2, limit points 2 and 3, and name
        // index 4.
        if(id < 4 || id > 6) return null;
        int fieldId = id - 3;
        
        GameObject obj = _cache.GetInstanceObject("Worker");
        obj.transform.parent = fields[fieldId - 1];
        obj.transform.localScale = Vector3.one;

        Worker worker = obj.GetComponent<Worker>();
        int index = 2 * (fieldId - 1);
        worker.SetLimit(limitPoints[index].transform.localPosition, limitPoints[index + 1].transform.localPosition);
        worker.transform.localPosition = worker.RandomPosition();

        GameObject boneObj = _cache.GetInstanceObject(workerNames[id-1]);
        Animation boneAnim = boneObj.GetComponent<Animation>();
        worker.Setup(id, ref boneAnim);

        // The returned worker is not added to workers, so GetWorker will not find it.
        UserTriggerDelegate.RegUserTrigger(boneObj, worker.gameObject, "UserTrigger");

        return worker;
    }
    
    void CreateWorker(int id)
    {
        if (id < 1 || id > 3)
        {
            return;
        }
        
        GameObject obj = _cache.GetInstanceObject("Worker");
        obj.transform.parent = fields[id - 1];
        obj.transform.localScale = Vector3.one;

        Worker worker = obj.GetComponent<Worker>();
        // Each field owns two consecutive limit points; id 3 gives index 4 and uses points 4 and
        // 5.
        int index = 2 * (id - 1);
        worker.SetLimit(limitPoints[index].transform.localPosition, limitPoints[index + 1].transform.localPosition);
        worker.transform.localPosition = worker.RandomPosition();

        GameObject boneObj = _cache.GetInstanceObject(workerNames[id-1]);
        Animation boneAnim = boneObj.GetComponent<Animation>();
        worker.Setup(id, ref boneAnim);

        UserTriggerDelegate.RegUserTrigger(boneObj, worker.gameObject, "UserTrigger");
        
        workers.Add(worker);
    }

    public void OnFieldLevelUp(int fieldId)
    {
        // Only logs, and only when the worker exists and debug is on.
        Worker worker = GetWorker(fieldId);
        if (worker != null && Global.IsDebug)
        {
            Debug.Log("OnFieldLevelUp");
        }
    }

    /// <summary>
    /// Linear search by Id that returns null when no worker matches.
    /// </summary>
    private Worker GetWorker(int workerId)
    {
        foreach (Worker worker in workers)
        {
            if(worker.Id == workerId)
            {
                return worker;
            }
        }

        return null;
    }
			
    private void Update()
    {
    }
}
