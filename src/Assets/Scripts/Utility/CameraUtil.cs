/*
 * Assigns a Unity layer, looked up by name, either to one transform's object or to that object and
 * all its descendants.
 */
using UnityEngine;

public class CameraUtil
{
	public static void SetLayerToAllChildren (Transform tran, string layerName)
	{
		int layer_index = LayerMask.NameToLayer (layerName);
		// The returned array includes the root transform itself, and inactive children are left
		// out.
		Transform[] trans = tran.GetComponentsInChildren <Transform> ();
		tran.gameObject.layer = layer_index;
		foreach (Transform t in trans) {
			t.gameObject.layer = layer_index;
		}
	}

	public static void SetLayer (Transform tran, string layerName)
	{
		int layer_index = LayerMask.NameToLayer (layerName);
		tran.gameObject.layer = layer_index;
	}
}
