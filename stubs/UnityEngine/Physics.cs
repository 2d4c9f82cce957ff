// Stand-in for the Unity engine's physics (colliders, rigid bodies, raycasts). Nothing is
// simulated; shapes are their axis-aligned boxes in the world: a ray hits the nearest active
// collider on its way, and each frame a trigger that overlaps another collider sends
// OnTriggerEnter, then OnTriggerStay while they overlap, and OnTriggerExit when they part, to the
// scripts of both objects.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		static readonly string[] s_builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly System.Collections.Generic.List<string> s_user = new System.Collections.Generic.List<string>();
		public int value { get; set; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>Unity's built-in layers keep their numbers; other names get the user layers from 8 up.</summary>
		public static int NameToLayer(string name)
		{
			int i = System.Array.IndexOf(s_builtin, name);
			if (i >= 0 && name.Length > 0) return i;
			// A name that is not a built-in layer is given the next user layer from 8 up, whereas
			// Unity returns -1 for a layer name that is not set up in the project.
			if (!s_user.Contains(name)) s_user.Add(name);
			return 8 + s_user.IndexOf(name);
		}
		public static string LayerToName(int layer) { return layer < s_builtin.Length ? s_builtin[layer] : layer - 8 < s_user.Count ? s_user[layer - 8] : ""; }
	}

	public static class Physics
	{
		static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// These overloads use the mask -1, which includes the "Ignore Raycast" layer 2; Unity's
		/// default, Physics.DefaultRaycastLayers, leaves that layer out.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }
		/// <summary>The nearest active collider on the layers of the mask that the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(new Ray(origin, direction), out hit); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance); }
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, -1); }
		/// <summary>The active colliders on the layers of the mask that the ray meets within distance, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
			{
				RaycastHit hit;
				if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out hit, distance)) hits.Add(hit);
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		/// <summary>
		/// Both overloads do nothing here; in Unity they stop collisions between the two colliders.
		/// </summary>
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }

		/// <summary>The physics step of a frame: trigger messages for what overlaps now and what overlapped before.</summary>
		internal static void Step()
		{
			List<Collider> all = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (Collider t in all.Where(c => c.isTrigger))
				foreach (Collider c in all)
				{
					// Neither object needs a Rigidbody here, while Unity sends trigger messages
					// only when at least one of the two has one.
					if (c.gameObject == t.gameObject || (c.isTrigger && c.GetInstanceID() < t.GetInstanceID()) || !t.bounds.Intersects(c.bounds)) continue;
					var pair = new KeyValuePair<Collider, Collider>(t, c);
					now.Add(pair);
					Send(pair, s_touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
				}
			foreach (var pair in s_touching)
				if (!now.Contains(pair) && pair.Key && pair.Value && pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy) Send(pair, "OnTriggerExit");
			s_touching = now;
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (pair.Key && pair.Value) pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
			if (pair.Key && pair.Value) pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset() { s_touching.Clear(); }
	}

	public class Collider : Component
	{
		// Serialized, so that a clone keeps them.
		[SerializeField] bool m_Enabled = true, m_IsTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		/// <summary>The shape's box in the world (at the object's position and scale, rotation aside).</summary>
		public Bounds bounds
		{
			get { Vector3 s = Vector3.Scale(transform.lossyScale, Size); return new Bounds(transform.TransformPoint(Center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
		internal virtual Vector3 Center { get { return Vector3.zero; } }
		internal virtual Vector3 Size { get { return Vector3.zero; } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>The ray against the shape's box, from its origin on.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Bounds b = bounds;
			float near = 0f, far = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (d == 0f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			// The normal is the reversed ray, not the normal of the face that was hit as in Unity;
			// and a ray that starts inside the box hits at distance 0, while Unity's raycasts do
			// not report colliders that contain the ray's origin.
			hitInfo = new RaycastHit { collider = this, distance = near, point = ray.GetPoint(near), normal = -ray.direction };
			return true;
		}
	}
	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return size; } }
	}
	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { return Vector3.one * radius * 2f; } }
	}
	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f, m_Height = 2f;
		[SerializeField] int m_Direction = 1;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }
		internal override Vector3 Center { get { return center; } }
		internal override Vector3 Size { get { Vector3 s = Vector3.one * radius * 2f; s[direction] = Mathf.Max(height, radius * 2f); return s; } }
	}
	/// <summary>
	/// Its box has zero size here and sits at the object's position, where Unity uses the shape of
	/// the mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		/// <summary>
		/// Each call adds force / mass to velocity at once (mass 2, force (4,0,0) adds (2,0,0));
		/// Unity's default force mode scales this by the fixed time step.
		/// </summary>
		public void AddForce(Vector3 force) { velocity += force / mass; }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void Sleep() { }
		public void WakeUp() { }
	}
}
