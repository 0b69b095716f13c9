/*
 * Shows a warning that calls AppController's StartAfterWarning after five seconds or on tap,
 * whichever comes first. WebViewData pairs a view type with a url.
 */
using UnityEngine;
using System.Collections;

public class WarningController : SSController
{
	const float AUTO_HIDE_TIME = 5;
	
	public override void Set (object data)
	{
	}
	
	public override bool IsDestroyAfterHide ()
	{
		return true;
	}
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(AUTO_HIDE_TIME);
		AppController.Instance.StartAfterWarning();
	}
	
	void OnTap()
	{
		// Stopping the timer keeps StartAfterWarning from running a second time.
		StopAllCoroutines();
		AppController.Instance.StartAfterWarning();
	}
}

public class WebViewData
{
	public WebViewType type;
	public string url;

	public WebViewData(WebViewType t, string u)
	{
		url = u;
		type = t;
	}
}
