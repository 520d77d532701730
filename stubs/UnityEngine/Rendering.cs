// Stand-in for Unity's camera, 3D physics raycasts, renderers, meshes, materials, shaders, lights, particles,
// animator, render settings, audio mixer and event system: not Unity itself. Values are kept, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_NearClipPlane = 0.3f;
        [SerializeField] float m_FarClipPlane = 1000f;
        // Normalized viewport rectangle on the screen.
        [SerializeField] Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                        return c;
                }
                return null;
            }
        }

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = Mathf.Clamp(value, 0.00001f, 179f); } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }

        public Rect pixelRect
        {
            get { return new Rect(m_Rect.x * Screen.width, m_Rect.y * Screen.height, m_Rect.width * Screen.width, m_Rect.height * Screen.height); }
        }

        public int pixelWidth { get { return Mathf.RoundToInt(pixelRect.width); } }
        public int pixelHeight { get { return Mathf.RoundToInt(pixelRect.height); } }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
        }

        // Half the view's height at the given distance in front of the camera.
        float HalfHeight(float distance)
        {
            return m_Orthographic ? m_OrthographicSize : distance * Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = HalfHeight(local.z);
            float halfW = halfH * aspect;
            return new Vector3(0.5f + 0.5f * local.x / halfW, 0.5f + 0.5f * local.y / halfH, local.z);
        }

        // x, y in the viewport, z the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = HalfHeight(position.z);
            float halfW = halfH * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfW, (position.y - 0.5f) * 2f * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        // The ray starts on the near plane; the z of the point is ignored.
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
            Vector3 direction = m_Orthographic
                ? transform.rotation * new Vector3(0f, 0f, 1f)
                : ViewportToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position;
            return new Ray(origin, direction.normalized);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, float distance)
        {
            this.collider = collider;
            this.distance = distance;
        }

        public Collider collider { get; private set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public float distance { get; set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        // Nearest hit among the active, enabled colliders on the layers of the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                RaycastHit hit;
                if (c.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // World-space axis-aligned box around the collider.
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // This collider alone; a ray starting inside it does not hit it.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float distance;
            if (!Intersect(ray, maxDistance, out distance))
                return false;
            hitInfo = new RaycastHit(this, distance);
            return true;
        }

        /// <summary>
        /// The base collider is never hit, so Physics.Raycast only finds BoxCollider instances. In
        /// Unity every collider shape can be hit by a raycast.
        /// </summary>
        internal virtual bool Intersect(Ray ray, float maxDistance, out float distance)
        {
            distance = 0f;
            return false;
        }

        // The world AABB of a box given in the transform's local space.
        internal static Bounds WorldBounds(Transform t, Vector3 size)
        {
            Matrix4x4 m = t.localToWorldMatrix;
            Vector3 h = size * 0.5f;
            Vector3 min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            Vector3 max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        public override Bounds bounds { get { return WorldBounds(transform, m_Size); } }

        // Slab test in the box's local space; the local direction is not normalized, so the ray
        // parameter stays the world distance.
        internal override bool Intersect(Ray ray, float maxDistance, out float distance)
        {
            distance = 0f;
            Vector3 scale = transform.lossyScale;
            if (scale.x == 0f || scale.y == 0f || scale.z == 0f)
                return false;
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 d = toLocal.MultiplyVector(ray.direction);
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] lo = { -Math.Abs(m_Size.x) * 0.5f, -Math.Abs(m_Size.y) * 0.5f, -Math.Abs(m_Size.z) * 0.5f };
            float[] hi = { Math.Abs(m_Size.x) * 0.5f, Math.Abs(m_Size.y) * 0.5f, Math.Abs(m_Size.z) * 0.5f };
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-12f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                        return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i];
                float t2 = (hi[i] - origin[i]) / dir[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tMin)
                {
                    tMin = near;
                    axis = i;
                }
                tMax = Math.Min(tMax, far);
                if (tMin > tMax)
                    return false;
            }
            if (axis < 0 || tMin < 0f || tMin > maxDistance)
                return false;
            distance = tMin;
            return true;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        // The renderer's own copy of the material, made on first access as Unity does; a material
        // set here is taken as the renderer's own.
        public Material material
        {
            get
            {
                if (m_Material != null && ReferenceEquals(m_Material.instanceOwner, this))
                    return m_Material;
                Material copy = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Standard"));
                copy.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                copy.instanceOwner = this;
                m_Material = copy;
                return copy;
            }
            set
            {
                m_Material = value;
                if (value != null)
                    value.instanceOwner = this;
            }
        }

        // Values that override the material's for this renderer alone; a copy is kept, as Unity does.
        Dictionary<string, float> propertyFloats = new Dictionary<string, float>();

        public void SetPropertyBlock(MaterialPropertyBlock properties) { propertyFloats = new Dictionary<string, float>(properties.floats); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.floats = new Dictionary<string, float>(propertyFloats); }
    }

    /// <summary>
    /// Holds only float values, unlike Unity's block, which also holds colors, vectors, matrices
    /// and textures.
    /// </summary>
    public class MaterialPropertyBlock
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float value; return floats.TryGetValue(name, out value) ? value : 0f; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        // The filter's own copy of the mesh, made on first access (a new mesh when there is none); a mesh
        // set here is taken as the filter's own.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && ReferenceEquals(m_Mesh.instanceOwner, this))
                    return m_Mesh;
                Mesh copy = m_Mesh != null ? new Mesh(m_Mesh) : new Mesh();
                copy.name = (m_Mesh != null ? m_Mesh.name : "") + " Instance";
                copy.instanceOwner = this;
                m_Mesh = copy;
                return copy;
            }
            set
            {
                m_Mesh = value;
                if (value != null)
                    value.instanceOwner = this;
            }
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        /// <summary>
        /// RecalculateNormals writes this array, but no normals property reads or sets it, unlike
        /// Unity's Mesh.
        /// </summary>
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;
        // The mesh filter this mesh was instanced for, if any.
        internal MeshFilter instanceOwner;

        public Mesh() { }

        internal Mesh(Mesh source)
        {
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_Tangents = (Vector4[])source.m_Tangents.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_Colors = (Color[])source.m_Colors.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            m_Bounds = source.m_Bounds;
            name = source.name;
        }

        protected internal override Object CloneAsset()
        {
            return new Mesh(this);
        }

        static T[] Copy<T>(T[] array)
        {
            return array == null ? new T[0] : (T[])array.Clone();
        }

        // Setting the vertices recomputes the bounds, as in Unity.
        public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); RecalculateBounds(); } }
        public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
        public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
        public int[] triangles { get { return Copy(m_Triangles); } set { m_Triangles = Copy(value); RecalculateBounds(); } }
        public Bounds bounds { get { return m_Bounds; } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        // Each vertex normal is the normalized sum of the face normals around it.
        public void RecalculateNormals()
        {
            Vector3[] sum = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                sum[a] += n;
                sum[b] += n;
                sum[c] += n;
            }
            for (int i = 0; i < sum.Length; i++)
                sum[i] = sum[i].normalized;
            m_Normals = sum;
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        Shader(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Any name gives a shader, created and cached on first request. Unity's Shader.Find
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!shaders.TryGetValue(name, out shader))
            {
                shader = new Shader(name);
                shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }

        /// <summary>
        /// Always true here. In Unity it depends on the graphics hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    // A property table; properties never set read as 0, white, zero, null, offset 0 and scale 1.
    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, Color> colors = new Dictionary<int, Color>();
        Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();
        Dictionary<int, Vector2> scales = new Dictionary<int, Vector2>();
        HashSet<string> keywords = new HashSet<string>();
        // The renderer this material was instanced for, if any.
        internal Renderer instanceOwner;

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
            colors = new Dictionary<int, Color>(source.colors);
            textures = new Dictionary<int, Texture>(source.textures);
            offsets = new Dictionary<int, Vector2>(source.offsets);
            scales = new Dictionary<int, Vector2>(source.scales);
            keywords = new HashSet<string>(source.keywords);
        }

        protected internal override Object CloneAsset()
        {
            return new Material(this);
        }

        static int Id(string name)
        {
            return Shader.PropertyToID(name);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public void SetFloat(string name, float value) { SetFloat(Id(name), value); }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Id(name)); }
        public float GetFloat(int nameID) { float v; return floats.TryGetValue(nameID, out v) ? v : 0f; }

        public void SetColor(string name, Color value) { SetColor(Id(name), value); }
        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Id(name)); }
        public Color GetColor(int nameID) { Color v; return colors.TryGetValue(nameID, out v) ? v : Color.white; }

        public void SetTexture(string name, Texture value) { SetTexture(Id(name), value); }
        public void SetTexture(int nameID, Texture value) { textures[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Id(name)); }
        public Texture GetTexture(int nameID) { Texture v; return textures.TryGetValue(nameID, out v) ? v : null; }

        public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Id(name), value); }
        public void SetTextureOffset(int nameID, Vector2 value) { offsets[nameID] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Id(name)); }
        public Vector2 GetTextureOffset(int nameID) { Vector2 v; return offsets.TryGetValue(nameID, out v) ? v : Vector2.zero; }

        public void SetTextureScale(string name, Vector2 value) { SetTextureScale(Id(name), value); }
        public void SetTextureScale(int nameID, Vector2 value) { scales[nameID] = value; }
        public Vector2 GetTextureScale(string name) { return GetTextureScale(Id(name)); }
        public Vector2 GetTextureScale(int nameID) { Vector2 v; return scales.TryGetValue(nameID, out v) ? v : Vector2.one; }

        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    /// <summary>
    /// Only Point exists here. Unity's LightType also has Directional and Spot, among others.
    /// </summary>
    public enum LightType { Point }

    public class Light : Behaviour
    {
        [SerializeField] LightType m_Type = LightType.Point;
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] float m_Intensity = 1f;
        [SerializeField] float m_Range = 10f;

        public LightType type { get { return m_Type; } set { m_Type = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
        public float range { get { return m_Range; } set { m_Range = value; } }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            /// <summary>
            /// The color is dropped, so every gradient made here is the same empty value. Unity's
            /// MinMaxGradient keeps the color it is given.
            /// </summary>
            public MinMaxGradient(Color color) : this() { }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get { return s.m_EmissionEnabled; } set { s.m_EmissionEnabled = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem s;
            internal ColorOverLifetimeModule(ParticleSystem s) { this.s = s; }
            public MinMaxGradient color { get { return s.m_ColorOverLifetime; } set { s.m_ColorOverLifetime = value; } }
        }

        [SerializeField] bool m_EmissionEnabled = true;
        [SerializeField] MinMaxGradient m_ColorOverLifetime = new MinMaxGradient(Color.white);

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        /// <summary>
        /// Does nothing and emits no particles, whereas Unity starts the system playing.
        /// </summary>
        public void Play(bool withChildren = true) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Ignored, so no parameter is set and no transition fires. Unity sets the trigger on the
        /// animator's controller.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.212f, 0.227f, 0.259f, 1f);
        public static float ambientIntensity = 1f;
    }

    public static class Graphics
    {
        // Copies the source's pixels into the destination, resampled to its size; the material's shader is not run.
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source == null || dest == null)
                return;
            Color[] src = source.ReadAll();
            if (src == null)
                return;
            int sw = source.width, sh = source.height, dw = dest.width, dh = dest.height;
            Color[] dst = new Color[dw * dh];
            for (int y = 0; y < dh; y++)
            {
                for (int x = 0; x < dw; x++)
                    dst[y * dw + x] = src[Math.Min(sh - 1, y * sh / dh) * sw + Math.Min(sw - 1, x * sw / dw)];
            }
            dest.WriteAll(dst);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            // The material and pass are ignored and only the plain copy is made. Unity draws the
            // source through the material's shader, using every pass when pass is -1.
            Blit(source, dest);
        }
    }

    // Editor drawing aids: nothing is drawn.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Hears the scene's sounds in Unity; here it only marks the object (audio goes through the Fabric stand-in).
    public sealed class AudioListener : Behaviour { }

    /// <summary>
    /// Only two anchors exist here. Unity's TextAnchor has nine, from UpperLeft to LowerRight.
    /// </summary>
    public enum TextAnchor { UpperLeft, MiddleCenter }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Prints the change, as the Fabric stand-in prints its events (no audio device).
        public bool SetFloat(string name, float value)
        {
            // Always returns true, even for a name that is not an exposed parameter, for which
            // Unity returns false. The value is only printed and changes nothing.
            System.Console.WriteLine("AudioMixer: " + name + " " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }
    }

    public class AudioMixerSnapshot : Object
    {
        // Prints the snapshot's name (the transition time is not waited for).
        public void TransitionTo(float timeToReach)
        {
            System.Console.WriteLine("AudioMixer: snapshot " + name);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    // Sends pointer input to the UI in Unity; here the player presses buttons while an enabled one is active.
    public class EventSystem : UIBehaviour { }

    // Turns pointer input into UI events in Unity; here the player presses buttons itself.
    public class StandaloneInputModule : UIBehaviour { }
}
