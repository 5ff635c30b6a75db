// Stand-in for the Unity engine's maths types (not the engine): vectors, rotation, colour, Mathf and Random,
// with only the members and operators that the game's scripts and the example use.
using System;

namespace UnityEngine
{
    /// <summary>Stand-in for a 2D vector; == holds when the two differ by less than 1e-5 in length.</summary>
    public struct Vector2
    {
        /// <summary>The components.</summary>
        public float x, y;

        /// <summary>Makes a vector.</summary>
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>(0, 0)</summary>
        public static Vector2 zero => new Vector2(0, 0);
        /// <summary>(1, 1)</summary>
        public static Vector2 one => new Vector2(1, 1);
        /// <summary>(0, 1)</summary>
        public static Vector2 up => new Vector2(0, 1);
        /// <summary>(0, -1)</summary>
        public static Vector2 down => new Vector2(0, -1);
        /// <summary>(-1, 0)</summary>
        public static Vector2 left => new Vector2(-1, 0);
        /// <summary>(1, 0)</summary>
        public static Vector2 right => new Vector2(1, 0);

        /// <summary>Adds two vectors.</summary>
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        /// <summary>Scales a vector.</summary>
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);

        /// <summary>Divides a vector.</summary>
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);

        /// <summary>True when the two differ by less than 1e-5 in length.</summary>
        public static bool operator ==(Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 1e-10f;

        /// <summary>The opposite of ==.</summary>
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        /// <summary>Drops z.</summary>
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        /// <summary>Adds z = 0.</summary>
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    /// <summary>Stand-in for a 3D vector.</summary>
    public struct Vector3
    {
        /// <summary>The components.</summary>
        public float x, y, z;

        /// <summary>Makes a vector; z defaults to 0.</summary>
        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>Adds two vectors.</summary>
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        /// <summary>Subtracts two vectors.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        /// <summary>Scales a vector.</summary>
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        /// <summary>The point a fraction t of the way from a to b, t clamped to 0..1.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    /// <summary>Stand-in for a rotation; it holds the euler angles.</summary>
    public struct Quaternion
    {
        /// <summary>The rotation in degrees about each axis.</summary>
        internal Vector3 euler;
    }

    /// <summary>Stand-in for a colour.</summary>
    public readonly record struct Color(float r, float g, float b, float a)
    {
        /// <summary>Grey.</summary>
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
        /// <summary>Grey.</summary>
        public static Color gray => grey;
    }

    /// <summary>Stand-in for the engine's float maths.</summary>
    public static class Mathf
    {
        /// <summary>Rounds to the nearest whole number.</summary>
        public static float Round(float f) => (float)Math.Round(f);

        /// <summary>The absolute value.</summary>
        public static float Abs(float f) => Math.Abs(f);

        /// <summary>The base 10 logarithm.</summary>
        public static float Log10(float f) => (float)Math.Log10(f);
    }

    /// <summary>Stand-in for the engine's random numbers.</summary>
    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        /// <summary>A number from min to max.</summary>
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }
}
