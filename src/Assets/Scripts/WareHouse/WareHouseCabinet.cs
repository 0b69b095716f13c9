/*
 * Lays out up to sixteen food boxes in a four-by-four grid and reuses the box objects each time
 * the cabinet is refilled. A refill is BeginSet, then one Put per item, then EndSet, which hides
 * pooled boxes that pass did not fill. Each box's active and selected state drives selection
 * queries, counting and selling. Selling a selected box hides it and flies a coin to the
 * controller's coin root.
 */
using UnityEngine;
using System.Collections.Generic;

public class WareHouseCabinet : MonoBehaviour
{
	/// <summary>
	/// COLUM*ROW caps the cabinet at sixteen boxes; Put calls beyond that are ignored.
	/// </summary>
	const int COLUM = 4;
	const int ROW = 4;
	/// <summary>
	/// Local x of each column within a separator row, indexed by iIndex % COLUM.
	/// </summary>
	int[] possitionx = new int[4] {-225, -75, 75, 225};
	
	/// <summary>
	/// One parent transform per row, indexed by iIndex / COLUM, so a full cabinet needs ROW
	/// entries.
	/// </summary>
	[SerializeField]
	Transform[] separators;
	
	[SerializeField]
	GameObject lockContent;
	[SerializeField]
	GameObject unlockContent;
	
	/// <summary>
	/// Next slot to fill during a BeginSet/EndSet pass, which is also how many boxes that pass has
	/// filled.
	/// </summary>
	int iIndex;
	/// <summary>
	/// The pool only grows, and slot i keeps the grid position it was given when it was created.
	/// </summary>
	List<WareHouseBox> boxs;
	
	CacheManager _cache;
	
	void Awake()
	{
		boxs = new List<WareHouseBox>();
	}
	
	public WareHouseController mainController {get;set;}
	
	/// <summary>
	/// Fetched from the controller singleton on first use and then kept.
	/// </summary>
	CacheManager Cache()
	{
		if (_cache == null)
			_cache = WareHouseController.Instance.GetCacheManager();
		return _cache;
	}
	
	public void Lock()
	{
		lockContent.SetActive(true);
		unlockContent.SetActive(false);
	}
	
	public void UnLock()
	{
		lockContent.SetActive(false);
		unlockContent.SetActive(true);
	}
	
	public void BeginSet()
	{
		iIndex = 0;
	}
	
	/// <summary>
	/// For example, with ten pooled boxes and six Put calls, slots 6 to 9 are hidden.
	/// </summary>
	public void EndSet()
	{
		for(int i = iIndex; i < boxs.Count; i++)
			boxs[i].gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Hidden pooled boxes keep their old view state until CreateBox resets it.
	/// </summary>
	public void SelectAll(bool isSelectAll)
	{
		foreach(WareHouseBox box in boxs)
		{
			if(box.IsActive)
				box.ChangeViewOnly(isSelectAll);
		}
	}
	
	public void Put(int foodId, int quantity, int ogiIndex)
	{
		CreateBox(foodId, quantity, ogiIndex);
	}
	
	/// <summary>
	/// Reuses the pooled box at slot iIndex if there is one, or else takes a new one from the cache
	/// and places it. For example, iIndex 6 gives row 1 and column 2, so the box goes under
	/// separators[1] at x = 75. Every filled box is reset to the unselected view.
	/// </summary>
	void CreateBox(int foodId, int num, int ogiIndex)
	{
		if(iIndex >= COLUM*ROW)
			return;

		GameObject boxObject = null;
		WareHouseBox box = null;
		if(iIndex < boxs.Count)
		{
			box = boxs[iIndex];
			boxObject = box.gameObject;
			if(!boxObject.activeSelf)
				boxObject.SetActive(true);
		}
		else
		{
			boxObject = Cache().GetInstanceObject("WareHouseBox");
			
			int row = iIndex / COLUM;
			boxObject.transform.parent = separators[row];
			boxObject.transform.localScale = Vector3.one;
			
			int colum = iIndex % COLUM;
			boxObject.transform.localPosition = new Vector3(possitionx[colum], -8, 0);
			box = boxObject.GetComponent<WareHouseBox>();
			boxs.Add(box);
		}
		
		box.SetUp(foodId, num, ogiIndex);
		box.ChangeViewOnly(false);
		
		iIndex++;
	}
	
	/// <summary>
	/// Returns each box's ogiIndex, not its slot position in the grid.
	/// </summary>
	public List<int> GetSelectedIndexs()
	{
		List<int> selectIndexs = new List<int>();
		for(int i = 0; i < boxs.Count; i++)
		{
			WareHouseBox box = boxs[i];
			if(box.IsActive && box.IsSelected)
				selectIndexs.Add(box.ogiIndex);
		}
		return selectIndexs;
	}
	
	/// <summary>
	/// Hiding the box removes it from CountBox and GetSelectedIndexs; a coin is made only if
	/// numberOfProduct &gt; 0.
	/// </summary>
	public void FoodToCoin(int ogiIndex)
	{
		for(int i = 0; i < boxs.Count; i++)
		{
			WareHouseBox box = boxs[i];
			if(box.IsActive && box.IsSelected && box.ogiIndex == ogiIndex)
			{
				CreateFlyCoin(box);
				box.gameObject.SetActive(false);
			}
		}
	}
	
	void CreateFlyCoin(WareHouseBox box)
	{
		if(box.numberOfProduct > 0)
		{
			// The coin is first placed 30 units above the box in row space. It is then reparented,
			// keeping its world position, so the tween target, coinEffectRoot's localPosition, is
			// in the same space.
			GameObject moveObject = Cache().GetInstanceObject("WareHouseCoin");
			moveObject.SetActive(false);
			moveObject.transform.parent = box.transform.parent;
			moveObject.transform.localScale = Vector3.one;
			moveObject.transform.localPosition = box.transform.localPosition + new Vector3(0, 30, -5);
			moveObject.transform.parent = WareHouseController.Instance.coinEffectRoot.parent;
			
			GameObject shine = Cache().GetInstanceObject("ShineTail");
			shine.SetActive(false);
			// Clearing the trail before attaching it keeps leftover particles from showing.
			shine.particleSystem.Clear();
			shine.transform.parent = moveObject.transform;
			shine.transform.localScale = Vector3.one;
			shine.transform.localPosition = Vector3.zero;
			shine.SetActive(true);
			
			Vector3 toPosition = WareHouseController.Instance.coinEffectRoot.localPosition;
			moveObject.SetActive(true);
			// Moves the coin at speed 650 along a Bezier curve, then calls the controller's Sell
			// with the coin object.
			TweenSimple.BeginBySpeed(moveObject, toPosition, 650, TweenSimple.EaseType.OutQuad, 
				WareHouseController.Instance.Sell, new object[1] {moveObject}, TweenSimple.CurveType.BezierCurve, TweenSimple.LoopType.None, true, false);
		}
	}
	public int CountBox()
	{
		int count = 0;
		for(int i = 0; i < boxs.Count; i++)
		{
			WareHouseBox box = boxs[i];
			if(box.IsActive)
				count++;
		}
		return count;
	}
	
	/// <summary>
	/// StartMove and EndMove act on every pooled box, hidden ones included.
	/// </summary>
	public void StartMove()
	{
		foreach(WareHouseBox box in boxs)
		{
			box.SetEnableCheckbox(false);
		}
	}
	
	public void EndMove()
	{
		foreach(WareHouseBox box in boxs)
		{
			box.SetEnableCheckbox(true);
		}
	}
	
	void BuyWareHouseLevel()
	{
		if(WareHouseController.Instance != null)
			WareHouseController.Instance.BuyWareHouseLevel();
	}
}
