/*
 * Switches full-screen level-0 scenes and stacks popup scenes above them. Each scene is loaded
 * additively the first time it is asked for, and its SSPanel is cached by scene name. After
 * loading, the panel's parent is moved under the matching _panels slot, and the scene's root
 * object is parked, inactive, under _trashCan. A per-level _shield array is raised during
 * transitions. The scene's SSController gets Set(data) and the OnStartShowPanel,
 * OnFinishShowPanel, OnStartHidePanel and OnFinishHidePanel messages. Popups are pushed on
 * _sceneStack and counted by _currentLevel, so hides must undo shows in reverse order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class SSSceneTopManager : MonoBehaviour {

	/// <summary>
	/// MASK_ALPHA is the alpha a dimming shield fades to, and TIME_SHIELD_VISIABLE is that fade-in
	/// time in seconds.
	/// </summary>
	private const float MASK_ALPHA = 0.3f;
	private const float TIME_SHIELD_VISIABLE = 0.3f;
	
	[SerializeField]Transform _caches;
	[SerializeField]Transform _trashCan;
	[SerializeField]Camera _cameraPanel;
	/// <summary>
	/// Indexed by level: level 0 holds the level-0 scene and the first popup goes into slot 1, so
	/// _panels and _shield need one more entry than the deepest popup stack.
	/// </summary>
	[SerializeField]Transform[] _panels;
	
	[SerializeField]GameObject[] _shield;
	[SerializeField]Transform _root3d;
	
	[SerializeField]GameObject[] _tableShields;
	
	/// <summary>
	/// Number of open popups; 0 means only the level-0 scene is up.
	/// </summary>
	int _currentLevel;
	
	SSPanel _currentPanel;
	SSPanel _currentSceneLevel0;
	
	/// <summary>
	/// Popup panels by scene name, kept until their controller asks to be destroyed after hiding;
	/// _sceneStack holds the open popups with the topmost one on top.
	/// </summary>
	Dictionary<string, SSPanel> _sceneDict = new Dictionary<string, SSPanel>();
	Stack<SSPanel> _sceneStack = new Stack<SSPanel>();
	/// <summary>
	/// Level-0 panels by scene name; entries are only added, so a scene loads at most once.
	/// </summary>
	Dictionary<string, SSPanel> _sceneLevel0Dict = new Dictionary<string, SSPanel>();
	
	static SSSceneTopManager _instance;
	
	/// <summary>
	/// Guards that make ShowPopup and HidePopup refuse a second call while one is running.
	/// </summary>
	bool _isShowing;
	bool _isHiding;
	
	TabController _tabMenu;
	
	public Transform Caches {
		get { 
			return _caches;
		}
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
	
	public static SSSceneTopManager Instance{
		get { return _instance; }
	}
	
	public TabController TabMenu {
		set { _tabMenu = value; }
	}
	
	void Awake() {
		_instance = this;
	}
	
	void Start() {
		// Screens wider than 0.67 (for example 768x1024 gives 0.75) turn on the table shields; the
		// same 0.67 split picks the anchor handling when panels are added.
		float aspect = (float)(Screen.width)/Screen.height;
		if(aspect > 0.67f)
		{
			for(int i = 0; i < _tableShields.Length; i ++)
			{
				_tableShields[i].SetActive(true);
			}
		}
	}
	
	public Coroutine ShowSceneLevel0(string sceneName, GameObject eventReceiver, object data = null) {
		// Asking for the scene that is already current does nothing and returns null, so a caller
		// yielding on it continues at once.
		if(_sceneLevel0Dict.ContainsKey(sceneName) && currentSceneLevel0 != null && currentSceneLevel0 == _sceneLevel0Dict[sceneName])
		{
			return null;
		}
		return StartCoroutine(IEShowSceneLevel0(sceneName, eventReceiver, data));
	}
	
	public IEnumerator IEShowSceneLevel0(string sceneName, GameObject eventReceiver, object data = null){
		yield return new WaitForFixedUpdate();
		
		// The outgoing controller gets OnFinishHidePanel with the incoming scene name.
		if(_currentSceneLevel0 != null) {
			SSController controller = _currentSceneLevel0.GetComponentInChildren<SSController>();
			if(controller != null) {
				controller.SendMessage("OnFinishHidePanel", sceneName, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		// The old scene and its 3D root are hidden, and a transparent shield on level 1 is raised
		// while the new one comes up.
		ActiveSceneLevel0(false);
		ShieldOn(true, 1);
		
		if(_sceneLevel0Dict.ContainsKey(sceneName))
		{
			_currentSceneLevel0 = _sceneLevel0Dict[sceneName];
			ActiveSceneLevel0(true);
		}
		else
		{
			// On a first load, AddSceneLevel0 sets _currentSceneLevel0 once the load completes.
			yield return StartCoroutine(IELoadSceneLevel0(sceneName));
		}
		
		// Set(data) runs before OnStartShowPanel, so the controller already holds the data when
		// the message arrives.
		SSController ssController = _currentSceneLevel0.GetComponentInChildren<SSController>();
		if (ssController != null) {
			ssController.Set(data);
		}
		
		if(ssController != null) {
			ssController.SendMessage("OnStartShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}
		// Show returns the animation length; 0 skips the wait, otherwise the code waits that
		// length plus 0.1 s before dropping the shield.
		float time = _currentSceneLevel0.Show();
		if(time != 0){
			yield return new WaitForSeconds(time + 0.1f);
		}
		ShieldOff(1);
		if(ssController != null) {
			ssController.SendMessage("OnFinishShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}
		
		_isShowing = false;
		
		ChangeTabMenu(sceneName);
	}
	
	void ChangeTabMenu(string sceneName)
	{
		// Only the five listed scene names change the tab; any other name, or no TabMenu assigned,
		// leaves the tabs as they are.
		if(_tabMenu == null) return;
		
		switch(sceneName)
		{
			case("Game"):
				_tabMenu.ChangeTabView(TabController.Tab.QUEST, true);
				break;
			case("MissionPanel"):
				_tabMenu.ChangeTabView(TabController.Tab.MAP, true);
				break;
			case("WareHousePanel"):
				_tabMenu.ChangeTabView(TabController.Tab.FUSION, true);
				break;
			case("NotePanel"):
				_tabMenu.ChangeTabView(TabController.Tab.Note, true);
				break;
			case("ProcessorPanel"):
				_tabMenu.ChangeTabView(TabController.Tab.PROCESSOR, true);
				break;
		}
	}
	
	void ActiveSceneLevel0(bool active)
	{
		if(_currentSceneLevel0 == null){
			return;
		}
		
		_currentSceneLevel0.gameObject.SetActive(active);
		// An exact type match, so only SSPanelRoot3d itself has its root3d toggled, not a
		// subclass.
		if(_currentSceneLevel0.GetType() == typeof(SSPanelRoot3d)){
			SSPanelRoot3d temp = (SSPanelRoot3d)_currentSceneLevel0;
			temp.root3d.gameObject.SetActive(active);
		}
	}
	
	IEnumerator IELoadSceneLevel0(string sceneName){
		// The additive load keeps the scenes already open; yielding the AsyncOperation resumes
		// after the load finishes.
		AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
		yield return async;
		AddSceneLevel0(sceneName);
	}
	
	void AddSceneLevel0(string sceneName){
		// Expects the loaded scene to have a root object named exactly like the scene, with an
		// SSPanel below it.
		GameObject sceneObject = GameObject.Find(sceneName);
		SSPanel panel = sceneObject.GetComponentInChildren<SSPanel>();
		
		_currentSceneLevel0 = panel;
		
		// Dictionary.Add throws on a name already present; the caller only reaches this for names
		// not yet cached.
		_sceneLevel0Dict.Add(sceneName, _currentSceneLevel0);
		
		// On narrow screens (below 0.67) each UIAnchor is bound to _cameraPanel; on wider screens
		// the anchors are switched off.
		UIAnchor[] anchors = _currentSceneLevel0.GetComponentsInChildren<UIAnchor>();
		foreach(UIAnchor anchor in anchors)
		{
			float aspect = (float)(Screen.width)/Screen.height;
			if(aspect < 0.67f)
			{
				anchor.uiCamera = _cameraPanel;
			}else{
				anchor.enabled = false;
			}
		}
		
		// The panel's parent is moved into _panels[0] before the scene object is deactivated, so
		// that deactivation does not take the panel with it.
		TransUtil.ResetTransform(_currentSceneLevel0.transform.parent, _panels[0]);
		
		if(_currentSceneLevel0.GetType() == typeof(SSPanelRoot3d)){
			SSPanelRoot3d temp = (SSPanelRoot3d)_currentSceneLevel0;
			TransUtil.ResetTransform(temp.root3d, _root3d);
		}
		
		sceneObject.transform.parent = _trashCan;
		sceneObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns null while another hide is running; the warning is logged only in debug builds.
	/// </summary>
	public Coroutine HidePopup(bool immediate = false) {
		if(_isHiding) {
			if(Global.IsDebug) {
				Debug.LogWarning("Can't hide scene because an other panel is animating to hide");
			}
			return null;
		} else {
			return StartCoroutine(IEHidePopup(immediate));
		}
	}
	
	public Coroutine ShowPopup(string sceneName, GameObject eventReceiver, object data = null) {
		if(_isShowing) {
			if(Global.IsDebug) {
				Debug.LogWarning("Can't show " + sceneName + " because an other panel is loading or animating to show");
			}
			return null;
		} else {
			return StartCoroutine(IEShowPopup(sceneName, eventReceiver, data));
		}
	}
	
	public IEnumerator IEHidePopup(bool immediate) {
		_isHiding = true;
		if(!immediate){
			ShieldOn(true);
		}
		// Stack.Pop throws on an empty stack, so this needs at least one popup open.
		_currentPanel = _sceneStack.Pop();
		
		SSController ssController = _currentPanel.GetComponentInChildren<SSController>();
		if(ssController != null) {
			ssController.SendMessage("OnStartHidePanel", SendMessageOptions.DontRequireReceiver);
		}
		
		_currentLevel--;
		
		// Trace with one popup (level 1): shield 1 goes on transparent, the level drops to 0,
		// shield 0 fades from MASK_ALPHA to 0 during the hide, then shield 1 and shield 0 are
		// turned off and touch is unlocked. The immediate path snaps the panel and skips the fade.
		if(!immediate){
			float time = _currentPanel.Hide();
			HideShieldTween(time);
			yield return new WaitForSeconds(time + 0.1f);
			ShieldOff(_currentLevel + 1);
		}
		else{
			_currentPanel.HideImme();
		}
		
		ShieldOff();
		
		SSPanel tempPanel = _currentPanel;
		
		// The panel below becomes current again, or null once the stack is empty.
		if(_sceneStack.Count >= 1){
			_currentPanel = _sceneStack.Peek();
		}else{
			_currentPanel = null;
		}
		
		_isHiding = false;
		
		if(ssController != null) {
			ssController.SendMessage("OnFinishHidePanel", SendMessageOptions.DontRequireReceiver);
		}
		
		tempPanel.gameObject.SetActive(false);
		
		// A controller that asks to be destroyed is removed from the cache by its own scene name,
		// so the next ShowPopup for it loads the scene again.
		if(ssController != null && ssController.IsDestroyAfterHide()) {
			_sceneDict.Remove(ssController.GetSceneName());
			Destroy(tempPanel.gameObject);
		}
		
		if(!immediate){
			yield return null;
		}
	}
	
	public IEnumerator IEShowPopup(string sceneName, GameObject eventReceiver, object data = null) {
		_isShowing = true;
		// Dims the shield of the level being covered (and locks touch when that is level 0), then
		// raises a transparent shield on the new level.
		ShieldOn();
		_currentLevel = _currentLevel + 1;
		ShieldOn(true);
		yield return null;
		
		if(_sceneDict.ContainsKey(sceneName))
		{
			_currentPanel = _sceneDict[sceneName];
			_currentPanel.gameObject.SetActive(true);
			AddPanelToCurrentLevel();
		}
		else{
			yield return StartCoroutine(IELoadScenePopup(sceneName, eventReceiver));
		}
		yield return null;
		
		// Pushed only after the panel is resolved, so the stack top always equals _currentPanel.
		_sceneStack.Push(_currentPanel);
		
		SSController controller = _currentPanel.GetComponentInChildren<SSController>();
		if (controller != null) {
			controller.Set(data);
		}
		
		if(controller != null) {
			controller.SendMessage("OnStartShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}
		yield return null;
		float time = _currentPanel.Show();
		yield return new WaitForSeconds(time + 0.1f);
		// This removes only the new level's transparent shield; the dimmed shield beneath stays
		// until the popup is hidden.
		ShieldOff();
		if(controller != null) {
			controller.SendMessage("OnFinishShowPanel", sceneName, SendMessageOptions.DontRequireReceiver);
		}
		_isShowing = false;
		yield return null;
	}
	
	IEnumerator IELoadScenePopup(string sceneName, GameObject eventReceiver){
		AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
		yield return async;
		AddPanels(sceneName, eventReceiver);
	}
	
	/// <summary>
	/// Same steps as AddSceneLevel0, except the panel goes into the slot for the current popup
	/// level.
	/// </summary>
	void AddPanels(string sceneName, GameObject eventReceiver){
		GameObject sceneObject = GameObject.Find(sceneName);
		SSPanel panel = sceneObject.GetComponentInChildren<SSPanel>();
		_currentPanel = panel;
		
		_sceneDict.Add(sceneName, _currentPanel);
		
		AddPanelToCurrentLevel();
		
		sceneObject.transform.parent = _trashCan;
		sceneObject.SetActive(false);
	}
	
	void AddPanelToCurrentLevel()
	{
		UIAnchor[] anchors = _currentPanel.GetComponentsInChildren<UIAnchor>();
		foreach(UIAnchor anchor in anchors)
		{
			float aspect = (float)(Screen.width)/Screen.height;
			if(aspect < 0.67f)
			{
				anchor.uiCamera = _cameraPanel;
			}else{
				anchor.enabled = false;
			}
		}
		
		TransUtil.ResetTransform(_currentPanel.transform.parent, _panels[_currentLevel]);
	}
	
	void ShieldOn(bool isTransparent, int level) {
		// An already active shield is left alone, so a running fade is not restarted.
		if( _shield[level].activeSelf  )  return;
		
		_shield[level].SetActive(true); 
		
		if(!isTransparent)
		{
			GameObject shieldObject = _shield[level].GetComponentInChildren<UISprite>().gameObject;
			TweenAlpha2.Begin( shieldObject , TIME_SHIELD_VISIABLE,0f, MASK_ALPHA);
		}
		else{
			// A transparent shield stays active with its sprite at alpha 0.
			_shield[level].GetComponentInChildren<UISprite>().alpha = 0;		
		}
	}
	
	public void ShieldOn(bool isTransparent) {
		// Touch input and WareHouseDrapManager are locked only while SSSceneManager is at level 1
		// and no popup is open here yet.
		if(SSSceneManager.Instance.currentLevel == 1)
		{
			if(_currentLevel == 0 && TouchController.Instance != null)
			{				
				TouchController.Instance.enabled = false;
			}
			if (_currentLevel == 0)
			{				
				WareHouseDrapManager.SetEnable(false);
			}
			if(_currentLevel == 0 && Global.IsDebug){
				Debug.Log("SSSceneTopManager: Lock Touch");
			}
		}
		ShieldOn(isTransparent, _currentLevel);
	}
	
	public void ShieldOn() {
		ShieldOn(false);
	}

	void ShieldOff(int level) {
		_shield[level].SetActive(false); 
	}
	
	public void ShieldOff() {
		// Mirrors ShieldOn: it turns off the current level's shield and unlocks only under the
		// same level conditions.
		_shield[_currentLevel].SetActive(false);
		
		if(SSSceneManager.Instance.currentLevel == 1)
		{
			if(_currentLevel == 0 && TouchController.Instance != null)
			{
				TouchController.Instance.enabled = true;
			}
			if (_currentLevel == 0)
			{				
				WareHouseDrapManager.SetEnable(true);
			}
			if (_currentLevel == 0 && Global.IsDebug)
			{
				Debug.Log("SSSceneTopManager: Unlock Touch");
			}
		}
	}
	
	void HideShieldTween(float time){
		// Fades the current level's shield from MASK_ALPHA to 0 over the given hide time.
		GameObject shieldObject = _shield[_currentLevel].GetComponentInChildren<UISprite>().gameObject;
		TweenAlpha2.Begin( shieldObject , time, MASK_ALPHA, 0f);
	}
	
	SSPanel PopStack() {
		if (_sceneStack.Count > 0) {
			return _sceneStack.Pop();
		}

		return null;
	}
	
	SSPanel PopStack(Stack<SSPanel> stack) {
		if (stack.Count > 0) {
			return stack.Pop();
		}

		return null;
	}
	
	public void ShieldOnLevel0(){
		// Raises the level-0 shield with a dimming fade, without the touch locking done by the
		// public ShieldOn.
		ShieldOn(false, 0);
	}
	public void ShieldOffLevel0(){
		ShieldOff(0);
	}
}
