/*
 * Base for a paged view's content: it remembers which page it shows, lets subclasses override Set,
 * PreDrag and Refresh, and takes its movement state from its PageManager.
 */
using UnityEngine;

public class PageContent : MonoBehaviour {

	[HideInInspector]
	public PageManager pageManager;

	private int viewingPage = 0;

	public int ViewingPage {
		get { return viewingPage; }
	}

	public virtual void Set (int page)
	{
		viewingPage = page;
	}

	public virtual void PreDrag (SIDE direction, int bufferPage)
	{
		Set(bufferPage);
	}

	public void ResetCache () {
		viewingPage = -1;
	}

	public bool IsMoving {
		get { return pageManager.IsMoving; }
	}

	public virtual void Refresh(int page)
	{

	}
}
