// Stand-in for Unity's math types (vectors, quaternions, matrices, colours, rects, bounds, Mathf, Random): not Unity itself.
using System;

namespace UnityEngine
{
    public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }
    public struct Vector3 { public float x, y, z; public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; } public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; } }
    public struct Vector4 { public float x, y, z, w; }
    public struct Quaternion { public float x, y, z, w; }
    public struct Matrix4x4 { }
    public struct Color { public float r, g, b, a; public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; } public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; } }
    public struct Color32 { public byte r, g, b, a; }
    public struct Rect { }
    public struct Bounds { }
    public struct Ray { }
    public static class Mathf { }
    public static class Random { }
    public class Gradient { }
    public struct LayerMask { }
}
