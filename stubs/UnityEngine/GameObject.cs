// Stand-in for the Unity engine (UnityEngine.GameObject): components, activation, tags, lookup by
// name and messages by reflection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_inScene;			// false for assets (prefabs) that are not in the scene
		internal bool m_keepOnLoad;
		internal int m_placeholderDepth = -1;	// 0 or more: a blank placeholder (answers GetComponent by adding)
		internal bool m_whole;				// a prefab the scene table built whole: GetComponent finds, never adds
		readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_inScene = inScene;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Player.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is stored as the tag, and FindGameObjectsWithTag matches it; Unity throws
		/// when setting a tag that is not defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept as the layer; Unity accepts only layers 0 to 31 and logs an error for
		/// others.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_inScene || !m_activeSelf) return false;
				Transform p = m_transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			Player.ChangeHierarchy(this, () => m_activeSelf = value);
		}
		public void SetActiveRecursively(bool value)
		{
			Player.ChangeHierarchy(this, () => { foreach (Transform t in m_transform.SelfAndDescendants()) t.gameObject.m_activeSelf = value; });
		}

		// Puts an object built outside the scene (a clone, a scene root) into it: Awake and OnEnable follow.
		internal void PutInScene()
		{
			Player.ChangeHierarchy(this, () => { foreach (Transform t in m_transform.SelfAndDescendants()) t.gameObject.m_inScene = true; });
		}

		// Components
		internal Component CreateComponent(Type type, bool fill = true)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			SerializedFields.InitDefaults(c);
			if (fill && m_placeholderDepth >= 0) SerializedFields.FillPlaceholders(c, m_placeholderDepth + 1);
			return c;
		}
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return null;
			Component c = CreateComponent(type);
			if (activeInHierarchy) Player.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			// Unlike Unity, whose GetComponent never adds anything, a placeholder object that is
			// not marked whole and lacks the requested concrete component type gets one added
			// through AddComponent and returned. The component then counts as present for later
			// lookups.
			if (m_placeholderDepth >= 0 && !m_whole && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
				return AddComponent(type);
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			return m_components.FirstOrDefault(c => c.GetType().Name == type && !c.m_destroyed);
		}
		public Component[] GetComponents(Type type) { return m_components.Where(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return m_transform.SelfAndDescendants(includeInactive).SelectMany(t => t.gameObject.GetComponents(type)).ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponents(type).FirstOrDefault();
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		// Unity 4's shortcuts to the first component of a kind
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		// Messages
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a message that no component handles passes
			// silently; Unity with RequireReceiver logs an error when nothing receives it.
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) Player.Call(c, methodName, value);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in m_transform.SelfAndDescendants().ToArray())
				if (t.gameObject.activeInHierarchy) t.gameObject.SendMessage(methodName, parameter, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = m_transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, options);
		}

		// Lookup
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				string first = path.Split('/')[0];
				foreach (GameObject root in Player.SceneObjects().Where(g => g.transform.parent == null && g.name == first && g.activeInHierarchy))
				{
					Transform t = path.Length == first.Length ? root.transform : root.transform.Find(path.Substring(first.Length + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Player.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined just gives an empty array here, where Unity throws.
			return Player.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
