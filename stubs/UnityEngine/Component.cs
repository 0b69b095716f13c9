// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and SendMessageOptions (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name
		{
			// With no GameObject, the name falls back to the Object's own name. Unity never has
			// this case, since every component there belongs to a GameObject.
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }

		// component shortcuts (Unity 4)
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (this is MonoBehaviour mb && !m_Destroyed) mb.Refresh();
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_OnEnabled, m_Started;

		// Brings Awake/OnEnable/OnDisable in line with the object's active state and the enabled flag.
		internal void Refresh()
		{
			if (m_Destroyed || m_GameObject == null) return;
			bool active = m_GameObject.activeInHierarchy;
			if (active && !m_Awoken)
			{
				m_Awoken = true;
				Messages.CallLifecycle(this, "Awake");
				if (m_Destroyed) return;
				active = m_GameObject.activeInHierarchy;
			}
			bool should = active && enabled;
			if (should && !m_OnEnabled)
			{
				m_OnEnabled = true;
				Messages.CallLifecycle(this, "OnEnable");
			}
			else if (!should && m_OnEnabled)
			{
				m_OnEnabled = false;
				Messages.CallLifecycle(this, "OnDisable");
			}
			if (!m_GameObject.activeInHierarchy) CoroutineScheduler.StopAll(this);
		}

		// --- coroutines ---
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineImpl(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return StartCoroutineImpl(routine, methodName);
		}
		Coroutine StartCoroutineImpl(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return CoroutineScheduler.Start(this, routine, methodName);
		}
		/// <summary>
		/// Only the by-name overload exists here, so only coroutines started by name can be stopped
		/// singly; Unity can also stop a coroutine given its Coroutine or IEnumerator.
		/// </summary>
		public void StopCoroutine(string methodName) { CoroutineScheduler.Stop(this, methodName); }
		public void StopAllCoroutines() { CoroutineScheduler.StopAll(this); }

		// --- Invoke ---
		public void Invoke(string methodName, float time) { FrameRunner.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { FrameRunner.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { FrameRunner.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { FrameRunner.CancelInvoke(this, methodName); }
	}

	// Finds and calls the scripts' methods by name (public or private), as the engine does.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] All(Type type, string name)
		{
			var key = (type, name);
			lock (s_Cache)
			{
				if (s_Cache.TryGetValue(key, out MethodInfo[] found)) return found;
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length))
							list.Add(m);
				found = list.ToArray();
				s_Cache[key] = found;
				return found;
			}
		}

		// The method to call for a message with (withArg) or without an argument.
		internal static MethodInfo Find(Type type, string name, bool withArg, object arg = null)
		{
			MethodInfo[] all = All(type, name);
			if (withArg)
				foreach (MethodInfo m in all)
				{
					var ps = m.GetParameters();
					if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			foreach (MethodInfo m in all) if (m.GetParameters().Length == 0) return m;
			foreach (MethodInfo m in all) if (m.GetParameters().Length == 1) return m;
			return null;
		}

		// Calls a message on one behaviour; false when it has no such method.
		internal static bool Call(MonoBehaviour mb, string name, object value, bool withArg)
		{
			MethodInfo m = Find(mb.GetType(), name, withArg, value);
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object v = withArg ? value : null;
				if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
				else if (v != null && !ps[0].ParameterType.IsInstanceOfType(v))
				{
					Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": argument of type " + v.GetType().Name + " does not fit " + ps[0].ParameterType.Name);
					return true;
				}
				args = new[] { v };
			}
			try
			{
				object ret = m.Invoke(mb, args);
				if (ret is IEnumerator routine && !mb.m_Destroyed) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return true;
		}

		internal static void CallLifecycle(MonoBehaviour mb, string name) { Call(mb, name, null, false); }
		internal static bool Has(MonoBehaviour mb, string name) { return All(mb.GetType(), name).Length > 0; }

		internal static bool Send(GameObject go, string name, object value)
		{
			bool got = false;
			foreach (Component c in go.ComponentList())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) got |= Call(mb, name, value, value != null);
			return got;
		}
	}
}
