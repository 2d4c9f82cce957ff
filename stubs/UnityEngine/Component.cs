// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): a component forwards to its
// game object; a behaviour is enabled or not; a MonoBehaviour runs coroutines and invokes.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		/// <summary>
		/// Only the strings are compared, so a tag that is not defined gives false with no message,
		/// where Unity also logs an error.
		/// </summary>
		public bool CompareTag(string t) { return m_gameObject.tag == t; }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component GetComponentInParent(Type type) { return m_gameObject.GetComponentInParent(type); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }

		public Animation animation { get { return m_gameObject.animation; } }
		public Collider collider { get { return m_gameObject.collider; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_gameObject.BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_awoken, m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (!m_awoken || m_gameObject == null || !m_gameObject.activeInHierarchy) return;
				Player.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			return Player.StartCoroutine(this, (IEnumerator)Player.Call(this, methodName, value), methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(string methodName) { Player.StopCoroutines(this, methodName, null); }
		public void StopCoroutine(IEnumerator routine) { Player.StopCoroutines(this, null, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { Player.StopCoroutines(this, null, null); }

		public void Invoke(string methodName, float time) { Player.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Player.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }
		public bool IsInvoking() { return Player.IsInvoking(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}
}
