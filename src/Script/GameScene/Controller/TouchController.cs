using UnityEngine;
using System.Collections.Generic;

// Input of the farm scene: a tap, or a flick across several objects, on the TouchableObjects
// (animals, truck, workers, news car, bonus). Each touched object goes to the ITouch handler whose
// GetTag() equals the object's TouchableObject.GetTag(), with the drag delta (zero for a tap).
// Disabled (enabled = false) while a popup or the tutorial covers the farm.
public class TouchController : MonoBehaviour
{
	private const float FLICK_THRESHOLD = 5f;	// pixels moved before a press becomes a flick

	[SerializeField]
	private Camera m_Camera;

	private static TouchController _instance;
	public static TouchController Instance { get { return _instance; } }

	private List<ITouch> handlers = new List<ITouch>();
	private List<GameObject> flicked = new List<GameObject>();	// objects already touched by this flick
	private bool isPressed;
	private bool isFlicking;
	private Vector3 lastPosition;

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Drops a press held while switched off, so a release after re-enabling is not taken as a tap.
	/// </summary>
	void OnDisable()
	{
		isPressed = false;
	}

	void Update()
	{
		if (Input.GetMouseButton(0)) {
			Vector3 position = Input.mousePosition;
			if (!isPressed) {
				isPressed = true;
				isFlicking = false;
				flicked.Clear();
				lastPosition = position;
				// The first frame only records the start; nothing is touched until the press moves
				// or ends.
				return;
			}
			Vector3 delta = position - lastPosition;
			// Measured from the press start, because lastPosition stays there until flicking
			// begins.
			if (!isFlicking && delta.magnitude < FLICK_THRESHOLD) {
				return;
			}
			if (!isFlicking) {
				isFlicking = true;
				Flick(Raycast(lastPosition), delta);	// the object the flick started on
			}
			lastPosition = position;
			// From here lastPosition follows the pointer, so delta is the movement since the
			// previous frame.
			Flick(Raycast(position), delta);
		} else if (isPressed) {
			isPressed = false;
			// A press that became a flick never also ends as a tap.
			if (!isFlicking) {
				GameObject hit = Raycast(Input.mousePosition);
				if (hit != null) {
					TouchObject(hit, Vector3.zero);
				}
			}
		}
	}

	private void Flick(GameObject hit, Vector3 delta)
	{
		// Each object is handled at most once per flick, however many frames the pointer stays on
		// it.
		if (hit != null && !flicked.Contains(hit)) {
			flicked.Add(hit);
			TouchObject(hit, delta);
		}
	}

	private GameObject Raycast(Vector3 screenPosition)
	{
		Camera cam = m_Camera != null ? m_Camera : Camera.main;
		if (cam == null) {
			return null;
		}
		RaycastHit hitInfo;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hitInfo)) {
			return hitInfo.collider.gameObject;
		}
		return null;
	}

	// The step after the raycast: hands the hit object (or the nearest parent holding a TouchableObject)
	// to the ITouch handler of its tag. delta is zero for a tap. Returns whether a handler took it.
	public bool TouchObject(GameObject hit, Vector3 delta)
	{
		// Direct calls are refused too while the controller is disabled.
		if (!enabled || hit == null) {
			return false;
		}
		TouchableObject touchable = null;
		for (Transform t = hit.transform; t != null && touchable == null; t = t.parent) {
			touchable = t.GetComponent<TouchableObject>();
		}
		if (touchable == null) {
			return false;
		}
		string tag = touchable.GetTag();
		ITouch handler = FindHandler(tag);
		// Handlers are rescanned only on a miss, so ones created later are found without a scan
		// per touch.
		if (handler == null) {
			RefreshHandlers();
			handler = FindHandler(tag);
		}
		if (handler == null) {
			return false;
		}
		handler.OnTouch(touchable.gameObject, delta);
		return true;
	}

	private ITouch FindHandler(string tag)
	{
		foreach (ITouch handler in handlers) {
			MonoBehaviour behaviour = handler as MonoBehaviour;
			// Unity's null check on the MonoBehaviour skips handlers whose object has been
			// destroyed.
			if (behaviour != null && handler.GetTag() == tag) {
				return handler;
			}
		}
		return null;
	}

	private void RefreshHandlers()
	{
		handlers.Clear();
		foreach (Object o in FindObjectsOfType(typeof(MonoBehaviour))) {
			ITouch handler = o as ITouch;
			if (handler != null) {
				handlers.Add(handler);
			}
		}
	}
}
