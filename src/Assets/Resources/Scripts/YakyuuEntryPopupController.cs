/*
 * Entry popup whose play and close buttons both only hide the popup. The score button does
 * nothing, and disable and destroy are logged.
 */
using UnityEngine;

public class YakyuuEntryPopupController : SSController
{      
	public override void Set (object data){} 
       
	private void PlayButtonTap()
	{
		CloseButtonTap ();
	} 
       
	private void ScoreButtonTap()
	{
	}        
       
	private void CloseButtonTap()
	{
		if (SSSceneManager.Instance != null)
		{
			SSSceneManager.Instance.HidePopup(true);
		}
	} 

	private void OnDisable()
	{
		Yakyuu.Log("Disable YakyuuEntryPopup controller");
	}

	private void OnDestroy()
	{
		Yakyuu.Log("Destroy YakyuuEntryPopup controller");
	}       
	
	public override bool IsDestroyAfterHide ()
	{
		return true;
	}
    
	public override string GetSceneName()
	{
		return "YakyuuEntryPopupPanel";
	}
}
