// Stand-in for the Unity engine's player loop. A host drives it: Player.Frame() runs one frame
// (Start, FixedUpdate and the trigger messages, Update, invokes, coroutines, LateUpdate, end of frame, destruction, scene loads).
// Messages (Awake, OnEnable, Start, Update...) reach scripts by reflection, as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();

		/// <summary>Exceptions that scripts threw inside messages and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Called with each exception a script throws; by default it is written to standard error.</summary>
		public static Action<Exception> OnException = e => Console.Error.WriteLine(e);

		class InvokeEntry { public MonoBehaviour target; public string method; public float time; public float repeat; }

		internal static void Register(GameObject go) { s_objects.Add(go); }
		internal static IEnumerable<GameObject> SceneObjects() { return s_objects.Where(g => g.m_inScene && !g.m_destroyed).ToList(); }
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			if (type == typeof(GameObject)) return SceneObjects().Where(g => g.activeInHierarchy).Cast<Object>();
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.m_components)
				.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)).Cast<Object>();
		}
		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
		}

		internal static void Fail(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			OnException?.Invoke(e);
		}

		// Messages
		static MethodInfo Method(Type type, string name, bool withArg)
		{
			string key = type.FullName + ":" + name + ":" + withArg;
			MethodInfo m;
			if (s_methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == (withArg ? 1 : 0))
					.FirstOrDefault() ?? (withArg ? null : t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().All(p => p.IsOptional)));
			s_methods[key] = m;
			return m;
		}
		internal static bool Has(Component c, string name) { return Method(c.GetType(), name, false) != null; }

		/// <summary>Calls a script's method by name as a message does; returns its result, or null when it has none.</summary>
		public static object Call(Component c, string name, object arg)
		{
			MethodInfo m = arg == null ? Method(c.GetType(), name, false) ?? Method(c.GetType(), name, true) : Method(c.GetType(), name, true) ?? Method(c.GetType(), name, false);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : ps.Length == 1 && !ps[0].IsOptional || arg != null ? new[] { arg } : ps.Select(p => p.DefaultValue).ToArray();
			try
			{
				object result = m.Invoke(c, args);
				// An IEnumerator returned from Awake or OnEnable is also run as a coroutine here,
				// whereas Unity runs only Start that way and does not run Awake or OnEnable as
				// coroutines.
				if (result is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable") && c is MonoBehaviour)
					return StartCoroutine((MonoBehaviour)c, (IEnumerator)result, name);
				return result;
			}
			catch (Exception e) { Fail(e); return null; }
		}

		internal static void Awaken(Component c)
		{
			var b = c as Behaviour;
			if (b == null) return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				if (b is MonoBehaviour) Call(b, "Awake", null);
			}
			if (b.m_enabled && !b.m_destroyed && b.gameObject.activeInHierarchy && b is MonoBehaviour) Call(b, "OnEnable", null);
		}

		/// <summary>Runs a change to the tree below root, then sends Awake/OnEnable or OnDisable to what it (de)activated.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			var before = new HashSet<GameObject>(root.transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy));
			change();
			foreach (Transform t in root.transform.SelfAndDescendants().ToList())
			{
				GameObject g = t.gameObject;
				bool now = g.activeInHierarchy;
				if (now == before.Contains(g)) continue;
				foreach (Component c in g.m_components.ToList())
				{
					if (c.m_destroyed || g.activeInHierarchy != now) continue;
					if (now) Awaken(c);
					else if (c is MonoBehaviour && ((Behaviour)c).m_enabled && ((Behaviour)c).m_awoken)
					{
						Call(c, "OnDisable", null);
						StopCoroutines((MonoBehaviour)c, null, null);
					}
				}
			}
		}

		// Coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			var co = new Coroutine(owner, routine, name);
			s_coroutines.Add(co);
			co.Step();
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine)
		{
			foreach (Coroutine co in s_coroutines.Where(c => c.m_owner == owner && (name == null || c.m_name == name) && (routine == null || c.m_root == routine)).ToList())
				co.Stop();
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToList())
			{
				if (co.m_done) continue;
				if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy) { co.Stop(); continue; }
				if (co.Ready(endOfFrame)) co.Step();
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// Invoke
		internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_invokes.Any(i => i.target == target && (method == null || i.method == method));
		}

		// Destruction
		internal static void DestroyLater(Object obj, float t)
		{
			if (!s_destroyQueue.Any(p => ReferenceEquals(p.Key, obj))) s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			var go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) ChangeHierarchy(go, () => go.m_activeSelf = false);
				foreach (Transform child in go.transform.m_children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToList()) DestroyComponent(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			var comp = obj as Component;
			if (comp is Transform) { DestroyNow(comp.gameObject); return; }
			if (comp != null)
			{
				if (comp is MonoBehaviour && ((Behaviour)comp).m_enabled && comp.gameObject.activeInHierarchy && ((Behaviour)comp).m_awoken) Call(comp, "OnDisable", null);
				DestroyComponent(comp);
				return;
			}
			obj.m_destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour)
			{
				StopCoroutines((MonoBehaviour)c, null, null);
				CancelInvoke((MonoBehaviour)c, null);
				if (((Behaviour)c).m_awoken) Call(c, "OnDestroy", null);
			}
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
		}

		/// <summary>Destroys every object, coroutine and invoke, and resets the clock: a fresh start for a host or a test.</summary>
		public static void Reset()
		{
			foreach (GameObject g in s_objects.Where(g => g.transform.m_parent == null).ToList()) DestroyNow(g);
			s_objects.Clear(); s_coroutines.Clear(); s_invokes.Clear(); s_destroyQueue.Clear();
			Exceptions.Clear();
			Application.ResetScenes();
			Time.Reset();
			Input.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
		}

		/// <summary>Runs one frame of the game.</summary>
		public static void Frame()
		{
			Application.ApplyPendingLoads();
			DestroyDue();	// what a scene's Awake destroyed goes before Start, as in Unity
			Input.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_started && b.m_awoken) { b.m_started = true; Call(b, "Start", null); }
			// One fixed step a frame, then its trigger messages.
			foreach (MonoBehaviour b in Behaviours()) if (b.m_started) Call(b, "FixedUpdate", null);
			Physics.Step();
			foreach (MonoBehaviour b in Behaviours()) if (b.m_started) Call(b, "Update", null);
			foreach (InvokeEntry i in s_invokes.Where(i => i.time <= Time.time).ToList())
			{
				if (i.repeat >= 0f) i.time += Mathf.Max(i.repeat, 0.0001f); else s_invokes.Remove(i);
				if (i.target && i.target.isActiveAndEnabled) Call(i.target, i.method, null);
				else if (!i.target) s_invokes.Remove(i);
			}
			RunCoroutines(false);
			foreach (MonoBehaviour b in Behaviours()) if (b.m_started) Call(b, "LateUpdate", null);
			RunCoroutines(true);
			DestroyDue();
			Input.EndFrame();
			Time.Advance();
		}

		static void DestroyDue()
		{
			foreach (var p in s_destroyQueue.Where(p => p.Value <= Time.time).ToList())
			{
				s_destroyQueue.Remove(p);
				DestroyNow(p.Key);
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			return s_objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_components.OfType<MonoBehaviour>())
				.Where(b => b.m_enabled && !b.m_destroyed).ToList();
		}
	}
}
