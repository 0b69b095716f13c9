/*
 * Plays five grasses of one line in turn, 0.05 s apart, in the fixed index order held in grassArr.
 * Each PlayAnimation call restarts the sequence from the first entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassLineController : MonoBehaviour
{
	public List<GrassController> grasses;

	private int grassCount;

	private List<int> grassArr = new List<int>();

	private void Awake()
	{
		grassCount = 0;
		// The order is 0, 4, 1, 2, 3, so grasses needs at least five entries.
		grassArr.Add(0);
		grassArr.Add(4);
		grassArr.Add(1);
		grassArr.Add(2);
		grassArr.Add(3);
	}

	public List<GrassController> GetGrasses()
	{
		return grasses;
	}
	public void PlayAnimation()
	{
		grassCount = 0;
		GrassAnimation();
		
	}

	private void GrassAnimation()
	{
		// grassCount is the step counter, and PlayAnimation resets it to start over.
		if (grassCount < 5)
		{
			grasses[grassArr[grassCount]].PlayAnimation();
			Invoke("GrassAnimation", 0.05f);
			grassCount++;
		}
	}
}
