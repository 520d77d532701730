// Stand-in for Unity's rendering, camera, physics, texture, light, particle and animation components: values kept, nothing drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour { }
    public static class Physics { }
    public struct RaycastHit { }
    public class Collider : Component { }
    public class BoxCollider : Collider { }
    public class Renderer : Component { }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { }
    public class MeshFilter : Component { }
    public class Mesh : Object { }
    public struct CombineInstance { }
    public class Material : Object { }
    public class Shader : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class WebCamTexture : Texture { }
    public struct WebCamDevice { }
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }
    public enum TextureWrapMode { Repeat, Clamp }
    public class Sprite : Object { }
    public class Light : Behaviour { }
    public class ParticleSystem : Component { }
    public class Animator : Behaviour { }
    public static class RenderSettings { }
    public static class Graphics { }
    public static class Gizmos { }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
    public class AudioMixerSnapshot : Object { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
