// Stand-in for the Unity engine: cameras, renderers, materials, shaders, textures, lights and
// render settings. They keep the values set on them and draw nothing. Camera projections are
// computed for the fixed screen so that screen/world conversions give sane numbers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public bool useOcclusionCulling = true;
		public bool hdr;
		public DepthTextureMode depthTextureMode;
		public int eventMask = -1;

		public float aspect
		{
			get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public float pixelWidth
		{
			get { return rect.width * Screen.width; }
		}

		public float pixelHeight
		{
			get { return rect.height * Screen.height; }
		}

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.CompareTag("MainCamera"))
						return c;
				return null;
			}
		}

		public static Camera current
		{
			get { return null; }
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled)
						list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public static int allCamerasCount
		{
			get { return allCameras.Length; }
		}

		Vector3 ToView(Vector3 world)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		Vector3 FromView(Vector3 view)
		{
			Transform t = transform;
			return t.position + t.rotation * view;
		}

		float HalfHeightAt(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = ToView(position);
			float hh = HalfHeightAt(v.z);
			if (hh == 0f)
				hh = 1e-6f;
			float hw = hh * aspect;
			return new Vector3(v.x / hw * 0.5f + 0.5f, v.y / hh * 0.5f + 0.5f, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z);
			float hw = hh * aspect;
			return FromView(new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, far - near);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}

		public void Render()
		{
		}

		public void ResetAspect()
		{
		}
	}

	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2
	}

	public class Renderer : Component
	{
		Material m_SharedMaterial;
		Material[] m_SharedMaterials;
		bool m_MaterialInstanced;
		public bool enabled = true;
		public bool receiveShadows = true;
		public bool castShadows = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public int lightmapIndex = -1;
		public bool useLightProbes;

		public Material sharedMaterial
		{
			get
			{
				if (m_SharedMaterial == null)
					m_SharedMaterial = new Material((Shader)null);
				return m_SharedMaterial;
			}
			set
			{
				m_SharedMaterial = value;
				m_MaterialInstanced = false;
				m_SharedMaterials = null;
			}
		}

		// A material of this renderer alone (copied from the shared one on first use).
		public Material material
		{
			get
			{
				if (!m_MaterialInstanced || m_SharedMaterial == null)
				{
					m_SharedMaterial = new Material(sharedMaterial);
					m_MaterialInstanced = true;
					m_SharedMaterials = null;
				}
				return m_SharedMaterial;
			}
			set
			{
				m_SharedMaterial = value;
				m_MaterialInstanced = true;
				m_SharedMaterials = null;
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				if (m_SharedMaterials == null)
					m_SharedMaterials = new Material[] { sharedMaterial };
				return (Material[])m_SharedMaterials.Clone();
			}
			set
			{
				m_SharedMaterials = value == null ? null : (Material[])value.Clone();
				m_SharedMaterial = value != null && value.Length > 0 ? value[0] : null;
			}
		}

		/// <summary>
		/// Returns the shared array without copying any material; Unity's materials gives copies
		/// owned by this renderer.
		/// </summary>
		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		/// <summary>
		/// Here it means only enabled and active; in Unity it means some camera sees the renderer.
		/// </summary>
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// A zero-size box at the transform position; Unity gives the world-space bounds of the
		/// geometry.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Transform rootBone;
		public Mesh sharedMesh;
		public bool updateWhenOffscreen;
		public Bounds localBounds;
	}

	public class ParticleRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
		public bool autodestruct;
	}

	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position)
		{
		}

		public void SetVertexCount(int count)
		{
		}

		public void SetWidth(float start, float end)
		{
		}

		public void SetColors(Color start, Color end)
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public Bounds bounds;

		public int vertexCount
		{
			get { return vertices.Length; }
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		/// <summary>
		/// Leaves bounds unchanged; Unity computes them from the vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Shader m_Shader;

		public int renderQueue = 2000;
		public string[] shaderKeywords = new string[0];

		public Material(Shader shader)
		{
			m_Shader = shader ?? Shader.Find("Diffuse");
			name = "Material";
		}

		public Material(Material source)
		{
			if (source != null)
			{
				CopyPropertiesFromMaterial(source);
				m_Shader = source.m_Shader;
				renderQueue = source.renderQueue;
				name = source.name;
			}
			else
			{
				m_Shader = Shader.Find("Diffuse");
				name = "Material";
			}
		}

		public Material(string contents)
		{
			m_Shader = Shader.Find("Diffuse");
			name = "Material";
		}

		internal Material() : this((Shader)null)
		{
		}

		public Shader shader
		{
			get { return m_Shader; }
			set { m_Shader = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureScale
		{
			get { return GetTextureScale("_MainTex"); }
			set { SetTextureScale("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		/// <summary>
		/// Always true here; Unity answers true only for properties the shader declares.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return true;
		}

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return m_Floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetInt(string propertyName, int value) { m_Floats[propertyName] = value; }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { m_Vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName) { Vector4 v; return m_Vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return m_Scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, Color> kv in mat.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, float> kv in mat.m_Floats) m_Floats[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector4> kv in mat.m_Vectors) m_Vectors[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Texture> kv in mat.m_Textures) m_Textures[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector2> kv in mat.m_Scales) m_Scales[kv.Key] = kv.Value;
			foreach (KeyValuePair<string, Vector2> kv in mat.m_Offsets) m_Offsets[kv.Key] = kv.Value;
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public int maximumLOD { get; set; }

		public bool isSupported
		{
			get { return true; }
		}

		// Every shader name gives a (blank) shader.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader s;
			// Unity returns null for a name with no shader; here an unknown name gets a new
			// shader, which is cached.
			if (!s_Shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_Shaders[name] = s;
			}
			return s;
		}

		/// <summary>
		/// Unity gives each name a distinct id; a string hash can give two names the same one.
		/// </summary>
		public static int PropertyToID(string name)
		{
			return name == null ? 0 : name.GetHashCode();
		}

		public static void WarmupAllShaders()
		{
		}
	}

	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14,
		PVRTC_RGB2 = 30,
		PVRTC_RGBA2 = 31,
		PVRTC_RGB4 = 32,
		PVRTC_RGBA4 = 33,
		ETC_RGB4 = 34,
		ETC2_RGBA8 = 47
	}

	public class Texture : Object
	{
		internal int m_Width = 1;
		internal int m_Height = 1;

		public virtual int width
		{
			get { return m_Width; }
			set { m_Width = value; }
		}

		public virtual int height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }

		public Vector2 texelSize
		{
			get { return new Vector2(1f / m_Width, 1f / m_Height); }
		}
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height)
		{
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			format = TextureFormat.RGBA32;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
			this.format = format;
		}

		internal Texture2D() : this(1, 1)
		{
		}

		public TextureFormat format { get; private set; }

		public int mipmapCount
		{
			get { return 1; }
		}

		public static Texture2D whiteTexture
		{
			get { return new Texture2D(4, 4); }
		}

		/// <summary>
		/// Its pixels read white, as new pixel arrays are filled with white; Unity's blackTexture
		/// is black.
		/// </summary>
		public static Texture2D blackTexture
		{
			get { return new Texture2D(4, 4); }
		}

		Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
				{
					m_Pixels = new Color[m_Width * m_Height];
					for (int i = 0; i < m_Pixels.Length; i++)
						m_Pixels[i] = Color.white;
				}
				return m_Pixels;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
				Pixels[y * m_Width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return Pixels[y * m_Width + x];
		}

		/// <summary>
		/// Takes one pixel with no blending; Unity interpolates between neighbours.
		/// </summary>
		public Color GetPixelBilinear(float u, float v)
		{
			return GetPixel((int)(u * m_Width), (int)(v * m_Height));
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			if (colors != null && colors.Length == m_Width * m_Height)
				m_Pixels = (Color[])colors.Clone();
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		public bool Resize(int width, int height)
		{
			m_Width = Math.Max(1, width);
			m_Height = Math.Max(1, height);
			m_Pixels = null;
			return true;
		}

		/// <summary>
		/// Any non-empty data gives true and leaves size and pixels unchanged; Unity decodes the
		/// image.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 0;
		}

		/// <summary>
		/// Always empty, where Unity returns the encoded image.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			return new byte[0];
		}

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
		}

		internal RenderTexture() : this(1, 1, 0)
		{
		}

		public int depth { get; set; }

		public static RenderTexture active { get; set; }

		public bool Create()
		{
			return true;
		}

		public void Release()
		{
		}

		public static RenderTexture GetTemporary(int width, int height)
		{
			return new RenderTexture(width, height, 0);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
		}
	}

	public class Sprite : Object
	{
		public Rect rect { get; set; }
		public Texture2D texture { get; set; }
	}

	public class Font : Object
	{
		public Material material { get; set; }
		public bool dynamic { get { return true; } }
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
		public float spotAngle = 30f;
		public LightType type = LightType.Point;
		public LightShadows shadows;
		public int cullingMask = -1;
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Material skybox { get; set; }
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static int pixelLightCount { get; set; } = 4;
		public static float shadowDistance { get; set; } = 150f;

		static int s_Level;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index)
		{
			s_Level = index;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			s_Level = index;
		}

		public static string[] names
		{
			get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; }
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
