using UnityEngine;

// Handler of the touched farm objects of one tag (see TouchController): delta is zero for a tap,
// the drag movement for a flick.
public interface ITouch
{
	void OnTouch(GameObject go, Vector3 delta);
	string GetTag();
}
