/*
 * Scrolls a horizontal strip of pages by moving one transform, using just two recycled page
 * objects: the visible one and a free one that is placed and filled with the neighbouring page
 * before it comes into view. Page n sits at local x pageWidth*(n-1) and the strip is shifted by
 * the negative of that, so the chosen page lands at the strip's origin. A press inside the two
 * limit markers starts a drag, and on release a fast flick or a page pushed past a limit turns the
 * page, otherwise it snaps back. Awake must create both slots before Start fills slot 0 with page
 * 1.
 */
using UnityEngine;

public class PageManager : MonoBehaviour {
	
	private enum MouseState
	{
		UP = 0,
		DOWN,
		DRAG
	}
	
	/// <summary>
	/// Drag speed in local units per second at release; e.g. 150 units in 0.1 s gives 1500, enough
	/// to flip a page without crossing a limit.
	/// </summary>
	private const float MIN_SPEED_FOR_FAST_DRAG_MODE = 700.0f;
	/// <summary>
	/// World-space horizontal movement a press must exceed before it becomes a drag, so small
	/// jitters leave the strip still.
	/// </summary>
	private const float MIN_DISTANCE_FOR_DRAG = 0.03f;
	
	[SerializeField]
	private Transform moveTarget;
	
	[SerializeField]
	private GameObject pagePrefab;
	
	[SerializeField]
	private int maxPage;

	[SerializeField]
	private int pageWidth;

	[SerializeField]
	private GameObject buttonPrev;

	[SerializeField]
	private GameObject buttonNext;

	private Transform limitTopLeft;
	private Transform limitBottomRight;

	[SerializeField]
	protected Transform indexPivot;

	private PageContent[] pages;

	/// <summary>
	/// Slot (0 or 1) in pages holding the visible page; the other slot is the free buffer.
	/// </summary>
	private int curIndex;
	private int curPage = 1;
	private Vector3 ogiLocalPossion;
	private Vector3 ogiWorldPossion;

	private bool isMoving = false;
	private bool isDraging = false;

	private Vector3 offset = Vector3.zero;

	private MouseState mouseState = MouseState.UP;

	private float TIME_CHANGE_PAGE = 0.2f;

	private float lastMouseDown;

	private bool _isEnable = true;

	public int MaxPage {
		get { return maxPage; }
		// Setting the page count refreshes the index display and buttons for the current page.
		set {
			maxPage = value;
			UpdatePageIndex(curPage);
		}
	}

	public void SetEnable (bool isEnable) {
		// Enabling only takes effect with more than one page; any half-finished press is dropped
		// either way.
		if(isEnable) {
			isEnable = maxPage > 1;
		}
		_isEnable = isEnable;
		mouseState = MouseState.UP;
	}

	void Awake ()
	{
		ogiWorldPossion = moveTarget.position;
		ogiLocalPossion = moveTarget.localPosition;
		mouseState = MouseState.UP;
		curIndex = 0;
		curPage = 1;
		limitTopLeft = transform.FindChild ("LimitTopLeft");
		limitBottomRight = transform.FindChild ("LimitBottomRight");

		pages = new PageContent[2];
		pages[0] = CreatePage (1);
		pages[1] = CreatePage (2);
	}
	
	void Start ()
	{
		pages[0].Set(1);
	}
	
	PageContent CreatePage (int page)
	{
		GameObject obj = (GameObject)Instantiate (pagePrefab);
		obj.transform.parent = moveTarget;
		obj.transform.localScale = Vector3.one;
		Vector3 pos = Vector3.zero;
		pos.x =  pageWidth * (page - 1);
		obj.transform.localPosition = pos;
		
		
		PageContent content = obj.GetComponent<PageContent>();
		if(content != null) {
			content.pageManager = this;
			return content;
		}
		else {
			Debug.LogError("Page prefab do not have a 'PageContent' script! You must override function 'Set' of this script to setup content of each page.");
			Destroy(obj);
			return null;
		}
	}
	
	void Update ()
	{
		if(!_isEnable) {
			return;
		}

		if (Input.GetMouseButton (0)) {
			if (mouseState == MouseState.UP) {
				Vector3 position = MouseWorldPosition ();
				
				if (InSquare (position)) {
					// The strip position and the gap to the pointer are stored at press so the
					// strip follows without jumping to the cursor.
					ogiWorldPossion = moveTarget.position;
					ogiLocalPossion = moveTarget.localPosition;
					offset = ogiWorldPossion - position;
					offset.z = 0;
					mouseState = MouseState.DOWN;
					lastMouseDown = Time.realtimeSinceStartup;
				}
			} else {
				Vector3 position = MouseWorldPosition () + offset;
				position.y = ogiWorldPossion.y;
				position.z = ogiWorldPossion.z;
				
				// Dragging left asks for the next page; PreDrag refuses at either end, which keeps
				// the strip from moving past the first or last page.
				if (Mathf.Abs (position.x - ogiWorldPossion.x) > MIN_DISTANCE_FOR_DRAG || mouseState == MouseState.DRAG) {
					if (position.x < ogiWorldPossion.x) {
						if (PreDrag (SIDE.LEFT)) {
							isDraging = true;
							mouseState = MouseState.DRAG;
							moveTarget.position = position;
						}
					} else if (position.x > ogiWorldPossion.x) {
						if (PreDrag (SIDE.RIGHT)) {
							isDraging = true;
							mouseState = MouseState.DRAG;
							moveTarget.position = position;
						}
					}
				}
			}
		} else if (Input.GetMouseButtonUp (0)) {
			if (mouseState == MouseState.DRAG) {
				isDraging = false;
				Vector3 localPos = moveTarget.localPosition;
				// Time is measured from the press, not from when the drag threshold was crossed.
				float dragTime = Time.realtimeSinceStartup - lastMouseDown;
				float dragDistance = Mathf.Abs(ogiLocalPossion.x - localPos.x);
				float dragSpeed = dragDistance / dragTime;
				
				if (dragSpeed >= MIN_SPEED_FOR_FAST_DRAG_MODE) { // fast drag
					if (localPos.x < ogiLocalPossion.x) {
						NextPage ();
					} else if (localPos.x > ogiLocalPossion.x) {
						PrevPage ();
					}
				} else {
					// A slow release turns the page only if the visible page's origin has been
					// dragged past a limit marker; otherwise it returns to its slot.
					PageContent content = GetCurrentPage ();
					Vector3 pos = content.transform.position;
					if(pos.x <= limitTopLeft.position.x) {
						NextPage ();
					}
					else if (pos.x >= limitBottomRight.position.x) {
						PrevPage ();
					} else {
						FixPosition ();
					}
				}
			}
			mouseState = MouseState.UP;
		}
	}

	protected virtual bool PreDrag (SIDE direction)
	{
		// Moving the strip left reveals curPage + 1, moving it right reveals curPage - 1.
		int buffPage = direction == SIDE.LEFT ? curPage + 1 : curPage - 1;
		if(buffPage < 1 || buffPage > maxPage) {
			return false;
		}
		
		PageContent bufferContent = GetFreePage();
		// The buffer is only rebuilt when it shows a different page, so each drag frame does not
		// reload it.
		if(buffPage != bufferContent.ViewingPage) {
			SetPagePossition(bufferContent , buffPage);
			SetPageContent(bufferContent , buffPage);
			bufferContent.PreDrag(direction , buffPage);
		}
		return true;
	}

	protected bool SetPagePossition (PageContent pageContent , int page)
	{
		Vector3 pos = pageContent.transform.localPosition;
		pos.x = pageWidth * (page - 1);
		pageContent.transform.localPosition = pos;
		return true;
	}

	protected virtual void SetPageContent (PageContent pageContent , int page)
	{
		pageContent.Set(page);
	}

	public virtual void PrevPage () {
		// Requests are ignored while a tween is running, so repeated taps do not stack
		// mid-animation.
		if(isMoving || !_isEnable) {
			return;
		}

		if(GoToPage(curPage - 1)) {
			UpdatePageIndex(curPage);
		}
	}

	public virtual void NextPage () {
		if(isMoving || !_isEnable) {
			return;
		}
		
		if(GoToPage(curPage + 1)) {
			UpdatePageIndex(curPage);
		}
	}

	public virtual void GoToInstantly (int page)
	{
		if(GoToPage(page , true)) {
			UpdatePageIndex(page);
		}
	}

	public virtual void GoTo (int page)
	{
		Debug.LogWarning("GoTo(): " + page + " is not fix error. when go to far page will see black page.");
		if(GoToPage(page)) {
			UpdatePageIndex(page);
		}
	}
	

	void FixPosition () {
		MoveToPage(curPage , false);
	}

	bool GoToPage (int page , bool isInstantly = false)
	{
		// Returns false for the current page or an out-of-range page, so callers skip the index
		// update.
		if (curPage == page || page < 1 || page > maxPage) {
			return false;
		}
		PageContent newContent = GetFreePage();

		SetPagePossition (newContent , page);
		if(newContent.ViewingPage != page) {
			SetPageContent(newContent , page);
		}

		MoveToPage(page , isInstantly);

		// The free slot now holds the target page, so it becomes current and the old page becomes
		// the free buffer.
		curIndex = GetFreePageIndex ();
		curPage = page;
		return true;
	}

	void MoveToPage (int page , bool isInstantly)
	{
		Vector3 moveTo = moveTarget.localPosition;
		// e.g. pageWidth 800 and page 3 give -1600, cancelling the page's local x of 1600.
		moveTo.x = - (pageWidth * (page - 1));
		if(isInstantly) {
			// The existing tween is destroyed first so it does not keep moving the strip after the
			// jump.
			StopTween(moveTarget.gameObject);
			isMoving = false;
			moveTarget.localPosition = moveTo;
		}
		else {
			isMoving = true;
			TweenPosition tween = TweenPosition.Begin(moveTarget.gameObject , TIME_CHANGE_PAGE , moveTo);
			tween.method = UITweener.Method.EaseOut;
			// The tween calls MoveCompleted on this object by name when done, which clears
			// isMoving and updates the buttons.
			tween.callWhenFinished = "MoveCompleted";
			tween.eventReceiver = gameObject;
		}
	}

	void MoveCompleted ()
	{
		isMoving = false;
		SetButtonNextPrev ();
	}

	PageContent GetCurrentPage ()
	{
		return pages [curIndex];
	}

	int GetFreePageIndex ()
	{
		// With two slots the free index is the other one: 0 gives 1, 1 gives 0.
		return 1 - curIndex;
	}

	PageContent GetFreePage ()
	{
		return pages [GetFreePageIndex ()];
	}

	protected virtual void UpdatePageIndex (int page)
	{
		SetButtonNextPrev ();
	}

	Vector3 MouseWorldPosition ()
	{
		Vector3 screenPos = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, moveTarget.position.z);
		return UICamera.mainCamera.ScreenToWorldPoint (screenPos);
	}

	bool InSquare (Vector3 point)
	{
		// The markers form a rectangle with top-left above bottom-right, and the point must lie
		// strictly between them on both axes.
		if (point.x > limitTopLeft.position.x) {
			if (point.x < limitBottomRight.position.x) {
				if (point.y < limitTopLeft.position.y) {
					if (point.y > limitBottomRight.position.y) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public void ReloadAll (int targetPage)
	{
		// Out-of-range targets fall back to page 1.
		if(targetPage < 1 || targetPage > maxPage) {
			targetPage = 1;
		}
		curPage = targetPage;

		PageContent thisContent = GetCurrentPage ();
		thisContent.Set (targetPage);

		PageContent freeContent = GetFreePage ();
		// The free slot's cache is reset and it is parked at the following page's position, ready
		// for the next drag.
		freeContent.ResetCache ();

		SetPagePossition (thisContent, targetPage);
		SetPagePossition (freeContent, targetPage + 1);
		
		Vector3 position = moveTarget.localPosition;
		position.x = -(pageWidth * (targetPage - 1));
		moveTarget.localPosition = position;

		UpdatePageIndex (targetPage);
	}

	public void ReloadAll ()
	{
		ReloadAll (curPage);
	}

	public void ReloadCurrentPage ()
	{
		GetCurrentPage().Set(curPage);
		SetButtonNextPrev ();

		Vector3 position = moveTarget.localPosition;
		position.x = -(pageWidth * (curPage - 1));
		moveTarget.localPosition = position;
	}

	public int CurrentPage {
		get { return curPage; }
	}

	public bool IsMoving {
		// Counts both a running tween and an active drag.
		get { return isMoving || isDraging; }
	}

	public void SetButtonNextPrev ()
	{
		if(buttonNext != null) {
			buttonNext.SetActive (curPage < maxPage);
		}
		
		if(buttonPrev != null) {
			buttonPrev.SetActive (curPage > 1);
		}
	}

	public void Reset ()
	{
		// The tween is removed before reloading so it cannot move the strip away from page 1
		// afterwards.
		StopTween(moveTarget.gameObject);
		isMoving = false;
		ReloadAll(1);
		ResetIndexPosition ();
	}

	protected virtual void ResetIndexPosition ()
	{

	}

	void StopTween (GameObject obj)
	{
		TweenPosition posTween = obj.GetComponent<TweenPosition>();
		if(posTween != null) {
			Destroy(posTween);
		}
	}

	public void RefreshAllPage ()
	{
		for (int i = 0; i < 2; i++) {
			// Each slot's page number is derived from its position: local x 1600 with width 800
			// gives page 3.
			pages[i].Refresh(Mathf.RoundToInt(pages[i].transform.localPosition.x / pageWidth) + 1);
		}
	}
}
