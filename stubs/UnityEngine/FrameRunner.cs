// Stand-in for the Unity player loop and UnityEngine.Time (engine not available here): the host and the tests step frames with FrameRunner.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_RealTime, s_LevelTime;
		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// No range check in this stub; Unity reports an error when timeScale is set outside 0 to
		/// 100.
		/// </summary>
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Advances only by each Step's unscaled dt here, unlike Unity, where it follows the real
		/// clock.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_RealTime; } }
		public static float timeSinceLevelLoad { get { return (float)s_LevelTime; } }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_Time = s_RealTime = s_LevelTime = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	// The frame loop. One Step: Time advances; FixedUpdate and WaitForFixedUpdate; Start (once); Update; Invoke timers;
	// coroutines (null, WaitForSeconds, AsyncOperation, WWW); LateUpdate; due Destroy calls; WaitForEndOfFrame.
	public static class FrameRunner
	{
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static string s_DataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float repeat;
		}

		// Application.persistentDataPath; PlayerPrefs keeps its file here.
		public static string DataPath
		{
			get { return s_DataPath; }
			set { s_DataPath = value; }
		}

		public static void Step(float dt = 1f / 30f)
		{
			Time.frameCount++;
			Time.deltaTime = dt * Time.timeScale;
			Time.s_Time += Time.deltaTime;
			Time.s_LevelTime += Time.deltaTime;
			Time.s_RealTime += dt;

			RunStarts();
			// FixedUpdate runs exactly once per Step here, whatever dt is; Unity runs it zero or
			// more times per frame on its fixed timestep.
			ForEachRunning("FixedUpdate");
			CoroutineScheduler.Run(CoroutineScheduler.Phase.Fixed);
			RunStarts();
			ForEachRunning("Update");
			RunInvokes();
			CoroutineScheduler.Run(CoroutineScheduler.Phase.Update);
			ForEachRunning("LateUpdate");
			RunDestroys();
			CoroutineScheduler.Run(CoroutineScheduler.Phase.EndOfFrame);
			Input.NextFrame();
		}

		// Steps until `seconds` of game time (scaled) have passed; with timeScale 0 it steps seconds/dt frames.
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			double end = Time.s_Time + seconds - 1e-6;
			int frames = 0, maxFrames = (int)Math.Ceiling(seconds / dt) + 1;
			while (Time.s_Time < end && !(Time.timeScale <= 0f && frames >= maxFrames))
			{
				Step(dt);
				frames++;
			}
		}

		// Forgets every object (no handlers called), coroutine, Invoke and pending Destroy; Time back to 0.
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.ComponentList()) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_DestroyQueue.Clear();
			s_Invokes.Clear();
			CoroutineScheduler.Clear();
			Time.Reset();
			Application.OpenedURLs.Clear();
			Application.RequestedLevels.Clear();
			Application.QuitCount = 0;
			Input.Reset();
		}

		// Sends OnApplicationQuit to every behaviour, as the engine does at exit.
		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken) Messages.CallLifecycle(mb, "OnApplicationQuit");
		}

		// Sends OnApplicationPause(paused) to every behaviour.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Destroyed && mb.m_Awoken) Messages.Call(mb, "OnApplicationPause", paused, true);
		}

		// --- engine internals ---
		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(MonoBehaviour mb) { s_Behaviours.Add(mb); }
		internal static GameObject[] AllObjects() { return s_Objects.ToArray(); }

		// Runs Awake/OnEnable/OnDisable on a subtree after its active state may have changed.
		internal static void RefreshActivation(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Component c in go.ComponentList())
				if (c is MonoBehaviour mb) mb.Refresh();
			foreach (Transform child in go.transform.ChildList()) RefreshActivation(child.gameObject);
		}

		static bool Running(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_OnEnabled && mb.enabled && mb.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (!mb.m_Started && Running(mb))
				{
					mb.m_Started = true;
					Messages.CallLifecycle(mb, "Start");
				}
		}

		static void ForEachRunning(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Running(mb) && Messages.Has(mb, message)) Messages.CallLifecycle(mb, message);
		}

		// --- Invoke ---
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.s_Time + Math.Max(0f, time), repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			s_Invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.s_Time < e.due - 1e-4) continue;
				if (e.repeat > 0f) e.due += e.repeat; else s_Invokes.Remove(e);
				if (!Messages.Call(e.owner, e.method, null, false))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// --- Destroy ---
		internal static void QueueDestroy(Object obj, float time)
		{
			s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void RunDestroys()
		{
			while (true)
			{
				int i = s_DestroyQueue.FindIndex(p => Time.s_Time >= p.Value - 1e-4);
				if (i < 0) return;
				Object obj = s_DestroyQueue[i].Key;
				s_DestroyQueue.RemoveAt(i);
				if (!obj.m_Destroyed) DestroyNow(obj);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go) { DestroyTree(go); go.transform.AttachTo(null); }
			else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c) { DestroyComponent(c); c.gameObject.RemoveComponent(c); }
			else obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			foreach (Transform child in go.transform.ChildList()) DestroyTree(child.gameObject);
			foreach (Component c in go.ComponentList()) if (!(c is Transform)) DestroyComponent(c);
			go.m_Destroyed = true;
			go.transform.m_Destroyed = true;
			s_Objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Messages.CallLifecycle(mb, "OnDisable"); }
				if (mb.m_Awoken) Messages.CallLifecycle(mb, "OnDestroy");
				CoroutineScheduler.StopAll(mb);
				CancelInvoke(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
		}
	}
}
