/*
 * Runs a row of preloaded characters across the screen in an endless loop. StartLoad preloads one
 * instance of each of thirteen models through the cache manager, then startRunning parents an
 * instance to each slot and tweens the slot toward the left limit. Each tween's completion calls
 * MoveCompleted with the slot index as a string, which jumps the slot to a right limit and tweens
 * it left again. The cache manager's object is destroyed with this one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterRunningController : MonoBehaviour
{
	public const float DISTANCE = 100.0f;

	#region Serialized variables
	[SerializeField] private CacheManager mTopCacheController;
	[SerializeField] private Transform limitLeftPoint;
	[SerializeField] private Transform limitRightPoint;
	[SerializeField] private Transform limitRightPointHuman;
	[SerializeField] private GameObject sampleRunningPrefab;
	[SerializeField] private Transform runningRoad;
	[SerializeField] private List<GameObject> runningObjects;
	[SerializeField] private GameObject runningGroup;
	#endregion
	
	#region Private variables
	/// <summary>
	/// Speed per slot, indexed like runningObjects; values above 120 also pick the human right
	/// limit in MoveCompleted.
	/// </summary>
	private float[] speed = new float[]{140.0f, 140.0f, 140.0f, 60.0f, 140.0f, 80.0f, 140.0f, 80.0f, 140.0f, 60.0f, 140.0f, 140.0f, 140.0f};
	/// <summary>
	/// Cache key per slot; runningObjects must not hold more entries than this array or speed, as
	/// all three share one index.
	/// </summary>
	private string[] bigWorkerNames = new string[] { "B_Hachiken", "B_301", "B_Mikage", "B_101", "B_Komaba", "B_501", "B_Tokiwa", "B_401", "B_Yoshino", "B_201", "B_Aikawa", "B_Tamako", "Dog"};
	#endregion
	
	#region MonoBehaviour methods
	void Start()
	{
	}
	#endregion
	
	#region Private methods
	public void StartLoad() {
		StartCoroutine(PreCacheForTop());
	}
	
	private IEnumerator PreCacheForTop() {
		Dictionary<string, int> preload = new Dictionary<string, int>();
		preload.Add("B_101", 1);
		preload.Add("B_201", 1);
		preload.Add("B_301", 1);
		preload.Add("B_401", 1);
		preload.Add("B_501", 1);
		preload.Add("Dog", 1);
		preload.Add("B_Mikage", 1);
		preload.Add("B_Hachiken", 1);
		preload.Add("B_Komaba", 1);
		preload.Add("B_Tokiwa", 1);
		preload.Add("B_Yoshino", 1);
		preload.Add("B_Aikawa", 1);
		preload.Add("B_Tamako", 1);
		// startRunning asks the cache for instances, so it must wait until this load completes.
		yield return mTopCacheController.PreAllocateLoading(preload);
		startRunning();
	}
	
	private void startRunning() {
		for(int i = 0; i < runningObjects.Count; i++) {
			GameObject go = mTopCacheController.GetInstanceObject(bigWorkerNames[i]);
			go.transform.parent = runningObjects[i].transform;
			go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			string name = bigWorkerNames[i].Substring(0, 1);
			CharactorController cc = go.GetComponent<CharactorController>();
			// Only models with a CharactorController get their shadow shown, the slot turned 180
			// degrees about y, and leftward movement set.
			if (cc != null) {
				GameObject gobody = go.transform.FindChild("Shadow").gameObject;
				if (gobody != null) {
					gobody.SetActive(true);
				}
				runningObjects[i].transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
				cc.SetGoToLeft(true);
			}
			Vector3 pos = new Vector3( limitLeftPoint.transform.localPosition.x,  runningObjects[i].transform.localPosition.y, runningObjects[i].transform.localPosition.z);
			// The slot index travels as a string so MoveCompleted can tell which slot finished.
			TweenSimple.BeginBySpeed(runningObjects[i], pos, speed[i] ,TweenSimple.EaseType.Linear, 
				MoveCompleted, new string[] {""+i}, TweenSimple.CurveType.Linear,
				TweenSimple.LoopType.None, true, false );  	
			if (bigWorkerNames[i] == "Dog") {
				// Dog's scale overrides the 1.0 reset above, and it plays Run while all other
				// models play Walk.
				go.transform.localScale = new Vector3(1.3f, 1.3f, 1.0f);
				go.animation.Play("Run");
			} else {
				go.animation.Play("Walk");
			}
		}
	}
	
	private void MoveCompleted(object[] obj) {
		int i = -1;
		// If parsing fails, no new tween starts and that slot stops looping.
		if (int.TryParse ((string)obj[0], out i) ) {
			GameObject go = runningObjects[i];
			Vector3 pos = new Vector3( limitLeftPoint.transform.localPosition.x,  go.transform.localPosition.y, go.transform.localPosition.z);
			Vector3 pos2;
			// Speed 140 restarts from limitRightPointHuman; speeds 60 and 80 restart from
			// limitRightPoint.
			if (speed[i] > 120) {
				pos2 = new Vector3( limitRightPointHuman.localPosition.x,  go.transform.localPosition.y, go.transform.localPosition.z);
			} else {
				pos2 = new Vector3( limitRightPoint.localPosition.x,  go.transform.localPosition.y, go.transform.localPosition.z);
			}
			go.transform.localPosition = pos2;
			// Reusing obj keeps the same index for the next completion.
			TweenSimple.BeginBySpeed(go, pos, speed[i] ,TweenSimple.EaseType.Linear, 
				MoveCompleted, obj, TweenSimple.CurveType.Linear,
				TweenSimple.LoopType.None, true, false ) ;
		}
	}
	
	private void OnDestroy()
	{
		if( mTopCacheController != null )
		{
			mTopCacheController.Clear();
			Destroy(mTopCacheController.gameObject);
		}
	}
	#endregion
}
