// Stands in for the engine's math types: Vector2, Vector3, Rect, Color, Mathf and Random.
using System;

namespace UnityEngine
{
    /// <summary>A 2D point or direction.</summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        /// <summary>
        /// Equality is exact here, whereas Unity's vector equality treats nearly equal vectors as
        /// equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    /// <summary>A 3D point or direction.</summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);

        /// <summary>
        /// This equality is also exact, unlike Unity's approximate comparison.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>An axis-aligned rectangle.</summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x; this.y = y; this.width = width; this.height = height;
        }
    }

    /// <summary>An RGBA colour, components 0..1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }

        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Colour equality is exact here; Unity compares colours as Vector4 values, approximately.
        /// </summary>
        public static bool operator ==(Color p, Color q) => p.r == q.r && p.g == q.g && p.b == q.b && p.a == q.a;
        public static bool operator !=(Color p, Color q) => !(p == q);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    /// <summary>Float helpers as the engine rounds them (RoundToInt rounds halves to even).</summary>
    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
        public static float Abs(float v) => Math.Abs(v);
    }

    /// <summary>Random numbers from one seedable generator.</summary>
    public static class Random
    {
        /// <summary>
        /// Seeded runs come from System.Random, so a given seed yields other numbers than Unity's
        /// own generator would.
        /// </summary>
        private static System.Random m_rng = new System.Random();

        /// <summary>Restarts the sequence from a seed (tests make runs repeatable).</summary>
        public static void InitState(int seed) { m_rng = new System.Random(seed); }

        /// <summary>min inclusive, max exclusive; min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? min + m_rng.Next(max - min) : max + 1 + m_rng.Next(min - max);
        }

        /// <summary>Both ends inclusive.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>0..1, both inclusive.</summary>
        public static float value => (float)(m_rng.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }
}
