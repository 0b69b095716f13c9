// Stand-in for NGUI 2.x UITweener (NGUI not available here; the project's copy is patched with EaseOutBack/EaseOutCubic/EaseInOutBack/EaseOutQuad).
using System;
using UnityEngine;

// Base of the tweens: moves tweenFactor from 0 to 1 over `duration` seconds (game time, or real time when
// ignoreTimeScale), eases it with `method`, hands it to OnUpdate each frame; when a Once tween ends it
// disables itself and sends callWhenFinished (with the tween as argument) to eventReceiver.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, EaseOutBack, EaseOutCubic, EaseInOutBack, EaseOutQuad }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;

	protected float mFactor;
	protected float mDirection = 1f;
	float mLastRealtime = -1f;

	// Called each frame with the eased factor (may leave 0..1 for the Back methods).
	protected abstract void OnUpdate(float factor, bool isFinished);

	protected virtual void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = ignoreTimeScale ? (mLastRealtime < 0f ? 0f : now - mLastRealtime) : Time.deltaTime;
		mLastRealtime = now;

		bool finished = false;
		if (duration <= 0f) mFactor = mDirection > 0f ? 1f : 0f;
		else mFactor += delta / duration * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = Math.Max(0f, 2f - mFactor); mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = Math.Min(1f, -mFactor); mDirection = 1f; }
		}
		else if (mDirection > 0f && mFactor >= 1f) { mFactor = 1f; finished = true; }
		else if (mDirection < 0f && mFactor <= 0f) { mFactor = 0f; finished = true; }

		Sample(mFactor, finished);

		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Applies the tween at the given raw factor.
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(method, Math.Min(1f, Math.Max(0f, factor))), isFinished);
	}

	public static float Ease(Method method, float t)
	{
		const float back = 1.70158f;
		switch (method)
		{
			case Method.EaseIn: return 1f - (float)Math.Cos(t * Math.PI * 0.5);
			case Method.EaseOut: return (float)Math.Sin(t * Math.PI * 0.5);
			case Method.EaseInOut: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
			case Method.EaseOutBack: { float u = t - 1f; return 1f + (back + 1f) * u * u * u + back * u * u; }
			case Method.EaseOutCubic: { float u = 1f - t; return 1f - u * u * u; }
			case Method.EaseInOutBack:
			{
				const float b = back * 1.525f;
				if (t < 0.5f) { float u = 2f * t; return 0.5f * u * u * ((b + 1f) * u - b); }
				float v = 2f * t - 2f;
				return 0.5f * (v * v * ((b + 1f) * v + b) + 2f);
			}
			case Method.EaseOutQuad: { float u = 1f - t; return 1f - u * u; }
			default: return t;
		}
	}

	// Adds (or reuses) a T on go and restarts it forwards from 0 over `duration`, style Once, with no
	// receiver/callback (set them after). The first frame samples it (a duration <= 0 ends on that frame).
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		comp.mLastRealtime = Time.realtimeSinceStartup;
		return comp;
	}
}
