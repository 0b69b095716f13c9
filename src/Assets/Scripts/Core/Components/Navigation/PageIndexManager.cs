/*
 * Highlights the icon of the current page each time the pager updates its index.
 */
using UnityEngine;

public class PageIndexManager : PageManager {
	[SerializeField]
	private UISprite[] pageIcons;
	
	[SerializeField]
	private string pageOn = "pager_on";

	[SerializeField]
	private string pageOff = "pager_off";

	protected override void UpdatePageIndex (int page)
	{
		base.UpdatePageIndex (page);
		for (int i = 0; i < pageIcons.Length; i++) {
			if(i + 1 == page) {
				pageIcons[i].spriteName = pageOn;
			} else {
				pageIcons[i].spriteName = pageOff;
			}
			if(!pageIcons[i].gameObject.activeSelf) {
				pageIcons[i].gameObject.SetActive(true);
			}
		}
		// Icons from index MaxPage onward are hidden again, so with MaxPage 3 and five icons,
		// icons 4 and 5 stay off.
		for (int i = MaxPage; i < pageIcons.Length; i++) {
			pageIcons[i].gameObject.SetActive(false);
		}
	}
}
