/*
 * Plain data pair: an item id and a DateTime end time.
 */
using UnityEngine;
using System;
public class ItemInfo 
{
	public int id;
	public DateTime endTime;

	

}
