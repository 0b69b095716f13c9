/*
 * Builds the note's food list under a grid. For each food id in the table, it reuses a cached item
 * or instantiates one, repositions the grid, waits a frame, then fills the item with the player's
 * count for that food. Items are cached by id, so calling Set again updates entries instead of
 * duplicating them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ＮＯＴＥの食コントローラー
/// </summary>
public class NoteFoodListController : MonoBehaviour {
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private GameObject foodPrefab;

	private Transform _trans;
	private Dictionary<int, NoteFoodListItem> createdFoods;

	void Awake () {
		this.createdFoods = new Dictionary<int, NoteFoodListItem>();
		this._trans = this.transform;
	}
	
	public void Set() {
		this.StartCoroutine(this.MakeListFood());
	}
	
	/// <summary>
	/// リストを作成
	/// </summary>
	private IEnumerator MakeListFood() {
	
		List<int> foodIds = DFoodTable.GetAllFoodIds();
		
		foreach(int foodid in foodIds) {
			NoteFoodListItem foodControl = null;
			if(!this.createdFoods.ContainsKey(foodid)) {
				GameObject foodObj = Instantiate(this.foodPrefab) as GameObject;
				foodObj.transform.parent = this._trans;
				foodObj.transform.localScale = Vector3.one;
				foodObj.transform.localPosition = Vector3.zero;
				foodControl = foodObj.GetComponent<NoteFoodListItem>();
				createdFoods.Add(foodid, foodControl);
			}
			else {
				foodControl = createdFoods[foodid];
			}
			
			grid.Reposition();
			// Waiting one frame per item spreads creation across frames, and the count is set
			// after the grid has been repositioned.
			yield return null;
			
			int number = DataLogic.GetFoodStats(foodid);
			foodControl.Set(foodid, number);
		}
	}
}
