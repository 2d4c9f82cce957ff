// Stand-in for the Unity engine's rendering (Camera, Renderer, Material, Shader, Texture, Font,
// LineRenderer, ParticleSystem): state holders that keep what is set and draw nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		/// <summary>
		/// With no camera tagged MainCamera, this stub gives any camera at all, or null when there
		/// is none, unlike Unity, which gives null in that case.
		/// </summary>
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera") ?? allCameras.FirstOrDefault(); } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
		public float orthographicSize { get; set; } = 1f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public RenderTexture targetTexture { get; set; }

		// An orthographic view: the screen's centre is the camera's position, orthographicSize is half the height.
		float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }
		/// <summary>
		/// The conversions always treat the camera as orthographic and unrotated, whatever
		/// orthographic, fieldOfView and rect hold. Unity projects through the real view, and its z
		/// is the distance from the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
		public Ray ViewportPointToRay(Vector3 p) { return new Ray(ViewportToWorldPoint(p), transform.forward); }
		public void Render() { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which gives null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var p in source.m_props) m_props[p.Key] = p.Value; }
		internal Material() { }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		T Get<T>(string n, T d) { object v; return m_props.TryGetValue(n, out v) && v is T ? (T)v : d; }
		public bool HasProperty(string n) { return m_props.ContainsKey(n); }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return Get(n, Color.white); }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		public float GetFloat(string n) { return Get(n, 0f); }
		public void SetInt(string n, int i) { m_props[n] = i; }
		public int GetInt(string n) { return Get(n, 0); }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n, null); }
		/// <summary>
		/// These keys are stored apart from mainTextureOffset and mainTextureScale, so "_MainTex"
		/// set through one does not show in the other, unlike Unity, where they are the same value.
		/// </summary>
		public void SetTextureOffset(string n, Vector2 o) { m_props[n + "_ST_offset"] = o; }
		public void SetTextureScale(string n, Vector2 s) { m_props[n + "_ST_scale"] = s; }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.m_props) m_props[p.Key] = p.Value; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		internal Texture2D() : this(2, 2) { }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public bool Resize(int w, int h) { width = w; height = h; m_pixels = new Color[w * h]; return true; }
		/// <summary>
		/// Nothing is decoded here and the size stays as it was, unlike Unity, which replaces the
		/// size and pixels with the image's.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) m_pixels[y * width + x] = c; }
		public Color GetPixel(int x, int y) { return x >= 0 && y >= 0 && x < width && y < height ? m_pixels[y * width + x] : Color.clear; }
		public void SetPixels(Color[] colors) { m_pixels = (Color[])colors.Clone(); }
		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
		public bool Create() { return true; }
		public void Release() { }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) material = value[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		/// <summary>
		/// Always a zero-size box at the transform's position, unlike Unity, whose bounds enclose
		/// the drawn geometry.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> m_points = new List<Vector3>();
		public bool useWorldSpace { get; set; } = true;
		public void SetVertexCount(int count)
		{
			while (m_points.Count < count) m_points.Add(Vector3.zero);
			if (m_points.Count > count) m_points.RemoveRange(count, m_points.Count - count);
		}
		public void SetPosition(int index, Vector3 position) { m_points[index] = position; }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class ParticleSystem : Component
	{
		float m_started = -1f;
		bool m_paused;
		public float duration { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float startDelay { get; set; }
		public float startSpeed { get; set; }
		public float startSize { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public float time { get { return m_started < 0f ? 0f : (Time.time - m_started) * playbackSpeed; } set { m_started = Time.time - value; } }
		public bool enableEmission { get; set; } = true;
		/// <summary>
		/// Reports a single particle while playing and none otherwise, where Unity counts live
		/// particles; Clear, Simulate and Emit below do nothing.
		/// </summary>
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public bool isPlaying { get { return m_started >= 0f && !m_paused && (loop || time < duration + startDelay); } }
		public bool isStopped { get { return !isPlaying && !m_paused; } }
		public bool isPaused { get { return m_paused; } }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		public void Play() { Play(true); }
		/// <summary>
		/// Play always restarts the clock from zero, even after Pause, unlike Unity, which resumes
		/// a paused system where it stopped.
		/// </summary>
		public void Play(bool withChildren) { m_paused = false; m_started = Time.time; Each(withChildren, p => p.Play(false)); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { m_started = -1f; m_paused = false; Each(withChildren, p => p.Stop(false)); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { m_paused = true; Each(withChildren, p => p.Pause(false)); }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Simulate(float t, bool withChildren, bool restart) { }
		public void Emit(int count) { }
		void Each(bool withChildren, System.Action<ParticleSystem> a)
		{
			if (!withChildren) return;
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) a(p);
		}
	}
}
