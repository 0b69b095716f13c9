/*
 * Plain data record for a product. The constructor creates empty craft lists, and the ids and the
 * quantities are held in two separate lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Product  {
	public int id;
	public string name;
	public string description;
	public float priceSell;
	public float timeCraft;
	public List<int> listCraftProductId;
	public List<int> listCraftProductQuantity;
	public int doneCraftQuantity = 0;
	public int rank = 0;

	public Product(){
		listCraftProductId = new List<int> ();
		listCraftProductQuantity = new List<int> ();
	}


}
