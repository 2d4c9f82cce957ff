// Stand-in for the Unity engine (UnityEngine.Object): the base of every engine object, with Unity's
// null rules (a destroyed object compares equal to null), cloning, destruction and lookup.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_nextId;
		internal readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = string.Empty;

		public virtual string name { get { return m_name; } set { m_name = value; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return this == (other as Object); }
		/// <summary>
		/// The type here is the short class name, while Unity writes the full name with its
		/// namespace, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// Cloning: the object tree with its components and their serialized field values.
		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Clone(original, null);
			Transform t = TransformOf(o);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }

		static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		internal static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			// Any object that is neither a GameObject nor a Component is copied field by field, so
			// the copy keeps the original's instance ID and name; Unity gives a clone a new
			// instance ID and adds "(Clone)" to its name.
			if (go == null) return (Object)original.MemberwiseCloneObject();
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(go, map);
			copy.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) SerializedFields.CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (parent != null) copy.transform.SetParent(parent, false);
			copy.PutInScene();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, false);
			dst.m_activeSelf = src.m_activeSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_placeholderDepth = src.m_placeholderDepth;
			dst.m_whole = src.m_whole;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			map[st] = dt;
			foreach (Component c in src.m_components)
			{
				if (c is Transform) continue;
				Component n = dst.CreateComponent(c.GetType(), false);	// its fields are copied below
				if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
				map[c] = n;
			}
			foreach (Transform child in st.m_children)
			{
				CloneTree(child.gameObject, map).transform.SetParent(dt, false);
			}
			return dst;
		}

		object MemberwiseCloneObject() { return MemberwiseClone(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Player.DestroyLater(obj, t); }
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Player.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			Transform t = TransformOf(target);
			if (t != null) t.root.gameObject.m_keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>As Unity, the array is of the asked type, so a caller may cast it (GameObject[]).</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = Player.FindObjects(type).ToArray();
			if (!typeof(Object).IsAssignableFrom(type)) return found;
			var typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Player.FindObjects(typeof(T)).Cast<T>().ToArray(); }
	}
}
