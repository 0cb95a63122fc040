// Stand-in for the Unity engine (UnityEngine.Vector2): 2D vector value with Unity's operators and helpers.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Equality compares components exactly through float.Equals, so NaN equals NaN and 0 equals
    /// -0.
    /// </summary>
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

        public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override bool Equals(object obj) { return obj is Vector2 && Equals((Vector2)obj); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2})"); }
    }
}
