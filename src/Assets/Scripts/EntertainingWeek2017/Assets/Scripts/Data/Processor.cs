/*
 * Plain data record for a processor: a purchase price, an unlock flag and the ids of products it
 * can craft.
 */
using UnityEngine;
using System.Collections.Generic;


public class Processor {
	public int id;
	public string name;
	public string description;
	public float priceBuy;
	public List<int> listCraftProductId;
	public bool unlocked;
}
