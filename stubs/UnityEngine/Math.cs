// A stand-in for the game engine (UnityEngine), not the engine: vectors, bounds, rays, colours and Mathf.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

        // Vectors closer than 1e-5 count as equal, so positions rebuilt through a parent still match.
        public static bool operator ==(Vector2 a, Vector2 b) => Distance(a, b) < 1e-5f;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public static float Distance(Vector2 a, Vector2 b) => Vector3.Distance(a, b);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override bool Equals(object other) => other is Vector2 v && v.x == x && v.y == y;

        public override int GetHashCode() => HashCode.Combine(x, y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        internal static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0f ? target : current + (target - current) * (maxDistanceDelta / distance);
        }

        public override bool Equals(object other) => other is Vector3 v && v.x == x && v.y == y && v.z == z;

        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Bounds
    {
        private readonly Vector3 _extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            _extents = new Vector3(Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2);
        }

        public Vector3 center { get; }

        public Vector3 min => center - _extents;

        public Vector3 max => center + _extents;

        // Both include the edges.
        public bool Contains(Vector3 point) =>
            point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;

        public bool Intersects(Bounds other) =>
            min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y &&
            min.z <= other.max.z && max.z >= other.min.z;
    }

    public struct Ray
    {
        /// <summary>
        /// Unity's Ray scales the direction it is given to unit length; this stub stores the
        /// direction exactly as passed.
        /// </summary>
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0f, 1f, 0f);

        internal static Color white => new Color(1f, 1f, 1f);
    }

    /// <summary>
    /// Approximately below has no lower floor, unlike Unity's, which also accepts any difference
    /// under eight times float epsilon, so two tiny values near zero that Unity calls equal can
    /// differ here.
    /// </summary>
    public static class Mathf
    {
        // Equal within a millionth of the larger magnitude.
        public static bool Approximately(float a, float b) => Math.Abs(a - b) <= 1e-6f * Math.Max(Math.Abs(a), Math.Abs(b));

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        public static float Round(float f) => (float)Math.Round(f);

        public static float Ceil(float f) => (float)Math.Ceiling(f);

        public static float Abs(float f) => Math.Abs(f);

        public static float Max(float a, float b) => Math.Max(a, b);
    }
}
