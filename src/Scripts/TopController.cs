/*
 * Runs the title screen's startup. Set stores the AppController, publishes the cache manager to
 * Global and disables tap input. OnFinishShowPanel starts PreCache, which queues cache counts and
 * sounds, waits for loading, starts the running characters, shows the tap label, then runs
 * CheckVersion. CheckVersion shows a notice, a forced update or the opening panel, then re-enables
 * taps. Update animates the loading dots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/* ************************************************************************ */
/** トップ画面用コントローラ
 */
/* ************************************************************************ */
public class TopController : SSController
{
	#region Material Imports
	private AppController appCtrl;

	[SerializeField] GameObject loading;
	[SerializeField] GameObject[] dots;
	[SerializeField] BoxCollider boxCollider;
	[SerializeField] private CacheManager m_CacheCtrl;
	[SerializeField] private CharacterRunningController mRunningController;
	[SerializeField] private GameObject tapToPlayLabel;
	#endregion
	
	#region Private variables
	private float time;
	private int curDot = -1;
	#endregion
	
	#region MonoBehaviour methods
	void OnEnable()
	{
		tapToPlayLabel.SetActive(false);
	}
	
	public override void Set(object data)
	{
		appCtrl = (AppController)data;
		Global.gameCacheCtrl = m_CacheCtrl;
		// Taps stay blocked until CheckVersion finishes.
		boxCollider.enabled = false;
	}
	
	private void Close()
	{		
		if( SSSceneManager.Instance != null )
		{
			appCtrl.Init3d();
		}
	}
	
	public override bool IsDestroyAfterHide()
	{
		return true;
	}
	
	public override string GetSceneName()
	{
		return "TopPanel";
	}
		
	void Update()
	{
		if( !loading.activeInHierarchy )
		{
			return;
		}
		
		// Limits the dot animation to one step per 0.1 seconds.
		if( Time.time - time < 0.1f )
		{
			return;
		}
		
		time = Time.time;
			
		curDot ++;
		// With three dots, curDot steps -1, 0, 1, 2 and lights 0 to 3 dots, then wraps back to -1.
		if( curDot > dots.Length - 1 )
		{
			curDot = -1;
		}
		for( int i = 0; i < 3; i ++ ) {
			if( i <= curDot ) {
				dots[i].SetActive( true );
			} else {
				dots[i].SetActive( false );
			}
		}
	}
	
	IEnumerator PreCache() {
		Dictionary<string, int> preload = new Dictionary<string, int>();
		
		int i=1;
		while(i<=5) {
			// Builds "101" through "501", giving keys such as GetMaterial101 and sounds such as
			// se_f101.
			string s = ""+i+"01";
			// time = 33.3fとゲームの流れを受けて、だいたいの消費stime
			preload.Add("GetMaterial"+s, 6);
			
			SoundManager.Instance.CacheSE( "se_f"+s);
			
			i++;
		}
		// これはなくても読んだら鳴る
		SoundManager.Instance.CacheSE( "se_get");
		
		// for Parallel
		// 1人頭、10×野獣レベル3人分なので、大体チャレンジ3回で入るもの
		preload.Add("101", 10);
		// Dictionary.Add throws on a repeated key, so each name may be queued only once.
		preload.Add("201", 10);
		preload.Add("301", 10);
		preload.Add("401", 10);
		preload.Add("501", 10);
		preload.Add("101young", 10);
		preload.Add("201young", 10);
		preload.Add("301young", 10);
		preload.Add("401young", 10);
		preload.Add("Animal", 30);
		preload.Add("GrowUp", 16);
		preload.Add("GetSmokeEffect", 16);
		
		// for Trans
		// ProcessorPanel.cu.cs
		preload.Add("Track", 1);
		preload.Add("TruckContainer", 1);

		// for Trans
		// ProcessorPanel.cu.cs
		preload.Add("Mikage", 1);
		preload.Add("Hachiken", 1);
		preload.Add("Komaba", 1);
		preload.Add("Aikawa", 1);
		preload.Add("Yoshino", 1);
		preload.Add("Tokiwa", 1);
		preload.Add("Tamako", 1);
		preload.Add("Dog", 1);
		
		
		preload.Add("B_Mikage", 1);
		preload.Add("B_Hachiken", 1);
		preload.Add("B_Komaba", 1);
		
		preload.Add("WorkerAction", 7);
		
		// Nothing below runs until every queued entry has loaded.
		yield return m_CacheCtrl.PreAllocateLoading(preload);
		
		if (mRunningController != null)
		{
			mRunningController.StartLoad();
		}
		
		loading.SetActive( false );
		tapToPlayLabel.SetActive(true);
		StartCoroutine(CheckVersion());
	}
	
	IEnumerator CheckVersion()
	{
		yield return SystemManager.Instance.VersionCheck();
			
		NoticeType type = VersionData.Instance.GetNoticeType();
		
		// After OK, NOTICE_ONLY goes on to the opening panel, but FORCE_UPDATE only opens the
		// update URL, so its opening panel never shows.
		switch( type ) {
		case NoticeType.NOTICE_ONLY:
			GamePopup.ShowVersionUpNoForcePopup(OnVersionUpNoForceOkClick);
			break;
		case NoticeType.FORCE_UPDATE:
			GamePopup.ShowVersionUpForcePopup(OnVersionUpForceOkClick);
			break;
		default:
			ShowOpening();
			break;
		}
		// Taps are enabled whichever branch ran.
		boxCollider.enabled = true;
	}
	
	private void OnVersionUpForceOkClick()
	{
		// A null or empty URL makes OK do nothing.
		if(!string.IsNullOrEmpty( VersionData.Instance.url ) )
		{
			Application.OpenURL( VersionData.Instance.url );
		}
	}
	
	private void OnVersionUpNoForceOkClick()
	{
		ShowOpening();
	}
	#endregion
	
	#region Private methods
	private void ShowOpening()
	{
		SSSceneManager.Instance.ShowPopup( "OpeningPanel", this.gameObject, null );
	}
	
	private void OnFinishShowPanel()
	{
		// Preloading starts only once this panel has finished showing.
		StartCoroutine(PreCache());
	}
	
	private void OnDestroy()
	{
	}	
	#endregion
}
