/*
 * Runs the tutorial as a chain of state components added to this object by class name. Each
 * state's finish event calls NextState, which adds the state named by the current one and destroys
 * the old one. The chain starts at TutGuideWelcomeState. A stored flag keeps the tutorial off once
 * it has been completed.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager: MonoBehaviour {
	
	/// <summary>
	/// PlayerPrefs key: 0 or missing means the tutorial is not done, 1 means it is done.
	/// </summary>
	private const string DONE_TUTORIAL = "done_tutorial";
	private static TutorialManager _instance;
	
	private TutorialState currentState;
	
	private bool isRunningTutorial;
	
	public static TutorialManager Instance { get { return TutorialManager._instance; } }
	
	private void Awake() {
		TutorialManager._instance = this;
		int done_tutorial = PlayerPrefs.GetInt(DONE_TUTORIAL, 0);
		// Any call from the public entry points returns early once this is false.
		this.isRunningTutorial = (done_tutorial == 0);
	}

	public bool IsRunningTutorial { get { return this.isRunningTutorial; } }
	
	
	public void NextState() {
		
		if (!this.isRunningTutorial) return;
		
		TutorialState previousState = this.currentState;
		// Without the tutorial panel, the panel is opened first and the step waits for it in a
		// coroutine.
		if (TutorialSSController.Instance == null) {
			StartCoroutine(IENextState());
		} else {
			this.Next();
		}

		if (previousState != null) {
			// The previous state is destroyed right away, even when the next state is still
			// waiting for the panel.
			Destroy(previousState);
		}
	}
	
	public void SetFinishCurrentAndWaitNextState() {
		if (!this.isRunningTutorial) return;
		currentState.SetFinishState();
	}
	
	/// <summary>
	/// Marks the current state finished and then advances at once.
	/// </summary>
	public void SetFinishCurrentAndNextState() {
		this.SetFinishCurrentAndWaitNextState();
		this.NextState();
	}
	
	public void OnTouchAnywhere() {
		if (!this.isRunningTutorial) return;
		currentState.OnTouchAnywhere();
	}
	
	public void SetFinishAllTutorial() {
		this.isRunningTutorial = false;
		PlayerPrefs.SetInt(DONE_TUTORIAL, 1);
		SSSceneTopManager.Instance.HidePopup(immediate: true);
		AdvertiseManager.ShowBanerAdv (true);
	}
	
	IEnumerator IENextState() {
		if (TutorialSSController.Instance == null)
			SSSceneTopManager.Instance.ShowPopup("TutorialPanel", this.gameObject, null);
			
		// Polls once per frame until the popup has created its controller.
		while (TutorialSSController.Instance == null) {
			yield return null;
		}
		
		this.Next();
	}


	private void Next() {
		string nextState = string.Empty;
		// The first call starts from LoadCurrentState, and later calls ask the current state for
		// its successor.
		if (currentState == null) {
			nextState = this.LoadCurrentState();
		} else {
			nextState = this.currentState.GetNextState();
		}

		if (!string.IsNullOrEmpty(nextState)) {
			// The string must be a component class name, for example "TutGuideWelcomeState".
			Component state = this.gameObject.AddComponent(nextState);
			currentState = (TutorialState)state;
			currentState.Init();
			// The subscription makes the state's own finish event advance the chain.
			currentState.onFinishState += this.OnFinishCurrentState;
		} else {
			// If all states are done.
			SSSceneTopManager.Instance.HidePopup(immediate:false);
		}
	}
	
	#region Public Methods
	
	public TutorialState GetCurrentState() {
		return this.currentState;
	}
	
	#endregion
	
	private string LoadCurrentState() {
		return "TutGuideWelcomeState";
	}
	
	private void OnFinishCurrentState() {
		this.NextState();
	}
}
