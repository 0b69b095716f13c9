using UnityEngine;

// A row of tabs (its TabItem children, numbered in order): one is selected at a time, -1 = none.
// A tab chosen by the user is sent as the message _functionName (int index) to _eventReceiver,
// or, when there is none, to this object and its parents (e.g. LevelupController.OnSelectTab).
public class TabController : MonoBehaviour
{
	// Tabs by the scene they stand for, numbered as SSSceneManager.ChangeTabMenu does.
	public enum Tab
	{
		MAP = 0,		// MissionPanel
		PROCESSOR = 1,	// ProcessorPanel
		QUEST = 2,		// Game
		FUSION = 3,		// WareHousePanel
		Note = -1		// NotePanel: no tab
	}

	[SerializeField]
	private GameObject _eventReceiver;
	[SerializeField]
	private string _functionName = "OnSelectTab";
	[SerializeField]
	private int _startTab = -1;

	private TabItem[] _items;
	private int _currentTab = -1;
	private bool _isEnable = true;

	public int CurrentTab { get { return _currentTab; } }

	// While false the tabs ignore the user.
	public bool IsEnable {
		get { return _isEnable; }
		set { _isEnable = value; }
	}

	protected virtual void Awake()
	{
		FindItems();
	}

	// The tab selected when the row comes up, if the scene sets one: its message is sent then too
	// (GamePanelController drops that first one).
	void Start()
	{
		if (_startTab >= 0) {
			ChangeTabView(_startTab, true);
			Send(_startTab);
		}
	}

	private void FindItems()
	{
		_items = GetComponentsInChildren<TabItem>(true);
		for (int i = 0; i < _items.Length; i++) {
			_items[i].Bind(this, i);
		}
	}

	public void ChangeTabView(int index, bool force)
	{
		if (index == _currentTab && !force) {
			return;
		}
		if (_items == null || _items.Length == 0) {
			FindItems();
		}
		_currentTab = index;
		for (int i = 0; i < _items.Length; i++) {
			_items[i].Select(i == index);
		}
	}

	public void ChangeTabView(Tab tab, bool force)
	{
		ChangeTabView((int)tab, force);
	}

	// Re-lays out the panel the tabs are drawn in.
	public void RefreshUIPanel()
	{
		for (Transform t = transform; t != null; t = t.parent) {
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null) {
				panel.Refresh();
				return;
			}
		}
	}

	// A TabItem was clicked or pressed.
	internal void OnTabItemSelected(int index)
	{
		if (!_isEnable || index == _currentTab) {
			return;
		}
		ChangeTabView(index, false);
		Send(index);
	}

	private void Send(int index)
	{
		if (_eventReceiver != null) {
			_eventReceiver.SendMessage(_functionName, index, SendMessageOptions.DontRequireReceiver);
		} else {
			SendMessageUpwards(_functionName, index, SendMessageOptions.DontRequireReceiver);
		}
	}
}
