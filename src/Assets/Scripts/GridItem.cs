/*
 * Grid slot data: column, row, and the sprite that GridAuto layers.
 */
using UnityEngine;

public class GridItem : MonoBehaviour 
{
	[HideInInspector]
	public int x;
	[HideInInspector]
	public int y;

	public UISprite sprite;
}
