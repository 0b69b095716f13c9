/*
 * Marks the current page in a row of pager icons and centres that row on its pivot.
 */
using UnityEngine;

public class NotePageManager : PageManager {

	[SerializeField]
	private UISprite[] pageIcons;

	private readonly string pageOn = "pager_on";
	private readonly string pageOff = "pager_off";
	
	protected override void UpdatePageIndex (int page) {
		for (int i = 0; i < pageIcons.Length; i++) {
			// page is 1-based, so page 1 lights icon 0. Icons from index MaxPage onward are then
			// hidden: MaxPage 3 with 5 icons hides icons 3 and 4.
			if(i + 1 == page) {
				pageIcons[i].spriteName = this.pageOn;
			} else {
				pageIcons[i].spriteName = this.pageOff;
			}
			if(!pageIcons[i].gameObject.activeSelf) {
				pageIcons[i].gameObject.SetActive(true);
			}
		}
		
		for (int i = this.MaxPage; i < pageIcons.Length; i++) {
			pageIcons[i].gameObject.SetActive(false);
		}
	}

	protected override void ResetIndexPosition() {
		if (pageIcons.Length == 0 || indexPivot == null) {
			return;
		}

		// １つだけのサイズ + Padding
		float width = pageIcons[0].transform.localScale.x;
		float padding = 0;
		// With padding 0, the width is MaxPage times one icon's x scale. Shifting the pivot left
		// by half of that centres the row.
		float totalWidth = this.MaxPage * (width + padding);
		indexPivot.localPosition = new Vector3(-totalWidth / 2, indexPivot.localPosition.y, indexPivot.localPosition.z);
	}

}
