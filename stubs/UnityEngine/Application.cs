// Stand-in for the Unity engine's Application: folders under one root that the host sets, the
// scene table that the host registers, and LoadLevel / LoadLevelAdditive(Async) through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		public bool isDone { get { return m_done; } }
		public float progress { get { return m_done ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public static class Application
	{
		static string s_root = Path.Combine(Path.GetTempPath(), "unity-standin");
		static readonly Dictionary<string, Type[]> s_scenes = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Action<Component[]>> s_setups = new Dictionary<string, Action<Component[]>>(StringComparer.OrdinalIgnoreCase);
		static readonly List<KeyValuePair<string, AsyncOperation>> s_pending = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly List<string> s_additive = new List<string>();

		/// <summary>The folder under which the engine keeps its data, persistent and cache folders (the host sets it).</summary>
		public static string rootFolder { get { return s_root; } set { s_root = value; } }
		static string Folder(string name) { string p = Path.Combine(s_root, name); Directory.CreateDirectory(p); return p; }
		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string dataPath { get { return Folder("data"); } }
		public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }

		/// <summary>Called with each scene the engine loads (name, additive) and each URL it is asked to open.</summary>
		public static Action<string, bool> OnLevelLoad;
		public static Action<string> OnOpenURL;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>The engine's licence check: this stand-in is not Unity Pro, so Pro-only paths stay closed.</summary>
		public static bool HasProLicense() { return false; }
		public static void OpenURL(string url) { OnOpenURL?.Invoke(url); }
		public static bool isQuitting { get; private set; }
		public static void Quit() { isQuitting = true; }

		// Scenes
		/// <summary>Registers a scene: loading it builds one root object a component type, as the scene would hold them.</summary>
		public static void RegisterScene(string name, params Type[] rootComponents) { RegisterScene(name, null, rootComponents); }
		/// <summary>As above; setup then sets what the scene would have set on its root components, before they wake.</summary>
		public static void RegisterScene(string name, Action<Component[]> setup, params Type[] rootComponents)
		{
			s_scenes[name] = rootComponents;
			s_setups[name] = setup;
		}
		/// <summary>For a scene's setup: a blank placeholder of type T under owner, for what the scene holds there.</summary>
		public static T Placeholder<T>(Component owner, string name) where T : Object
		{
			return (T)SerializedFields.Blank(typeof(T), name, owner.transform, Math.Max(0, owner.gameObject.m_placeholderDepth) + 1);
		}
		public static string loadedLevelName { get; private set; } = string.Empty;
		public static int loadedLevel { get; private set; }
		public static int levelCount { get { return s_scenes.Count; } }
		public static bool isLoadingLevel { get { return s_pending.Count > 0; } }

		public static void LoadLevel(string name) { Request(name, null); }
		public static void LoadLevelAdditive(string name) { Request("+" + name, null); }
		public static AsyncOperation LoadLevelAsync(string name) { var op = new AsyncOperation(); Request(name, op); return op; }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { var op = new AsyncOperation(); Request("+" + name, op); return op; }

		static void Request(string name, AsyncOperation op)
		{
			if (!s_scenes.ContainsKey(name.TrimStart('+')))
			{
				Player.Fail(new ArgumentException("Level '" + name.TrimStart('+') + "' (-1) couldn't be loaded because it has not been added to the build settings."));
				if (op != null) op.m_done = true;
				return;
			}
			s_pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
		}

		internal static void ApplyPendingLoads()
		{
			foreach (var p in s_pending.ToList())
			{
				s_pending.Remove(p);
				bool additive = p.Key.StartsWith("+");
				string name = p.Key.TrimStart('+');
				string registered = s_scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
				if (!additive)
				{
					foreach (GameObject g in Player.SceneObjects().Where(g => g.transform.parent == null && !g.m_keepOnLoad).ToList())
						Player.DestroyNow(g);
					loadedLevelName = registered;
					loadedLevel = s_scenes.Keys.ToList().IndexOf(registered);
					Time.LevelLoaded();
				}
				OnLevelLoad?.Invoke(registered, additive);
				BuildScene(registered);
				if (p.Value != null) p.Value.m_done = true;
			}
		}

		static void BuildScene(string name)
		{
			var roots = new List<Component>();
			foreach (Type t in s_scenes[name])
			{
				var go = new GameObject(t.Name, false);
				go.m_placeholderDepth = 0;
				roots.Add(go.AddComponent(t));
			}
			s_setups[name]?.Invoke(roots.ToArray());
			foreach (Component c in roots) c.gameObject.PutInScene();
		}

		internal static void ResetScenes() { s_pending.Clear(); loadedLevelName = string.Empty; isQuitting = false; }
	}
}
