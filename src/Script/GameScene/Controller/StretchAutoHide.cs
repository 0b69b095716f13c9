/*
 * Init activates the object and runs one open, wait and close coroutine, restarting it if it is
 * already running. The opening and closing are TweenScale2 tweens on x between 0 and 1, and the
 * object ends inactive.
 */
using UnityEngine;
using System.Collections;

// A notice that stretches open, stays a moment and closes by itself (ForceHide closes it at once).
public class StretchAutoHide : MonoBehaviour
{
	private static readonly Vector3 CLOSED = new Vector3(0f, 1f, 1f);

	[SerializeField]
	private float stretchTime = 0.2f;
	[SerializeField]
	private float showTime = 2f;

	public void Init()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(ShowThenHide());
	}

	public void ForceHide()
	{
		StopAllCoroutines();
		TweenScale2.DestroyTween(gameObject);
		transform.localScale = CLOSED;
		gameObject.SetActive(false);
	}

	private IEnumerator ShowThenHide()
	{
		TweenScale2.Begin(gameObject, stretchTime, UITweener.Method.EaseOutBack, CLOSED, Vector3.one);
		// This waits out the opening tween and then the shown time: with the defaults, 0.2 + 2 =
		// 2.2 seconds pass before closing starts.
		yield return new WaitForSeconds(stretchTime + showTime);
		TweenScale2.Begin(gameObject, stretchTime, UITweener.Method.EaseIn, Vector3.one, CLOSED);
		yield return new WaitForSeconds(stretchTime);
		gameObject.SetActive(false);
	}
}
