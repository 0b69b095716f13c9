/*
 * Base class for a mission slot: holds the slot's `exchangeData`, sets the food icon and name
 * sprites from a food id, and toggles the select frame. Subclasses override `Select`, `UnSelect`
 * and `SetFinished`.
 */
using UnityEngine;

public class MissionItemController : MonoBehaviour {

	public UISprite icon;
	public GameObject selectFrame;
	public UISprite foodName;
	public UISprite background;
	[HideInInspector]
	public DExchange exchangeData;

	public void SetIconAndName(int foodId){
		icon.transform.parent.localScale = new Vector3 (0.65f, 0.65f, 1f);
		icon.spriteName = "f" + foodId.ToString ();
		icon.MakePixelPerfect();
		foodName.spriteName = "label_" + foodId.ToString ();
		foodName.MakePixelPerfect();
	}

	public virtual void Select() {
		selectFrame.SetActive (true);
	}

	public virtual void UnSelect(){
		selectFrame.SetActive (false);
	}

	/// <summary>
	/// A click on the item that is already selected is ignored, so its `Select` does not run again.
	/// </summary>
	void OnMissionClick(){
		if (MissionController.Instance.selectedItem != this) {
			Select ();
		}
	}

	public virtual void SetFinished(bool b) {
	}
}
