// Stand-in for UnityEngine.Object (engine not available here): identity, fake null for destroyed objects, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		readonly int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public Object() { m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId); }

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_InstanceID; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_Destroyed); }
		public override int GetHashCode() { return m_InstanceID; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// --- Destroy ---
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			FrameRunner.QueueDestroy(obj, Time.time + (t > 0f ? t : 0f));
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			FrameRunner.DestroyNow(obj);
		}
		/// <summary>
		/// Does nothing in this stub; in Unity it keeps the object alive when a new scene is
		/// loaded.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		// --- Find ---
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var res = new List<Object>();
			foreach (GameObject go in FrameRunner.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) res.Add(go);
				foreach (Component c in go.ComponentList())
					if (type.IsInstanceOfType(c)) res.Add(c);
			}
			return res.ToArray();
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		// --- Instantiate ---
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null)
			{
				// MemberwiseClone also copies m_InstanceID, so here the copy shares the original's
				// GetInstanceID and hash code, unlike Unity, which gives every instance its own
				// ID.
				Object copy = (Object)CloneShallow(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject src = go ?? comp.gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, null, map);
			clone.name = src.name + "(Clone)";
			clone.transform.localPosition = src.transform.position;
			clone.transform.localRotation = src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
			FrameRunner.RefreshActivation(clone);
			return go != null ? (Object)clone : map[comp];
		}

		static object CloneShallow(object o)
		{
			return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.SetActiveFlag(src.activeSelf);
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.AttachTo(parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.ComponentList())
			{
				if (c is Transform) continue;
				Component nc = go.CreateComponent(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			for (int i = 0; i < src.transform.childCount; i++)
				CloneTree(src.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			Assembly stubs = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && !s_EngineBases.Contains(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					bool serialized = t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField), true);
					if (!serialized || (t.Assembly != stubs && typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : v;
			if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
			{
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)
				&& typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			// Other values are copied by reference here, including non-Object arrays, lists and
			// class instances, so the original and the clone share them; Unity's Instantiate gives
			// the clone its own serialized copies.
			return v;
		}
	}
}
