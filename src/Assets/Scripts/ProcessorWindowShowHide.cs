/*
 * Slides a processor window in and out using a Unity animation plus an iTween move of a sliding
 * root. It tracks whether the window is hidden and whether a transition is running, so ToggleShow
 * can pick Show or Hide and ignore calls made mid-transition. Awake records the root's rest
 * position and snaps the window hidden. The move-in and move-out completion methods clear the
 * animating flag and set the hidden state. After move-in, the close button is positioned one frame
 * later.
 */
using UnityEngine;
using System.Collections;

public class ProcessorWindowShowHide : MonoBehaviour
{
	#region Serialized variables
	[SerializeField] GameObject closeButton;
	[SerializeField] ProcessorWindowController windowControl;
	[SerializeField] Transform processorPos;
	[SerializeField] PageManager pageManager;
	[SerializeField] Transform mSlidingRoot;
	#endregion
	
	#region Private variables
	/// <summary>
	/// Rest position of the sliding root: Hide tweens back to it, and Show tweens to 98 units below
	/// it.
	/// </summary>
	Vector3 _slidingRootOriginPos;
	bool _isAnimating = false;
	bool _isHiding = true;	
	#endregion
	
	#region MonoBehaviour methods
	void Awake()
	{
		_slidingRootOriginPos = mSlidingRoot.localPosition;
		HideNow();
	}

	public void HideNow()
	{
		pageManager.SetEnable(false);
		Vector3 pos = this.transform.localPosition;
		// Snaps the window to local y 900 with no animation, so the hidden state holds at once,
		// even in Awake.
		pos.y = 900.0f;
		this.transform.localPosition = pos;
		_isHiding = true;
		if (closeButton.activeSelf) {
			closeButton.SetActive(false);
		}
		mSlidingRoot.localPosition = _slidingRootOriginPos;
		SSSceneManager.Instance.ShowTabMenu(false);
	}
	
	#endregion
	
	#region Private methods
	void ProcessWindowMoveInCompleted()
	{
		_isAnimating = false;
		_isHiding = false;
		StartCoroutine(SetButtonPosition());
	}
	
	private IEnumerator SetButtonPosition()
	{
		// Waits until the end of the frame before reading the arrow's x. Only then does it align
		// processorPos and move the close button to processorPos's world position.
		yield return new WaitForEndOfFrame();
		Vector3 pos = processorPos.localPosition;
		pos.x = ProcessorWindowController.Instance.arrow.localPosition.x;
		processorPos.localPosition = pos;
		pos = processorPos.position;
		closeButton.transform.position = pos;
		closeButton.SetActive(true);
	}
	
	void ProcessWindowMoveOutCompleted()
	{
		StartCoroutine(ProcessWindowMoveOutCompletedAction());
	}

	private IEnumerator ProcessWindowMoveOutCompletedAction()
	{
		// The flags are cleared only at the end of the frame, so a new toggle is not accepted
		// during the frame the move-out finishes.
		yield return new WaitForEndOfFrame();
		_isAnimating = false;
		_isHiding = true;
	}
	
	public bool IsCanShow()
	{
		return _isHiding && !_isAnimating;
	}
	
	public bool IsCanHide()
	{
		return !_isHiding && !_isAnimating;
	}
	
	public void Hide()
	{
		pageManager.SetEnable(false);
		iTween.MoveTo(mSlidingRoot.gameObject,
			iTween.Hash("x", _slidingRootOriginPos.x,
				"y", _slidingRootOriginPos.y,
				"time", 0.15f,
				"isLocal", true,
				"looptype", "none",
				"easetype", iTween.EaseType.linear));
		this.animation.Play("ProcessWindowOutAnime");
		SSSceneManager.Instance.ShowTabMenu(true);
		if (closeButton.activeSelf) {
			closeButton.SetActive(false);
		}
	}
	
	public void Show()
	{
		if (!this.gameObject.activeInHierarchy) {
			this.gameObject.SetActive(true);
		}
		if (closeButton.activeSelf) {
			closeButton.SetActive(false);
		}
		SSSceneManager.Instance.HideTabMenu(true);
		this.animation.Play("ProcessWindowInAnime");
		iTween.MoveTo(mSlidingRoot.gameObject,
			iTween.Hash("x", _slidingRootOriginPos.x,
				"y", _slidingRootOriginPos.y - 98.0f,
				"time", 0.15f,
				"isLocal", true,
				"looptype", "none",
				"easetype", iTween.EaseType.linear));
		// The 0.51 s delay runs well past the 0.15 s slide before page dragging is re-enabled.
		Invoke("EnableDragPage", 0.51f);
			
	}
	
	void EnableDragPage()
	{
		if (TutorialManager.Instance.IsRunningTutorial) {
			pageManager.SetEnable(false);
		} else {
			pageManager.SetEnable(true);
		}
	}
	
	public void ToggleShow()
	{
		if (_isAnimating) {
			return;
		}
		// Only the completion methods clear this flag, so if neither runs, every later toggle is
		// ignored.
		_isAnimating = true;
		if (_isHiding) {
			Show();
		} else {
			Hide();
		}
	}
	
	void OnCloseClick()
	{
		windowControl.OnCloseClick();  
        TutorialManager.Instance.NextState(); 
	}
	#endregion
}
