/*
 * List set helpers built on List.Contains, so each one is quadratic in the list sizes and keeps
 * the first list's order and duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListUtil
{
    public static List<T> Diff<T>(List<T> first, List<T> second)
    {
        List<T> retList = new List<T>();

        foreach (T var in first)
        {
            if (!second.Contains(var))
            {
                retList.Add(var);
            }
        }
        return retList;
    }

    public static bool IsSubset<T>(List<T> parent, List<T> subset){
        var intersection = Intersection<T> (subset, parent); // 交差（共通部分）を取り出す。
		// Each subset element, duplicates included, must appear in parent: subset [1,1] against
		// parent [1] gives intersection [1,1], and count 2 equals 2, so the result is true. An
		// empty subset always counts as a subset.
		return intersection.Count == subset.Count;
	}
	
	public static List<T> Intersection<T>(List<T> first, List<T> second)
	{
		List<T> retList = new List<T> ();

		foreach (T var in first) {
			if (second.Contains (var)) {
				retList.Add(var);
			}
		}
		return retList;
	}

	public static List<T> Intersection<T>(T[] first, T[] second)
	{
		return Intersection<T>(new List<T>(first), new List<T>(second));
	}

	public static List<T> Intersection<T>(List<T> first, T[] second)
	{
		return Intersection<T>(first, new List<T>(second));
	}
}
