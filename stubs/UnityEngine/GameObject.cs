// Stand-in for UnityEngine.GameObject (engine not available here): components, active flags, Find, messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		readonly List<Component> m_Components = new List<Component>();
		bool m_ActiveSelf = true;
		Transform m_Transform;

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = (Transform)CreateComponent(typeof(Transform));
			FrameRunner.Register(this);
		}

		/// <summary>
		/// Any string is accepted in this stub; Unity reports an error when a tag not defined in
		/// the project's tag list is assigned.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// No range check in this stub; Unity reports an error when a layer outside 0 to 31 is
		/// assigned.
		/// </summary>
		public int layer { get; set; }

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Destroyed) return false;
				Transform p = m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			FrameRunner.RefreshActivation(this);
		}
		internal void SetActiveFlag(bool value) { m_ActiveSelf = value; }

		internal Component[] ComponentList() { return m_Components.ToArray(); }
		internal void RemoveComponent(Component c) { m_Components.Remove(c); }

		// Creates and attaches a component without running any of its messages.
		internal Component CreateComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb) FrameRunner.Register(mb);
			return c;
		}

		// --- AddComponent ---
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = FindComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'");
				return null;
			}
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType)
		{
			foreach (Type req in RequiredTypes(componentType))
				if (GetComponent(req) == null) AddComponent(req);
			Component c = CreateComponent(componentType);
			if (c is MonoBehaviour mb) mb.Refresh();
			return c;
		}

		static IEnumerable<Type> RequiredTypes(Type t)
		{
			foreach (var a in t.GetCustomAttributesData())
				if (a.AttributeType.Name == "RequireComponent")
					foreach (var arg in a.ConstructorArguments)
						if (arg.Value is Type rt && !rt.IsAbstract) yield return rt;
		}

		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
		static Type FindComponentType(string name)
		{
			if (s_TypeCache.TryGetValue(name, out Type cached)) return cached;
			Type found = null;
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
				found = types.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract);
				if (found != null) break;
			}
			if (found != null) s_TypeCache[name] = found;
			return found;
		}

		// --- GetComponent ---
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component
		{
			return m_Components.Where(c => c is T && !c.m_Destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var list = new List<Component>();
			Collect(typeof(T), includeInactive, list);
			return list.Cast<T>().ToArray();
		}
		internal void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			foreach (Transform child in m_Transform.ChildList()) child.gameObject.Collect(type, includeInactive, list);
		}

		// --- messages ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool got = Messages.Send(this, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = m_Transform; t != null; t = t.parent) got |= Messages.Send(t.gameObject, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// --- component shortcuts (Unity 4) ---
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// --- Find ---
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in FrameRunner.AllObjects())
				{
					if (go.name != parts[0] || (rooted && go.transform.parent != null) || !go.activeInHierarchy) continue;
					Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in FrameRunner.AllObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
