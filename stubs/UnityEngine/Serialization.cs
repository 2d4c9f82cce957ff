// Stand-in for the Unity engine's serialization: what a scene or prefab would have set. New
// components get Unity's defaults for serialized fields (empty strings, arrays and lists); blank
// placeholders (scene roots, loaded assets) get blank child objects for unset object references
// (and a blank text asset for an unset one, such as a model's data file);
// Instantiate copies serialized fields and points references inside the copied tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class SerializedFields
	{
		/// <summary>How deep blank placeholder objects are nested before references stay unset.</summary>
		internal const int MaxPlaceholderDepth = 3;

		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] result;
			if (s_fields.TryGetValue(type, out result)) return result;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral)
						list.Add(f);
			return s_fields[type] = list.ToArray();
		}

		static bool IsObjectType(Type t) { return typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t); }

		internal static void InitDefaults(object c)
		{
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				if (f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, string.Empty);
				else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null) { object v = Activator.CreateInstance(t); InitDefaults(v); f.SetValue(c, v); }
			}
		}

		/// <summary>A class of the game's that Unity serializes in place (never null in a component).</summary>
		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t != typeof(string) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		internal static void FillPlaceholders(Component c, int depth) { FillPlaceholders(c, c, depth, string.Empty); }

		/// <summary>The references of c, and of the serializable classes that it holds in place (their
		/// placeholders named field.subfield), get blank children of owner.</summary>
		static void FillPlaceholders(object c, Component owner, int depth, string prefix)
		{
			if (depth > MaxPlaceholderDepth) return;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				Type t = f.FieldType;
				if (t == typeof(TextAsset) && f.GetValue(c) == null) f.SetValue(c, new TextAsset { name = f.Name });
				object v = f.GetValue(c);
				if (v != null && IsSerializableClass(t) && prefix.Length == 0) FillPlaceholders(v, owner, depth, f.Name + ".");
				if (!IsObjectType(t) || t.IsAbstract || (Object)v != null) continue;
				f.SetValue(c, Blank(t, prefix + f.Name, owner.transform, depth));
			}
		}

		/// <summary>A blank child object that stands for what a scene or prefab would have held.</summary>
		internal static Object Blank(Type t, string name, Transform parent, int depth)
		{
			var go = new GameObject(name, false);
			go.m_placeholderDepth = depth;
			go.transform.SetParent(parent, false);
			go.m_inScene = parent != null && parent.gameObject.m_inScene;
			if (t == typeof(GameObject)) return go;
			if (t == typeof(Transform)) return go.transform;
			return go.AddComponent(t);
		}

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
		}

		/// <summary>How deep serializable classes inside serializable classes are copied (Unity stops too).</summary>
		const int MaxCopyDepth = 7;

		static object Copy(object v, Dictionary<Object, Object> map, int depth = 0)
		{
			if (v is Object)
			{
				Object o;
				return map.TryGetValue((Object)v, out o) ? o : v;
			}
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map, depth), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Copy(e, map, depth));
				return l;
			}
			Type t = v != null ? v.GetType() : null;
			if (t != null && (t.IsClass || t.IsValueType && !t.IsPrimitive && !t.IsEnum) && t.IsDefined(typeof(SerializableAttribute), false) && !(v is string) && !(v is Delegate)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System")) && depth < MaxCopyDepth)
			{
				// A serializable class or struct (an NGUI EventDelegate...) is copied field by field, as Unity
				// does, so that its references into the copied tree point at the copies.
				object c = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
				return c;
			}
			return v;
		}
	}
}
