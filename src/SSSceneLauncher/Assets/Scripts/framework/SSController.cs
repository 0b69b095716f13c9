using UnityEngine;

// Controller of a scene or popup that SSSceneManager / SSSceneTopManager load additively.
// The managers hand it the data passed to ShowPopup / ShowSceneLevel0 through Set, and send it
// OnStartShowPanel, OnFinishShowPanel, OnFocus, OnStartHidePanel and OnFinishHidePanel by name.
public abstract class SSController : MonoBehaviour
{
	/// <summary>
	/// Receives the data passed to ShowPopup or ShowSceneLevel0.
	/// </summary>
	public abstract void Set(object data);

	// Whether the manager drops the scene once it is hidden (it is loaded again next time).
	public virtual bool IsDestroyAfterHide()
	{
		return false;
	}

	// Key of the scene in the manager's dictionary: by default the name of the scene's root object,
	// the parent of the scene's SSPanel (the loaded scene's root GameObject is named after the scene).
	public virtual string GetSceneName()
	{
		for (Transform t = transform; t != null; t = t.parent) {
			if (t.GetComponent<SSPanel>() != null) {
				// A panel at the hierarchy root has no parent, so its own name is the key. With no
				// SSPanel above, this object's name is used.
				return t.parent != null ? t.parent.name : t.name;
			}
		}
		return gameObject.name;
	}
}
