/*
 * A speech balloon that appears by scaling from zero to one and hides by scaling back. Before each
 * showing, one pointer triangle or all of them is chosen. Every public method returns the
 * Coroutine it starts, so a caller can yield on it until the tween is done.
 */
using UnityEngine;
using System.Collections;

public class StoryBalloon : MonoBehaviour
{
	[SerializeField]
	private float moveTime = 0f;
	
	[SerializeField]
	private GameObject[] triangles;

	[SerializeField]
	private UILabel label;
	
  	public Coroutine Show()
	{
		return Show(0);
	}
	
	/// <summary>
	/// Sets the label's scale, pivot and position before showing. Show(int) never resets these, so
	/// later calls keep this layout.
	/// </summary>
	public Coroutine ShowAll()
	{
		label.transform.localScale = new Vector3(84f, 84f, 1f);
		label.pivot = UIWidget.Pivot.Center;
		label.transform.localPosition = new Vector3(0f, -26f, -1f);
		return Show(-1);
	}
	
	/// <summary>
	/// Index -1 turns on every triangle. Any other index turns all of them off and then only that
	/// one on, so it must be a valid index into triangles.
	/// </summary>
	public Coroutine Show(int index)
	{
		// The text is cleared on every show, so callers set it again afterwards.
		label.text = string.Empty;	// clear text

		if (index == -1)
		{
			for (int i = 0; i < triangles.Length; i++)
			{
				triangles[i].SetActive(true);
			}
		}
		else
		{
			for (int i = 0; i < triangles.Length; i++)
			{
				triangles[i].SetActive(false);
			}
			
			triangles[index].SetActive(true);
		}
	
		return StartCoroutine(IEShow());
	}
	
	IEnumerator IEShow()
	{
		TweenScale2.Begin(gameObject, moveTime, UITweener.Method.EaseIn, VectorUtil.Zero, Vector3.one);
		// Waits 0.1 s longer than the tween, so a moveTime of 0.3 keeps the caller waiting 0.4 s.
		yield return new WaitForSeconds(moveTime + 0.1f);
	}
	
	public Coroutine Hide()
	{
		return StartCoroutine(IEHide());
	}
	
	IEnumerator IEHide()
	{
		TweenScale2.Begin(gameObject, moveTime, UITweener.Method.EaseOut, Vector3.one, VectorUtil.Zero);
		// The same padding applies, so a yielding caller resumes only once the balloon has shrunk
		// to zero.
		yield return new WaitForSeconds(moveTime + 0.1f);
	}
}
