// Stand-in for the Unity engine's physics (colliders, rigid bodies, raycasts): state holders; a ray
// hits the boxes of active box colliders (the nearest first), other shapes hit nothing.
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
			if (!s_user.Contains(name)) s_user.Add(name);
			return 8 + s_user.IndexOf(name);
		}
		public static string LayerToName(int layer) { return layer < s_builtin.Length ? s_builtin[layer] : layer - 8 < s_user.Count ? s_user[layer - 8] : ""; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }
		/// <summary>The nearest active box collider on the layers of the mask that the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				RaycastHit hit;
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && box.Raycast(ray, out hit, distance) && (hitInfo.collider == null || hit.distance < hitInfo.distance)) hitInfo = hit;
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(new Ray(origin, direction), out hit); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance); }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
		public static void IgnoreCollision(Collider a, Collider b) { }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) { }
	}

	public class Collider : Component
	{
		// Serialized, so that a clone keeps them.
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
	}
	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center, m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		/// <summary>The ray against the box (axis-aligned, at the object's position and scale), from its origin on.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Vector3 c = transform.TransformPoint(center), e = Vector3.Scale(transform.lossyScale, size) / 2f;
			float near = 0f, far = distance;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = c[i] - Mathf.Abs(e[i]), hi = c[i] + Mathf.Abs(e[i]);
				if (d == 0f) { if (o < lo || o > hi) return false; continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
				if (near > far) return false;
			}
			hitInfo = new RaycastHit { collider = this, distance = near, point = ray.GetPoint(near), normal = -ray.direction };
			return true;
		}
	}
	public class SphereCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center { get; set; } public float radius { get; set; } = 0.5f; public float height { get; set; } = 2f; public int direction { get; set; } = 1; }
	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public void AddForce(Vector3 force) { velocity += force / mass; }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void Sleep() { }
		public void WakeUp() { }
	}
}
