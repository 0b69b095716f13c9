/*
 * Runs a layered UI in which level 0 is a root scene and higher levels hold popups stacked above
 * it. Scenes are loaded additively the first time, found by a root object of the same name, cached
 * by name, and placed under the transform kept in `_panels` for their level. `_currentLevel`
 * counts the open layers, and `_sceneStack` holds the popups currently on screen. Each level has a
 * shield object that blocks input while panels animate. Show requests that arrive while another
 * show is running are queued and started one at a time when a show or hide finishes. Controllers
 * in each panel receive `OnStartShowPanel`, `OnFocus`, `OnFinishShowPanel`, `OnStartHidePanel` and
 * `OnFinishHidePanel` through `SendMessage`.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SSSceneManager : MonoBehaviour
{
#region STATIC_CONSTANT_VARIABLES
	/// <summary>
	/// Target alpha of a non-transparent shield: it fades from 0 to this over
	/// `TIME_SHIELD_VISIABLE` when a popup opens, and back to 0 over the panel's hide time.
	/// </summary>
	private const float MASK_ALPHA = 0.3f;
	private const float TIME_SHIELD_VISIABLE = 0.3f;
#endregion

#region INSPECTOR_VARIABLES
	[SerializeField] private GameObject _loading = null;
	[SerializeField] private Transform _caches = null;	// Chua ca 1 scene level 1
	[SerializeField] private Transform _trashCan = null;
	[SerializeField] private Camera _cameraPanel = null;
	/// <summary>
	/// Indexed by level: `_panels[0]` receives level-0 scenes and a popup at level n goes under
	/// `_panels[n]`, so the array needs an entry for the deepest level reached.
	/// </summary>
	[SerializeField] private Transform[] _panels = null;
	/// <summary>
	/// One shield per level, indexed like `_panels`; `Update` treats an active shield at the
	/// current level as a transition in progress.
	/// </summary>
	[SerializeField] private GameObject[] _shield = null;
	[SerializeField] private Transform _root3d = null;	// For scene level 0
#endregion

#region PRIVATE_VARIABLES
	/// <summary>
	/// Gates Escape handling; every show and hide resets it to true.
	/// </summary>
	private bool _isCanBack = true;
	/// <summary>
	/// Starts at 1, meaning no popup is open; each shown popup adds one. Example: with one popup
	/// open the level is 2 and that popup sits under `_panels[2]`.
	/// </summary>
	private int _currentLevel = 1;
	/// <summary>
	/// Cache of loaded popups by scene name, so a second show reuses the panel; an entry is removed
	/// only when its controller asks to be destroyed after hiding.
	/// </summary>
	private Dictionary<string, SSPanel> _sceneDict = new Dictionary<string, SSPanel>();
	/// <summary>
	/// Popups currently on screen, newest on top; `IsSceneShowing` tests membership here.
	/// </summary>
	private Stack<SSPanel> _sceneStack = new Stack<SSPanel>();
	/// <summary>
	/// First-in-first-out queue of show requests; only its head is ever examined.
	/// </summary>
	private List<SSPopupData> popupsWaiting;
	private SSPanel _currentPanel = null;

	// Scene level 0 only
	private Dictionary<string, SSPanel> _sceneLevel0Dict = new Dictionary<string, SSPanel>();
	private SSPanel _currentSceneLevel0 = null;
	private static SSSceneManager _instance;
	/// <summary>
	/// True while a show coroutine runs; `ShowPopup` queues requests instead of starting them.
	/// </summary>
	private bool _isShowing = false;
	/// <summary>
	/// Stops a second hide from starting while one is animating.
	/// </summary>
	private bool _isHiding = false;
	private TabController _tabMenu = null;
	/// <summary>
	/// When set, the next completed hide forces `_currentLevel` to 0.
	/// </summary>
	private bool _isOpening = false;
	[HideInInspector] public bool flagNoRefresh = false;
	/// <summary>
	/// Resting position of the tab menu, recorded on assignment; used as the slide target and as
	/// the origin of the hide offset.
	/// </summary>
	private Vector3 _tabMenuLocalPos;
#endregion

#region GETTER_SETTER_PROPERTIES
	public Transform Caches {
		get { return _caches; }
	}
	public bool IsCanBack {
		set { _isCanBack = value; }
	}
	public int currentLevel {
		get { return _currentLevel; }
	}
	public SSPanel currentPanel {
		get { return _currentPanel; }
	}
	public SSPanel currentSceneLevel0 {
		get { return _currentSceneLevel0; }
	}
	public static SSSceneManager Instance {
		get { return _instance; }
	}
	public TabController TabMenu {
		get {
			return _tabMenu;
		}

		// The assigned value must be non-null, because its transform is read immediately.
		set {
			_tabMenu = value;
			_tabMenuLocalPos = _tabMenu.transform.localPosition;
		}
	}
	public bool IsOpening {
		set { _isOpening = value; }
	}
#endregion

#region ACTIONS
	private void Awake() {
		_instance = this;
		popupsWaiting = new List<SSPopupData> ();
	}

	private void Update() {
		if(TutorialManager.Instance.IsRunningTutorial) {
			return;
		}

		// Escape is ignored while the current level's shield is up, i.e. during a show or hide
		// animation. At level 1 it quits; otherwise an active web view or opening controller is
		// closed before the top popup is hidden.
		if (Input.GetKeyUp (KeyCode.Escape) && _isCanBack && !_shield[currentLevel].activeSelf) {
			if (_currentLevel == 1) {
				// Exit game
				Debug.Log ("Application Quit");
				Application.Quit ();
			} else if (_currentPanel == null) {
				Debug.LogWarning ("[SS] currentPanel null but currentLevel is not 0");
			} else if (WebViewSSController.Instance != null && WebViewSSController.Instance.gameObject.activeInHierarchy) {
				WebViewSSController.Instance.Close ();
			} else if(OpeningSSController.Instance != null && OpeningSSController.Instance.gameObject.activeInHierarchy) {
				OpeningSSController.Instance.Close();
			} else {
				HidePopup (false);
			}
		}
	}

	// Show or hide scene có level bằng 0, là root nhất, tương đương (Game 3d) 
	public Coroutine ShowSceneLevel0 (string sceneName, GameObject eventReceiver, string bgm, object data = null) {
		// If scene is open, return this coroutine
		if( _sceneLevel0Dict.ContainsKey(sceneName) && currentSceneLevel0 != null && currentSceneLevel0 == _sceneLevel0Dict[sceneName]) {
			// No music change and no coroutine when the requested scene is already current.
			return null;
		}

		// Music switches before the coroutine starts, so it changes even while a new scene is
		// still loading.
		if(!string.IsNullOrEmpty(bgm)) {
			SoundManager.Instance.BGM (bgm);
		}

		return StartCoroutine (IEShowSceneLevel0 (sceneName, eventReceiver, data));
	}

	public IEnumerator IEShowSceneLevel0 (string sceneName, GameObject eventReceiver, object data = null) {
		// Wait another tutorial callback if exist
		// Bởi vì nếu ngay frame đó thì cửa sổ tutorial sẽ tạo ra sau 
		yield return new WaitForFixedUpdate();

		// While this is true, `ShowPopup` queues requests; it is cleared only after the new scene
		// has finished showing.
		_isShowing = true;

		// Previous scene
		SSController ssController = null;
		// The outgoing scene loses focus and is told the name of the incoming scene before it is
		// deactivated.
		if(_currentSceneLevel0 != null) {
			ssController = _currentSceneLevel0.GetComponentInChildren<SSController>();
			if (ssController != null) {
				ssController.SendMessage("OnFocus", false, SendMessageOptions.DontRequireReceiver);
				ssController.SendMessage("OnFinishHidePanel", sceneName, SendMessageOptions.DontRequireReceiver);
			}
		}
		ActiveSceneLevel0(false);
		// Controllers that ask to be destroyed after hiding lose their cache entry, so the next
		// show of that scene loads it again.
		if (ssController != null && ssController.IsDestroyAfterHide()) {
			string panelName = GetPanelNameSceneLevel0(_currentSceneLevel0);
			if(!string.IsNullOrEmpty(panelName)) {
				_sceneLevel0Dict.Remove(panelName);
				DestroySceneLevel0();
			}
		}


		// Transparent shield on level 1 for the whole switch; this overload skips the touch and
		// drag handling of the public `ShieldOn`.
		ShieldOn(true, 1);
		// A cached scene is simply reactivated; otherwise the loading indicator stays up while
		// `IELoadSceneLevel0` loads the scene and sets `_currentSceneLevel0`.
		if( _sceneLevel0Dict.ContainsKey(sceneName) ) {
			// Scene is already exist
			_currentSceneLevel0 = _sceneLevel0Dict[sceneName];
			ActiveSceneLevel0(true);
		} else {
			// Scene is not exist
			_loading.SetActive(true);
			yield return StartCoroutine (IELoadSceneLevel0 (sceneName));
			_loading.SetActive(false);
		}

		// Set data
		ssController = _currentSceneLevel0.GetComponentInChildren<SSController>();
		if (ssController != null) {
			ssController.Set(data);
		}

		// Refreh font
		yield return DynamicFontBugFix.Refresh ();
		if (ssController != null) {
			ssController.SendMessage("OnStartShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
			ssController.SendMessage("OnFocus", true, SendMessageOptions.DontRequireReceiver);
		}

		// `Show` returns the animation length; the shield stays up for that long plus 0.1 s, and
		// the wait is skipped entirely when it is zero.
		float time = _currentSceneLevel0.Show ();

		if (time != 0) {
			yield return new WaitForSeconds (time + 0.1f);
		}
		ShieldOff(1);
		if (ssController != null) {
			ssController.SendMessage("OnFinishShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}
		_isShowing = false;

		// Tab selection follows the scene name; queued popups can start now that `_isShowing` is
		// false.
		ChangeTabMenu (sceneName);

		// Show scene in queue
		ShowNextWaitingPopup();
	}

	/// <summary>
	/// Reverse lookup by value; returns an empty string when no level-0 scene is current.
	/// </summary>
	public string GetCurrentSceneNameLevel0() {
		foreach(var it in _sceneLevel0Dict) {
			if(it.Value == currentSceneLevel0) {
				return it.Key;
			}
		}
		return string.Empty;
	}

	private void ActiveSceneLevel0(bool active) {
		if (_currentSceneLevel0 != null) {
			_currentSceneLevel0.gameObject.SetActive(active);
			// Exact type match, so subclasses of `SSPanelRoot3d` are not included; its separate 3D
			// root is toggled together with the panel.
			if(_currentSceneLevel0.GetType() == typeof(SSPanelRoot3d)) {
				SSPanelRoot3d sspanelroot3d = (SSPanelRoot3d) _currentSceneLevel0;
				sspanelroot3d.root3d.gameObject.SetActive(active);
			}
		}
	}

	// Những scene có level = 0 mới gọi hàm này
	private void DestroySceneLevel0() {
		if (_currentSceneLevel0 != null) {
			Destroy (_currentSceneLevel0.gameObject);
		}
	}

	private IEnumerator IELoadSceneLevel0(string sceneName) {
		// The scene must contain a root object named exactly like the scene, because
		// `AddSceneLevel0` finds it by that name.
		AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
		yield return async;

		AddSceneLevel0 (sceneName);
	}

	private void AddSceneLevel0(string sceneName) {
		// Looks up the loaded scene's root by the scene name; an `SSPanel` must exist somewhere
		// beneath it.
		GameObject sceneObject = GameObject.Find (sceneName);

		SSPanel newPanel = sceneObject.GetComponentInChildren<SSPanel>();

		_currentSceneLevel0 = newPanel;
		_sceneLevel0Dict.Add (sceneName, _currentSceneLevel0);

		// Set camera panel for UIAnchor control in scene
		UIAnchor[] anchors = _currentSceneLevel0.GetComponentsInChildren<UIAnchor>();

		for(int i = 0; i < anchors.Length; i++) {
			// Narrow portrait screens bind anchors to the panel camera, while wider ones disable
			// the anchors. Example: 720x1280 gives 0.5625 and binds; 768x1024 gives 0.75 and
			// disables.
			float ratio = (float) Screen.width / (float) Screen.height;
			if( ratio < 0.67f ) {
				anchors[i].uiCamera = _cameraPanel;
			} else {
				anchors[i].enabled = false;
			}
		}

		TransUtil.ResetTransform (_currentSceneLevel0.transform.parent, _panels [0]);
		if(_currentSceneLevel0.GetType() == typeof(SSPanelRoot3d)) {
			SSPanelRoot3d sspanelroot3d = (SSPanelRoot3d) _currentSceneLevel0;
			TransUtil.ResetTransform(sspanelroot3d.root3d, _root3d);
		}
		// The loaded scene's root object is parked under `_trashCan` and deactivated.
		sceneObject.transform.parent = _trashCan;
		sceneObject.SetActive(false);
	}

	public Coroutine HidePopup(bool immediate = false) {
		// Level 1 means no popup is on the stack, so there is nothing to pop.
		if (currentLevel == 1) {
			// Ignore because currently all scene is hided
			Debug.LogWarning("Current popup level is 1, can't hide popup any more");
			return null;
		}
		if(_isHiding) {
			// You must wait for another scene end animating
			Debug.LogWarning("Can't hide scene because an other panel is animating to hide");
			return null;
		}
		_isHiding = true;
		return StartCoroutine (IEHidePopup (immediate));
	}

	/// <summary>
	/// Returns null when the request is queued, i.e. while something is showing or this scene is
	/// already on the stack; a caller yielding on the result then does not wait for the queued
	/// show.
	/// </summary>
	public Coroutine ShowPopup(string sceneName, GameObject eventReceiver, object data = null) {
		if( _isShowing || IsSceneShowing(sceneName)) {
			// An other module is showing, puts this function to queue and show it later
			SSPopupData waitingPopup = new SSPopupData(sceneName, eventReceiver, data);
			popupsWaiting.Add(waitingPopup);
			return null;
		}
		_isShowing = true;
		return StartCoroutine (IEShowPopup (sceneName, eventReceiver, data));
	}

	public IEnumerator IEHidePopup(bool immediate) {
		_isCanBack = true;

		if (!immediate) {
			// Transparent shield at the popup's own level while it animates out.
			ShieldOn(true);
		}

		// Get hiding current panel
		_currentPanel = _sceneStack.Pop ();

		SSController ssController = _currentPanel.GetComponentInChildren<SSController>();
		if (ssController != null) {
			ssController.SendMessage("OnStartHidePanel", SendMessageOptions.DontRequireReceiver);
		}

		// The level drops before the animation runs. Example: hiding from 2, the popup's shield is
		// `_shield[2]` (cleared as `_currentLevel + 1`), while `HideShieldTween` fades the dim
		// mask on `_shield[1]` that was raised when the popup opened.
		_currentLevel --;

		if (!immediate) {
			float time = _currentPanel.Hide ();
			HideShieldTween (time);
			yield return new WaitForSeconds (time + 0.1f);

			ShieldOff(_currentLevel + 1);
		} else {
			_currentPanel.HideImme();
		}

		// Clears the shield now on the current level; back at level 1 it also re-enables touch and
		// warehouse dragging.
		ShieldOff ();

		SSPanel tempPanel = _currentPanel;

		if (_sceneStack.Count >= 1) {
			// Get current panel
			_currentPanel = _sceneStack.Peek ();
		} else {
			// SS: popup manager error
			_currentPanel = null;
		}
		// Restores focus to the new top popup, or to the level-0 scene when none remain.
		CurrentSceneFocus(true);

		_isHiding = false;

		// The hidden panel's controller gets its last messages only after the stack and level have
		// been updated.
		if (ssController != null) {
			ssController.SendMessage("OnFocus", false, SendMessageOptions.DontRequireReceiver);
			ssController.SendMessage("OnFinishHidePanel", SendMessageOptions.DontRequireReceiver);
		}


		// Remove Panel
		tempPanel.gameObject.SetActive(false);

		// An animated hide waits one frame after deactivation before the panel may be destroyed.
		if (!immediate) {
			yield return null;
		}

		if (ssController != null && ssController.IsDestroyAfterHide()) {
			string panelName = GetPanelName(tempPanel);
			if(!string.IsNullOrEmpty(panelName)) {
				_sceneDict.Remove(panelName);
				Destroy(tempPanel.gameObject);
			}
		}

		// Show scene in queue
		ShowNextWaitingPopup();

		// Applies the opening override once, after all other bookkeeping.
		if (_isOpening) {
			_isOpening = false;
			_currentLevel = 0;
		}
	}

	private Coroutine WaitForIgnoreTimeScale(float seconds) {
		return StartCoroutine (IEWaitForIgnoreTimeScale (seconds));
	}

	private IEnumerator IEWaitForIgnoreTimeScale(float seconds) {
		// Uses real time, so popups still advance when `Time.timeScale` is 0; a wait of 0.002 s
		// still lasts at least one frame.
		float toTime = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup <= toTime) {
			yield return 0;
		}
	}

	public IEnumerator IEShowPopup(string sceneName, GameObject eventReceiver, object data = null) {
		_isCanBack = true;

		// Raised before the level increments: this dims the level beneath the new popup, and that
		// mask stays up behind it until the popup is hidden.
		ShieldOn();

		_currentLevel ++;

		// Transparent shield on the new level; it blocks input only during the animation and is
		// cleared after the show finishes.
		ShieldOn (true);
		yield return WaitForIgnoreTimeScale(0.002f);

		// Called before `_currentPanel` is replaced, so the previous top popup or the level-0
		// scene is the one that loses focus.
		CurrentSceneFocus(false);

		if (_sceneDict.ContainsKey (sceneName)) {
			// Open a already open scene
			_currentPanel = _sceneDict[sceneName];
			_currentPanel.gameObject.SetActive(true);
			AddPanelToCurrentLevel();
		} else {
			// İf this scene is not open yet
			yield return StartCoroutine(IELoadScenePopup (sceneName, eventReceiver));
		}

		yield return null;
		// The panel is pushed only after loading finishes, so `IsSceneShowing` is false for it
		// until then.
		_sceneStack.Push (_currentPanel);

		SSController controller = _currentPanel.GetComponentInChildren<SSController>();
		if (controller != null) {
			controller.Set(data);
		}

		// Refreh font
		yield return DynamicFontBugFix.Refresh ();

		if (controller != null) {
			controller.SendMessage("OnStartShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}

		yield return null;

		float time = _currentPanel.Show ();
		// Waits the length of the show animation plus 0.1 s in real time.
		yield return WaitForIgnoreTimeScale(time + 0.1f);
		ShieldOff ();

		if (controller != null) {
			controller.SendMessage("OnFinishShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
			controller.SendMessage("OnFocus", true, SendMessageOptions.DontRequireReceiver);
		}

		_isShowing = false;

		yield return WaitForIgnoreTimeScale(0.002f);
		// Show scene in queue
		ShowNextWaitingPopup();
	}

	private void CurrentSceneFocus(bool isFocus) {
		// Showing, the level is already raised for the new popup; hiding, already lowered.
		SSPanel currentSSPanel = currentLevel <= (isFocus ? 1 : 2) ? currentSceneLevel0 : currentPanel;
		if(currentSSPanel != null) {
			SSController controller = currentSSPanel.GetComponentInChildren<SSController>();
			if (controller != null) {
				controller.SendMessage ("OnFocus", isFocus, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	private void ShowNextWaitingPopup() {
		// At most one request starts per call. If the head scene is still on the stack, the whole
		// queue waits until a later show or hide drains it.
		if(popupsWaiting.Count > 0) {
			SSPopupData item = popupsWaiting[0];
			if(!IsSceneShowing(item.sceneName)) {
				popupsWaiting.RemoveAt(0);
				ShowPopup(item.sceneName, item.eventReceiver, item.data);
			}
		}
	}

	private IEnumerator IELoadScenePopup(string sceneName, GameObject eventReceiver) {
		AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
		yield return async;

		AddPanels (sceneName, eventReceiver);
	}

	private void AddPanels(string sceneName, GameObject eventReceiver) {
		// Same name lookup as `AddSceneLevel0`; the panel is cached, placed at the current level
		// and its scene root parked.
		GameObject sceneObject = GameObject.Find (sceneName);

		SSPanel newPanel = sceneObject.GetComponentInChildren<SSPanel>();

		_currentPanel = newPanel;
		_sceneDict.Add (sceneName, _currentPanel);

		AddPanelToCurrentLevel ();

		sceneObject.transform.parent = _trashCan;
		sceneObject.SetActive(false);
	}

	private void AddPanelToCurrentLevel() {
		// Set camera panel for UIAnchor control in scene
		UIAnchor[] anchors = _currentPanel.GetComponentsInChildren<UIAnchor>();

		for(int i = 0; i < anchors.Length; i++) {
			float ratio = (float) Screen.width / (float) Screen.height;
			// Same aspect-ratio rule as for level-0 scenes.
			if( ratio < 0.67f ) {
				anchors[i].uiCamera = _cameraPanel;
			} else {
				anchors[i].enabled = false;
			}
		}

		// Also runs when a cached panel is reused, so a popup is placed under whichever level it
		// opens at.
		TransUtil.ResetTransform (_currentPanel.transform.parent, _panels [_currentLevel]);
	}
#endregion

#region OTHER_METHODS
	private void ShieldOn(bool isTransparent, int level) {
		// An already active shield is left as it is, so its fade does not restart. A transparent
		// shield sets its sprite alpha to 0 but stays active and keeps blocking input.
		if (_shield [level].activeSelf) {
			return;
		}
		_shield [level].SetActive (true);
		if (!isTransparent) {
			// Chu y: shield hien tai balf UIPanel
			GameObject temp = _shield[level].GetComponentInChildren<UISprite>().gameObject;
			TweenAlpha2.Begin(temp, TIME_SHIELD_VISIABLE, 0f, MASK_ALPHA);
		} else {
			_shield[level].GetComponentInChildren<UISprite>().alpha = 0;
		}
	}

	public void ShieldOn(bool isTransparent) {
		// Level 0 has no shield. Above level 1, touch and warehouse dragging are also disabled.
		if(_currentLevel == 0) {
			return;
		}
		if (_currentLevel > 1 && TouchController.Instance != null) {
			TouchController.Instance.enabled = false;
		}
		if (_currentLevel > 1) {
			WareHouseDrapManager.SetEnable(false);
		}

		// Shield last level
		ShieldOn(isTransparent, currentLevel);
	}

	public void ShieldOn() {
		ShieldOn (false);
	}

	private void ShieldOff(int level) {
		_shield [level].SetActive (false);
	}

	public void ShieldOff() {
		// Touch and dragging come back only once the level is down to 1.
		_shield [_currentLevel].SetActive (false);

		if (_currentLevel == 1 && TouchController.Instance != null) {
			TouchController.Instance.enabled = true;
		}

		if (_currentLevel == 1) {
			WareHouseDrapManager.SetEnable (true);
		}
	}

	private void HideShieldTween(float time) {
		// Fades the current level's mask from `MASK_ALPHA` to 0 over the given hide time.
		GameObject temp = _shield [_currentLevel].GetComponentInChildren<UISprite> ().gameObject;
		TweenAlpha2.Begin(temp, time, MASK_ALPHA, 0);
	}

	private SSPanel PopStack () {
		// Returns null on an empty stack instead of throwing.
		if(_sceneStack.Count > 0) {
			return _sceneStack.Pop ();
		}
		return null;
	}

	private SSPanel PopStack(Stack<SSPanel> stack) {
		if(stack.Count > 0) {
			return stack.Pop ();
		}
		return null;
	}

	private bool IsSceneShowing(string sceneName) {
		// True only when the scene is both cached and on the stack.
		if( !_sceneDict.ContainsKey(sceneName) ) {
			return false;
		}
		SSPanel panel = _sceneDict[sceneName];
		if (_sceneStack.Contains(panel)) {
			// Scene is showing
			return true;
		}
		return false;
	}

	private string GetPanelNameSceneLevel0(SSPanel panel) {
		foreach(KeyValuePair<string, SSPanel> it in _sceneLevel0Dict) {
			if(it.Value == panel) {
				return it.Key;
			}
		}
		return string.Empty;
	}

	private string GetPanelName (SSPanel panel) {
		// Reverse lookup by value; returns an empty string when the panel is not cached.
		foreach(KeyValuePair<string, SSPanel> it in _sceneDict) {
			if(it.Value == panel) {
				return it.Key;
			}
		}
		return string.Empty;
	}

	private void ChangeTabMenu(string sceneName) {
		if(_tabMenu == null) {
			return;
		}
		// Maps scene names to tab indices, with `NotePanel` clearing the selection; any other name
		// leaves the tabs unchanged.
		switch(sceneName) {
		case "MissionPanel":
			_tabMenu.ChangeTabView(0, true);
			break;
		case "ProcessorPanel":
			_tabMenu.ChangeTabView(1, true);
			break;
		case "Game":
			_tabMenu.ChangeTabView(2, true);
			break;
		case "WareHousePanel":
			_tabMenu.ChangeTabView(3, true);
			break;
		case "MiniGamePanel":
			_tabMenu.ChangeTabView(4, true);
			break;
		case "NotePanel":
			_tabMenu.ChangeTabView(-1, true);
			break;
		}
	}

	public void HideTabMenu (bool isUseEffect = false)
	{
		if (_tabMenu == null) {
			return;
		}
		if (isUseEffect) {
			// Slides the menu 270 units below its resting position over 0.15 s and leaves it
			// active. Without the effect it is deactivated and the warehouse notice is hidden.
			iTween.MoveTo(_tabMenu.gameObject, iTween.Hash("x", _tabMenuLocalPos.x, "y", _tabMenuLocalPos.y - 270, "time", 0.15f, "isLocal", true, "looptype", "none", "easetype", iTween.EaseType.linear));
		} else {
			_tabMenu.gameObject.SetActive(false);
			GamePanelController.Instance.HideWarehouseNitif();
		}
	}

	public void ShowTabMenu (bool isUseEffect = false)
	{
		if (_tabMenu == null) {
			return;
		}
		// Reactivates the menu and either slides it back or snaps it to the recorded position.
		if (isUseEffect) {
			_tabMenu.gameObject.SetActive(true);
			iTween.MoveTo(_tabMenu.gameObject, iTween.Hash("x", _tabMenuLocalPos.x, "y", _tabMenuLocalPos.y, "time", 0.15f, "isLocal", true, "looptype", "none", "easetype", iTween.EaseType.linear));
		} else {
			_tabMenu.gameObject.SetActive(true);
			_tabMenu.gameObject.transform.localPosition = _tabMenuLocalPos;
		}
	}

	public void EnableTabMenu (bool isEnable)
	{
		// Does nothing if no tab menu has been assigned.
		if (_tabMenu != null) {
			_tabMenu.IsEnable = isEnable;
		}
	}
#endregion
}
