// Stand-in for the engine (UnityEngine): cameras, renderers, materials, shaders, textures, sprites, meshes, lights, particles and render settings — values are kept, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1 }
    public enum AmbientMode { }
    public enum DefaultReflectionMode { }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public enum CameraClearFlags { Skybox = 1, Depth = 3 }
    public enum TextureWrapMode { }
    public enum FilterMode { Bilinear = 1 }
    public enum RenderTextureFormat { ARGBHalf = 2, Default = 7, DefaultHDR = 9, ARGBFloat = 11 }
    public enum LightType { Directional = 1, Point = 2 }
    public enum FogMode { ExponentialSquared = 3 }
    public enum LightmapsMode { NonDirectional = 0 }
    public enum BlendWeights { OneBone = 1, TwoBones = 2, FourBones = 4 }

    /// <summary>
    /// A camera with a real pinhole (or orthographic) projection onto the stand-in screen
    /// (Screen.width x Screen.height, or its targetTexture), so screen positions of world points are right.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; } = new Color(49f / 255f, 77f / 255f, 121f / 255f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// pixelWidth, pixelHeight and aspect are private and read-only here, and so are the
        /// viewport and screen conversions below, while Unity makes all of them public on Camera.
        /// </summary>
        int pixelWidth { get { return Mathf.RoundToInt(TargetWidth * rect.width); } }
        int pixelHeight { get { return Mathf.RoundToInt(TargetHeight * rect.height); } }
        float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

        float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        // Half-height of the view at distance 1 (perspective) or the orthographic half-height.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        /// <summary>Viewport x,y in 0..1 across the camera's rect, z = distance along the view.</summary>
        Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = local.z;
            float hh = HalfHeight(orthographic ? 1f : (Mathf.Abs(z) < 1e-6f ? 1e-6f : z));
            float hw = hh * aspect;
            return new Vector3(local.x / hw * 0.5f + 0.5f, local.y / hh * 0.5f + 0.5f, z);
        }

        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float z = position.z;
            float hh = HalfHeight(orthographic ? 1f : z);
            float hw = hh * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return ViewportToScreenPoint(v);
        }

        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(rect.x * TargetWidth + position.x * pixelWidth, rect.y * TargetHeight + position.y * pixelHeight, position.z);
        }

        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            float w = pixelWidth, h = pixelHeight;
            return new Vector3(w == 0f ? 0f : (position.x - rect.x * TargetWidth) / w, h == 0f ? 0f : (position.y - rect.y * TargetHeight) / h, position.z);
        }

        Ray ViewportPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, far - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        /// <summary>The same id for the same name in this run.</summary>
        public static int PropertyToID(string name)
        {
            lock (s_ids)
            {
                int id;
                if (!s_ids.TryGetValue(name, out id)) { id = s_ids.Count + 1; s_ids.Add(name, id); }
                return id;
            }
        }
    }

    /// <summary>Keeps the property values set on it; a property exists once it was set (no shader declares any).</summary>
    public class Material : Object
    {
        readonly Dictionary<int, object> m_props = new Dictionary<int, object>();

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<int, object> kv in source.m_props) m_props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Vector2 mainTextureOffset
        {
            get { Vector4 v = GetVector("_MainTex_ST"); return m_props.ContainsKey(Shader.PropertyToID("_MainTex_ST")) ? new Vector2(v.z, v.w) : Vector2.zero; }
            set { Vector2 s = mainTextureScale; SetVector("_MainTex_ST", new Vector4(s.x, s.y, value.x, value.y)); }
        }
        public Vector2 mainTextureScale
        {
            get { Vector4 v = GetVector("_MainTex_ST"); return m_props.ContainsKey(Shader.PropertyToID("_MainTex_ST")) ? new Vector2(v.x, v.y) : Vector2.one; }
            set { Vector2 o = mainTextureOffset; SetVector("_MainTex_ST", new Vector4(value.x, value.y, o.x, o.y)); }
        }

        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return m_props.ContainsKey(nameID); }

        T Get<T>(int id, T fallback) { object v; return m_props.TryGetValue(id, out v) && v is T t ? t : fallback; }

        public void SetFloat(int nameID, float value) { m_props[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { object v; if (!m_props.TryGetValue(nameID, out v)) return 0f; return v is int i ? i : v is float f ? f : 0f; }
        public void SetInt(int nameID, int value) { m_props[nameID] = value; }
        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { m_props[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { return Get(nameID, new Color(0f, 0f, 0f, 0f)); }
        void SetVector(string name, Vector4 value) { m_props[Shader.PropertyToID(name)] = value; }
        Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
        public void SetTexture(int nameID, Texture value) { m_props[nameID] = value; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Cubemap : Texture { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        /// <summary>
        /// Create always reports success and Release does nothing, since no GPU texture is made; in
        /// Unity they allocate and free the texture's GPU memory.
        /// </summary>
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>A sprite over rect of texture; pivot in pixels from the rect's corner.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is ignored and not stored, unlike Unity, where it sets the
            // sprite's pivot.
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Mesh : Object { }

    /// <summary>Holds its materials; reading material/materials gives this renderer its own copies, as the engine does.</summary>
    public class Renderer : Component
    {
        Material[] m_shared = new Material[0];
        bool m_instanced;
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;
        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

        public Material sharedMaterial
        {
            get { return m_shared.Length > 0 ? m_shared[0] : null; }
            set { if (m_shared.Length == 0) m_shared = new Material[1]; m_shared[0] = value; m_instanced = false; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])m_shared.Clone(); }
            set { m_shared = value != null ? (Material[])value.Clone() : new Material[0]; m_instanced = false; }
        }
        public Material material
        {
            get { Instance(); return m_shared.Length > 0 ? m_shared[0] : null; }
            set { sharedMaterial = value; m_instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_shared.Clone(); }
            set { sharedMaterials = value; m_instanced = true; }
        }

        void Instance()
        {
            if (m_instanced) return;
            for (int i = 0; i < m_shared.Length; i++)
                if (m_shared[i] != null) m_shared[i] = new Material(m_shared[i]) { name = m_shared[i].name + " (Instance)" };
            m_instanced = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen { get; set; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public sealed class TrailRenderer : Renderer
    {
        /// <summary>
        /// autodestruct is only stored and nothing here ever destroys the object, unlike Unity,
        /// which destroys the GameObject once the trail has been idle.
        /// </summary>
        public bool autodestruct { get; set; }
        public void Reset(MonoBehaviour owner) { }
    }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
    }

    /// <summary>Holds play state and its module settings; no particle is emitted. A system that does not loop plays for its 5 s duration (game time times simulationSpeed).</summary>
    public sealed class ParticleSystem : Component
    {
        const float Duration = 5f;

        bool m_playing;
        float m_playStart;
        internal bool m_loop = true, m_emissionEnabled = true;
        internal float m_simulationSpeed = 1f;
        internal MinMaxCurve m_startSize = new MinMaxCurve(1f);
        internal MinMaxGradient m_startColor = new MinMaxGradient(Color.white);

        /// <summary>A start value: a constant, or a range between two constants.</summary>
        public struct MinMaxCurve
        {
            /// <summary>
            /// Unlike Unity, MinMaxCurve here has no implicit conversion from float, so a plain
            /// number must be wrapped with this constructor.
            /// </summary>
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { colorMin = colorMax = color; }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            internal ParticleSystem m_ps;
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
            public MinMaxCurve startSize { get { return m_ps.m_startSize; } set { m_ps.m_startSize = value; } }
            public MinMaxGradient startColor { get { return m_ps.m_startColor; } set { m_ps.m_startColor = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem m_ps;
            public bool enabled { get { return m_ps.m_emissionEnabled; } set { m_ps.m_emissionEnabled = value; } }
        }

        public MainModule main { get { return new MainModule { m_ps = this }; } }
        public EmissionModule emission { get { return new EmissionModule { m_ps = this }; } }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
        }

        public bool isPlaying
        {
            get
            {
                if (m_playing && !m_loop && (Time.time - m_playStart) * m_simulationSpeed >= Duration) m_playing = false;
                return m_playing;
            }
        }
        public bool isStopped { get { return !isPlaying; } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                if (!p.isPlaying) p.m_playStart = Time.time;
                p.m_playing = true;
            }
        }
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p.m_playing = false;
        }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogDensity { get; set; } = 0.01f;
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; } = 300f;
        public static AmbientMode ambientMode { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
        public static float ambientIntensity { get; set; } = 1f;
        public static Material skybox { get; set; }
        public static DefaultReflectionMode defaultReflectionMode { get; set; }
        public static int defaultReflectionResolution { get; set; } = 128;
        public static int reflectionBounces { get; set; } = 1;
        public static float reflectionIntensity { get; set; } = 1f;
        public static Cubemap customReflection { get; set; }
    }

    public static class LightmapSettings
    {
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public static class QualitySettings
    {
        static int s_level;
        public static BlendWeights blendWeights { get; set; } = BlendWeights.FourBones;
        /// <summary>
        /// Only the index is kept, applyExpensiveChanges is ignored and nothing of that level is
        /// applied, unlike Unity, which switches every quality setting to that level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        /// <summary>
        /// DrawLine draws nothing here, unlike Unity, which draws the line in the Scene view; color
        /// and matrix are only stored.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
