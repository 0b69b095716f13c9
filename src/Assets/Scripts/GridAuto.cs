/*
 * Lays out child GridItem objects on a grid of m_Row rows by m_Column columns, and reads totals
 * from their AgriProduct components. Reposition rebuilds the whole layout and resets the item
 * count. Add places one more item in the next free slot using that running count, so Reposition
 * should run first. Each slot gets a position and a sprite depth, so rows further up draw beneath
 * lower rows. The query methods scan all GridItem children, including inactive ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GridAuto : MonoBehaviour
{
	public enum Direction
	{
		LEFT,
		RIGHT
	}

	[SerializeField]
	private bool m_ExecuteSort = false;

	/// <summary>
	/// Maxium num of Column 
	/// </summary>
	[SerializeField]
	private int m_Column;
	/// <summary>
	/// Maxium num of row
	/// </summary>
	[SerializeField]
	private int m_Row;
	/// <summary>
	/// Distance X of two item
	/// </summary>
	[SerializeField]
	private float m_DistanceX;
	/// <summary>
	/// Distance Y of two row
	/// </summary>
	[SerializeField]
	private float m_DistanceY;
	/// <summary>
	/// Distance Z of two item in same row
	/// </summary>
	[SerializeField]
	private float m_DistanceZ;

	/// <summary>
	/// Highest layer value
	/// </summary>
	[SerializeField]
	private int m_HighestDepth = 0;

	/// <summary>
	/// Sort this product from left to right , or vice versa 
	/// </summary>
	[SerializeField]
	private Direction m_Direction  = Direction.RIGHT;

    /// <summary>
    /// Running count of placed items, set by Reposition and increased by Add; Add uses it as the
    /// 1-based slot number of the new item.
    /// </summary>
    private int m_CurQuantity = 0;

    /// <summary>
    /// Sort this instance.
    /// </summary>
    public void Reposition()
    {
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		// A stack built from the array pops the last component found first, so items are placed in
		// reverse of the order they were found.
		Stack<GridItem> stackItem = new Stack<GridItem>(itemArray);

		// The count includes items that do not fit; when there are more than m_Row*m_Column, the
		// extra ones keep their old position and depth.
		m_CurQuantity = itemArray.Length;

		int directionX = 1;

		switch(m_Direction)
		{
		case Direction.RIGHT:
			directionX = 1;
			break;
		case Direction.LEFT:
			directionX = -1;
			break;
		}

		for (int y = 0; y < m_Row; y++)
		{
			for(int x = 0; x < m_Column; x++)
			{ 
				// Each row drops 20 depth and each column adds one: with m_HighestDepth 100, the
				// slot y=1, x=2 gets 100-20+2 = 82.
				int depth = m_HighestDepth - (y * 20) + x;
				if (stackItem.Count == 0)
					return;
				GridItem item = stackItem.Pop();
				item.sprite.depth = depth;
				item.x = x;
				item.y = y;
				// Each row is shifted sideways by y*m_DistanceZ, whatever the direction: LEFT,
				// x=2, m_DistanceX 50, y=1, m_DistanceZ 10 gives -100+10 = -90.
				float positionX = (directionX * x) * m_DistanceX + (y * m_DistanceZ);
				float positionY = (y * m_DistanceY);
				
				item.transform.localPosition = new Vector3(positionX, positionY, 0);
			}
		}
    }

	public void Add(GridItem item)
	{
		m_CurQuantity++;

		int directionX = 1;
		
		switch(m_Direction)
		{
		case Direction.RIGHT:
			directionX = 1;
			break;
		case Direction.LEFT:
			directionX = -1;
			break;
		}

		int pos = 0;
		for (int y = 0; y < m_Row; y++)
		{
			for(int x = 0; x < m_Column; x++)
			{
				pos++;
				// Slots are counted row by row from 1; with 3 columns, the 5th item lands at x=1,
				// y=1. If the count exceeds the grid size, the item is not positioned, but the
				// count still grows.
				if (m_CurQuantity == pos){
					int depth = m_HighestDepth - (y * 20) + x;
					item.sprite.depth = depth;
					item.x = x;
					item.y = y;
					float positionX = (directionX * x) * m_DistanceX + (y * m_DistanceZ);
					float positionY = (y * m_DistanceY);
					
					item.transform.localPosition = new Vector3(positionX, positionY, 0);
					return;
				}
			}
		}
	}

    /// <summary>
    /// Every GridItem child must also carry an AgriProduct; only living ones are counted.
    /// </summary>
    public int CountMaterials()
    {
		int totalProduct = 0;
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		for (int index = 0; index < itemArray.Length; index++)
		{
			GridItem item = itemArray[index];
			AgriProduct agiPro = item.gameObject.GetComponent<AgriProduct>();
            if (agiPro.isLiving)
            {
                totalProduct += 1;
            }
		}

        return totalProduct;
    }

	public int CountFoods() {
		int totalFood = 0;
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		for (int index = 0; index < itemArray.Length; index++)
		{
			GridItem item = itemArray[index];
			AgriProduct agiPro = item.gameObject.GetComponent<AgriProduct>();
			if (agiPro.isLiving)
			{
				totalFood += agiPro.foodQuantity;
			}
		}
		
		return totalFood;
	}

	/// <summary>
	/// Returns the largest remaining time among living products, or 0 if there are none.
	/// </summary>
	public float GetTotalRemainTime()
	{
		float totalRemainTime = 0;
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		for (int index = 0; index < itemArray.Length; index++)
		{
			GridItem item = itemArray[index];
			AgriProduct agiPro = item.gameObject.GetComponent<AgriProduct>();
			if (agiPro.isLiving)
			{
				float remainTime = agiPro.GetRemainTime();
				if (totalRemainTime <= remainTime)
					totalRemainTime = remainTime;
			}
		}
		
		return totalRemainTime;
	}

	/// <summary>
	/// Times of zero or below are skipped; float.MaxValue comes back when no living product has
	/// time left, which GrowRemainTime.Set treats as nothing to show.
	/// </summary>
	public float GetMinRemainTime() {
		float minRemainTime = float.MaxValue;
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		for (int index = 0; index < itemArray.Length; index++)
		{
			GridItem item = itemArray[index];
			AgriProduct agiPro = item.gameObject.GetComponent<AgriProduct>();
			if (agiPro.isLiving)
			{
				float remainTime = agiPro.GetRemainTime();
				if (remainTime > 0)
				if (minRemainTime > remainTime)
					minRemainTime = remainTime;
			}
		}
		
		return minRemainTime;
	}

    /// <summary>
    /// Items without a component of type T are skipped, so the list can be shorter than the number
    /// of items.
    /// </summary>
    public List<T> GetComponentInProducts<T>() where T : Component
    {
		List<T> components = new List<T> ();
		GridItem[] itemArray = transform.GetComponentsInChildren<GridItem>(true);
		for (int index = 0; index < itemArray.Length; index++)
		{
			GridItem item = itemArray[index];
			T tmp = item.gameObject.GetComponent<T>();
			if (tmp != null)
				components.Add (tmp);
		}
		
		return components;
    }
}
