using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pool of instances keyed by GameObject name. Every instance is renamed to its prefab's name, so
/// the name is what ties it back to its queue.
/// </summary>
public class CacheManager : MonoBehaviour
{
	//Prefabs of objects
	public GameObject[] prefabs;
	private List<GameObject> _workingObjects;
	private Dictionary<string,Queue<GameObject>> _usableObjects;
	private Dictionary<string,GameObject> _namePrefabs;
	private Transform _parent;

	private string[] workerNames;
	private string[] bigWorkerNames;

	void Awake()
	{
		_instance = this;
		workerNames = new string[] {"Mikage","Hachiken","Komaba","Aikawa","Yoshino","Tokiwa","Tamako"};
		bigWorkerNames = new string[] {"B_Mikage","B_Hachiken","B_Komaba"};
		if (SSSceneManager.Instance != null) {
			Transform worldTcCaches = SSSceneManager.Instance.Caches;
			TransUtil.ResetTransform(transform,worldTcCaches);
		}
		_parent = transform;

		_workingObjects = new List<GameObject>();
		_namePrefabs = new Dictionary<string, GameObject>();
		_usableObjects = new Dictionary<string, Queue<GameObject>>();

		foreach (GameObject prefab in prefabs) {
			if (prefab) {
				_namePrefabs[prefab.name] = prefab;
				// Prefab names must be unique: Add throws on a repeated name, even though the
				// indexer above would just overwrite it.
				_usableObjects.Add(prefab.name, new Queue<GameObject>());
			}
		}
	}
	
	public Coroutine PreAllocateLoading(Dictionary<string, int> objectQuantities)
	{
		return StartCoroutine(IEPreAllocateLoading(objectQuantities));
	}
	
	/// <summary>
	/// Yields once per prefab type to spread the work across frames. IEPreAllocate creates
	/// everything in a single frame. Both throw KeyNotFoundException for a key that is not a prefab
	/// name.
	/// </summary>
	IEnumerator IEPreAllocateLoading(Dictionary<string, int> objectQuantities)
	{
		List<GameObject> objs = new List<GameObject>();
		//Cach object with name = Key
		foreach(KeyValuePair<string,int> kv in objectQuantities) {
			
			//Has this object in cache Manager
			GameObject prefab = _namePrefabs[kv.Key];
			
			//Init quatitu
			for (int i = 0; i < kv.Value; ++i) {
				GameObject theObject = (GameObject)Instantiate(prefab);
				theObject.name = prefab.name;//Rename for key compare
				TransUtil.ResetTransformY(theObject.transform,_parent,10000); //Do not active
				objs.Add(theObject);
			}
			yield return null;
		}
		// Objects stay active until this later frame. Only then are they deactivated and queued.
		yield return null;
		foreach(GameObject go in objs) {
			go.SetActive(false);
			// This lookup relies on the rename above.
			_usableObjects[go.name].Enqueue(go);
		}
	}

	public Coroutine PreAllocate(Dictionary<string, int> objectQuantities)
	{
		return StartCoroutine(IEPreAllocate(objectQuantities));
	}

	IEnumerator IEPreAllocate(Dictionary<string, int> objectQuantities)
	{
		List<GameObject> objs = new List<GameObject>();
		//Cach object with name = Key
		foreach(KeyValuePair<string,int> kv in objectQuantities) {
			
			//Has this object in cache Manager
			GameObject prefab = _namePrefabs[kv.Key];

			//Init quatitu
			for (int i = 0; i < kv.Value; ++i) {
				GameObject theObject = (GameObject)Instantiate(prefab);
				theObject.name = prefab.name;//Rename for key compare
				TransUtil.ResetTransformY(theObject.transform, _parent, 10000); //Do not active
				objs.Add(theObject);
			}
		}
		yield return null;

		yield return null;
		foreach(GameObject go in objs) {
			go.SetActive(false);
			_usableObjects[go.name].Enqueue(go);
		}
	}
	
	// object name will be in dictionary key; get and instantiate the prefab
	// if needed. the prefab must exist in the inspector!
	public GameObject GetInstanceObject(string objectName)
	{
		if (!_namePrefabs.ContainsKey(objectName)) {
			Debug.LogWarning("CacheManager. not contain key: " + objectName + ". It will return NULL!");
			return null;
		}
		
		GameObject prefab = _namePrefabs[objectName];
		GameObject theObject = null;
		
		//check to see if an object exists in the queue
		Queue<GameObject> qo = _usableObjects[prefab.name];
		// Reused objects keep their _parent parent. New instances are not parented until returned
		// through Destroy.
		if (qo.Count > 0) {
			//get the next object in queue
			theObject = qo.Dequeue();
			theObject.SetActive(true);
		} else {
			//otherwise instantiate a new object
			theObject = (GameObject)Instantiate(prefab);
			theObject.name = prefab.name;//Rename for key compare
		}
		
		// Every handed-out object is tracked here until Destroy or DestroyHard removes it.
		_workingObjects.Add(theObject);
		return theObject;
	}
	
	// dispose - return an object to the pool
	public void Destroy(GameObject go)
	{
		if (go == null) {
			return;
		}
		
		//remove from working list
		if (_workingObjects.Contains(go)) {
			_workingObjects.Remove(go);
		}
		
		// An object whose name is not a pool key is only reparented and deactivated, not queued.
		if (_usableObjects.ContainsKey(go.name)) {
			//add it to free queue
			_usableObjects[go.name].Enqueue(go);
		}

		go.transform.parent = _parent;

		go.SetActive(false);
	}

	public void Destroy(GameObject go, float secondDelay)
	{
		StartCoroutine(DisableGameObject(go, secondDelay));
	}
	
	IEnumerator DisableGameObject( GameObject go, float secondDelay)
	{
		yield return new WaitForSeconds(secondDelay);
		Destroy(go);
	}
	
	void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Only drops references; no pooled object is destroyed. Afterwards GetInstanceObject returns
	/// null for every name.
	/// </summary>
	public void Clear()
	{
		_namePrefabs.Clear();
		_workingObjects.Clear();
		_usableObjects.Clear();
	}
	
	public Animation GetWorker(int id)
	{
		string name = "Mikage";
		// Ids 1..Length map to index id-1; any other id falls back to the first name.
		if (id >= 1 && id <= workerNames.Length) {
			name = workerNames[id - 1];
		}
		// An unknown name gives null here, and GetComponent then throws NullReferenceException.
		var go = GetInstanceObject(name);
		return go.GetComponent<Animation>();
	}

	public Animation GetBigWorker(int id)
	{
		string name = "B_Mikage";
		if (id >= 1 && id <= bigWorkerNames.Length) {
			name = bigWorkerNames[id - 1];
		}
		var go = GetInstanceObject(name);
		return go.GetComponent<Animation> ();
	}

	public void DestroyHard (GameObject go, float secondDelay = 0)
	{
		if (secondDelay <= 0) {
			DoDestroyHard (go);
		} else {
			StartCoroutine (DestroyHardGameObject (go, secondDelay));
		}
	}

	IEnumerator DestroyHardGameObject (GameObject go, float secondDelay)
	{
		yield return new WaitForSeconds(secondDelay);
		// Called with the default delay of 0, so it destroys immediately.
		DestroyHard (go);
	}

	void DoDestroyHard (GameObject go)
	{
		if (go == null) {
			return;
		}
		
		//remove from working list
		if (_workingObjects.Contains(go)) {
			_workingObjects.Remove(go);
		}
		// Fully qualified so it really destroys the object instead of calling the pooling Destroy.
		UnityEngine.Object.Destroy (go);
	}

	private static CacheManager _instance;
}
