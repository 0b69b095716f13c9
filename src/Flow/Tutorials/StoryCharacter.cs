/*
 * Slides a character between its serialized OutPos and InPos with a position tween. Each move
 * returns a Coroutine that ends 0.1 s after the tween's duration, so callers can yield on it.
 */
using UnityEngine;
using System.Collections;

public class StoryCharacter : MonoBehaviour
{
	#region Field

	[SerializeField]
	private Vector3 InPos;
	[SerializeField]
	private Vector3 OutPos;
	[SerializeField]
	private float moveTime = 0f;

	#endregion
	#region Method
	
	public Coroutine ComeIn()
	{
		return StartCoroutine(IEComeIn());
	}
	
	IEnumerator IEComeIn()
	{
		// ComeIn always starts from OutPos, whatever the current position is. ComeOut likewise
		// starts from InPos.
		TweenPosition2.Begin(gameObject, moveTime, UITweener.Method.EaseIn, OutPos, InPos);
		// With a moveTime of 0.5, the returned Coroutine finishes after 0.6 s.
		yield return new WaitForSeconds(moveTime + 0.1f);
	}
	
	public Coroutine ComeOut()
	{
		return StartCoroutine(IEComeOut());
	}
	
	IEnumerator IEComeOut()
	{
		TweenPosition2.Begin(gameObject, moveTime, UITweener.Method.EaseOut, InPos, OutPos);
		yield return new WaitForSeconds(moveTime + 0.1f);
	}
	
	#endregion
}
