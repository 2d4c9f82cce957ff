// Stand-in for the Unity engine's assets (Resources, AssetBundle, TextAsset). Art and prefabs are
// not here: a load gives a blank placeholder of the asked type (a prefab is a blank object that
// answers GetComponent by adding a blank component, with the parts the host's scene table registers
// for it); a TextAsset is read from the content folder (data/) when a file of that path exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action<GameObject>> s_prefabs = new Dictionary<string, Action<GameObject>>();

		/// <summary>What a prefab holds beyond blank placeholders (its parts and what they are set to), by
		/// the asset's name: the host's scene table registers it, and each load of that asset runs build
		/// on the blank object. A whole prefab's object holds the components its build gives it and no
		/// others: GetComponent on it (a script's test of what a touched object is) adds no blank one.</summary>
		public static void RegisterPrefab(string name, Action<GameObject> build, bool whole = false)
		{
			s_prefabs[name] = whole ? go => { build(go); go.m_whole = true; } : build;
		}

		/// <summary>A part of a scene or prefab: a blank child object with a T whose unset references get
		/// blank placeholders, as the scene table builds what a scene or prefab holds.</summary>
		public static T Blank<T>(Transform parent, string name) where T : Component
		{
			return (T)SerializedFields.Blank(typeof(T), name, parent, 0);
		}

		/// <summary>The folder that holds the game's content (data/); the host sets it.</summary>
		public static string folder { get; set; }

		internal static string FindFile(string path)
		{
			if (folder == null) return null;
			string full = Path.Combine(folder, path);
			if (File.Exists(full)) return full;
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault();
		}

		/// <summary>A blank placeholder asset of the given type (or what the content folder holds for it).</summary>
		internal static Object Placeholder(string path, Type type)
		{
			string name = Path.GetFileName(path);
			string file = FindFile(path);
			// A picture is a texture (art is a blank placeholder of the picture's file).
			if (file != null && (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type)) && Path.GetExtension(file) == ".png") return new Texture2D(1, 1) { name = name };
			if (file != null && (type == typeof(Object) || type == typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = new GameObject(name, false);
				go.m_placeholderDepth = 0;
				Action<GameObject> build;
				if (s_prefabs.TryGetValue(path, out build)) build(go);
				if (type == typeof(Object) || type == typeof(GameObject)) return go;
				return type == typeof(Transform) ? (Object)go.transform : go.AddComponent(type);
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			Object o;
			if (!s_assets.TryGetValue(key, out o) || !o) s_assets[key] = o = Placeholder(path, systemTypeInstance);
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		public static Object[] LoadAll(string path, Type type) { return (Object[])Array.CreateInstance(type, 0); }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>A bundle of blank placeholders. Its file (art is not here) is a plain list, one asset a
	/// line: "Texture2D", "GameObject", "AnimationClip 0042_idle"...; LoadAll gives one placeholder of
	/// each, or one blank object for a file that lists nothing.</summary>
	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> m_assets = new Dictionary<string, Object>();
		string[] m_contents = new string[0];

		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? CreateFromMemoryImmediate(File.ReadAllBytes(path)) : null; }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { m_done = true, assetBundle = CreateFromMemoryImmediate(binary) };
		}
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary)
		{
			if (binary == null) return null;
			string text = System.Text.Encoding.UTF8.GetString(binary);
			return new AssetBundle { m_contents = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries) };
		}

		public Object mainAsset { get { return Load(name); } }
		public bool Contains(string name) { return true; }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type)
		{
			string key = name + "|" + type.FullName;
			Object o;
			if (!m_assets.TryGetValue(key, out o) || !o) m_assets[key] = o = Resources.Placeholder(name, type);
			return o;
		}
		public T Load<T>(string name) where T : Object { return (T)Load(name, typeof(T)); }
		public Object LoadAsset(string name, Type type) { return Load(name, type); }
		public T LoadAsset<T>(string name) where T : Object { return Load<T>(name); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { m_done = true, asset = Load(name, type) }; }
		public Object[] LoadAll() { return LoadAll(typeof(Object)); }
		public Object[] LoadAll(Type type)
		{
			var list = new List<Object>();
			foreach (string line in m_contents.DefaultIfEmpty("GameObject"))
			{
				string[] part = line.Trim().Split(new[] { ' ' }, 2);
				Type t = typeof(Object).Assembly.GetType("UnityEngine." + part[0]);
				if (t != null && type.IsAssignableFrom(t)) list.Add(Load(part.Length > 1 ? part[1] : part[0], t));
			}
			var result = (Object[])Array.CreateInstance(type, list.Count);
			list.ToArray().CopyTo(result, 0);
			return result;
		}
		public void Unload(bool unloadAllLoadedObjects) { m_assets.Clear(); }
	}
}
