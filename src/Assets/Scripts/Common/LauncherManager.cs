/*
 * Holds a ticket count passed in as a launch string and keeps it in memory until it is saved or
 * cleared. OnOpenFromGinsaji_1 parses the count, stores it and may open a bonus popup.
 */
using UnityEngine;

public class LauncherManager : MonoBehaviour {

	public const string PREF_GET_TICKET_FROM_GIN1 = "com.beltelio.ginsaji2.get.gin1.ticket";
	public const int MAX_TICKET = 25;

#region Singleton.
	static LauncherManager _instance;
	
	public static LauncherManager Instance { get { return _instance; } }
	#endregion

	int mGotTicket;

	void Awake() {
		_instance = this;
		mGotTicket = 0;
	}

	/// <summary>
	/// Gets the ticket gin1.
	/// </summary>
	/// <returns>The ticket gin1.</returns>
	public int getTicketGin1()
	{
		return mGotTicket;
	}

	/// <summary>
	/// Called when open from ginsaji_1.
	/// </summary>
	/// <param name="value">Value.</param>
	public void OnOpenFromGinsaji_1(string value)
	{
		if (value == null) {
			return;
		}
		
		int valueInt = 0;
		
		// Accepts only whole numbers from 1 to MAX_TICKET; for example "30" or "0" leave the
		// previous count unchanged.
		if (int.TryParse(value, out valueInt) &&
			valueInt <= MAX_TICKET  &&
		    valueInt > 0) {
			mGotTicket = valueInt;
			Debug.Log("Get ticket from Gin1 " + valueInt);
			if (!TutorialManager.Instance.IsRunningTutorial && 
			    SSSceneManager.Instance.TabMenu != null && SSSceneManager.Instance.TabMenu.IsEnable) {
				SSSceneManager.Instance.ShowPopup("Gin_1_BonusPanel", null, null);
			}
		}
	}

	public bool IsHavingBonus()
	{
		return mGotTicket != 0;
	}

	public void SaveTicketFlag(int gotTicket)
	{
		// Persists the passed value, not mGotTicket, then resets the in-memory count so
		// IsHavingBonus returns false.
		PlayerPrefs.SetInt(PREF_GET_TICKET_FROM_GIN1, gotTicket);
		ClearGotTicket();
	}

	public void ClearGotTicket()
	{
		mGotTicket = 0;
	}
}
