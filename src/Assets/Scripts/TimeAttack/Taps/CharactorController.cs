using UnityEngine;

// Keeps a layered character model drawn the right way round when its caller turns it to walk left
// (a 180 degree turn about y): the turn would reverse the depth of the model's parts, so every part's
// local z is mirrored whenever the facing changes.
public class CharactorController : MonoBehaviour
{
	protected bool isGoToLeft;	// facing of the model as it is now (the workers' models are made facing right)

	public void SetGoToLeft(bool left)
	{
		if (left == isGoToLeft) {
			return;
		}
		isGoToLeft = left;
		foreach (Transform part in GetComponentsInChildren<Transform>(true)) {
			if (part != transform) {
				Vector3 position = part.localPosition;
				position.z = -position.z;
				part.localPosition = position;
			}
		}
	}
}
