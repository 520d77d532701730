// Stand-in for Unity's Color, Color32 and Gradient: not Unity itself.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color red => new Color(1f, 0f, 0f, 1f);
        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
        public static Color black => new Color(0f, 0f, 0f, 1f);
        public static Color clear => new Color(0f, 0f, 0f, 0f);

        public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
        public static Color LerpUnclamped(Color a, Color b, float t)
            => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);

        public static Color operator -(Color a, Color b) => new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
        public static Color operator *(Color a, float d) => new Color(a.r * d, a.g * d, a.b * d, a.a * d);
        public static bool operator ==(Color lhs, Color rhs) => (Vector4)lhs == (Vector4)rhs;
        public static bool operator !=(Color lhs, Color rhs) => !(lhs == rhs);

        public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
        public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);

        public bool Equals(Color other) => r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a);
        public override bool Equals(object other) => other is Color c && Equals(c);
        public override int GetHashCode() => ((Vector4)this).GetHashCode();
        public override string ToString() => ToString("F3");
        public string ToString(string format) => string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r.ToString(format, CultureInfo.InvariantCulture), g.ToString(format, CultureInfo.InvariantCulture), b.ToString(format, CultureInfo.InvariantCulture), a.ToString(format, CultureInfo.InvariantCulture));
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        public static implicit operator Color32(Color c) => new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] color = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] alpha = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Keys are stored sorted by time; the getters hand out copies, as Unity does.
        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])color.Clone(); }
            set
            {
                color = (GradientColorKey[])value.Clone();
                Array.Sort(color, (p, q) => p.time.CompareTo(q.time));
            }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])alpha.Clone(); }
            set
            {
                alpha = (GradientAlphaKey[])value.Clone();
                Array.Sort(alpha, (p, q) => p.time.CompareTo(q.time));
            }
        }

        /// <summary>
        /// Always blends linearly between neighbouring keys; Unity's Gradient also has a mode that
        /// can be set to Fixed, stepping between keys, and this stub has no such setting.
        /// </summary>
        public Color Evaluate(float time)
        {
            Color c = EvaluateKeys(color.Length, i => color[i].time, i => (Vector4)color[i].color, time);
            Vector4 av = EvaluateKeys(alpha.Length, i => alpha[i].time, i => new Vector4(alpha[i].alpha, 0f, 0f, 0f), time);
            c.a = av.x;
            return c;
        }

        Vector4 EvaluateKeys(int count, Func<int, float> timeOf, Func<int, Vector4> valueOf, float t)
        {
            if (count == 0)
                return Vector4.one;
            t = Mathf.Clamp01(t);
            if (t <= timeOf(0))
                return valueOf(0);
            for (int i = 1; i < count; i++)
            {
                float t1 = timeOf(i);
                if (t <= t1)
                {
                    float t0 = timeOf(i - 1);
                    float f = t1 > t0 ? (t - t0) / (t1 - t0) : 1f;
                    return Vector4.LerpUnclamped(valueOf(i - 1), valueOf(i), f);
                }
            }
            return valueOf(count - 1);
        }
    }
}
