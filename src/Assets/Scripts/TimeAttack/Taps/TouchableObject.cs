using UnityEngine;

// An object of the farm that can be tapped or flicked: TouchController hands it to the ITouch
// handler whose GetTag() equals this object's GetTag().
public abstract class TouchableObject : MonoBehaviour
{
	public abstract string GetTag();
}
