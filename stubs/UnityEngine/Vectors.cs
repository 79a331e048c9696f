// A plain stand-in for the Unity engine's vectors and rotations: only the members that the game's
// scripts call. The rotation maths is handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Vector2, Vector3 and Quaternion keep only what the game's scripts use, and rotations are
    /// built and multiplied through System.Numerics and stored back as x, y, z and w.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }

        public float magnitude
        {
            get { return MathF.Sqrt(x * x + y * y); }
        }

        // The zero vector has no direction and stays zero.
        public Vector2 normalized
        {
            get { return magnitude > 0 ? this / magnitude : zero; }
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        /// <summary>
        /// Floats are compared exactly here, unlike Unity, whose == on Vector2 also counts two
        /// vectors as equal when they differ only by a tiny amount.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public override bool Equals(object other) { return other is Vector2 v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        Quaternion(Numerics.Quaternion q)
        {
            x = q.X;
            y = q.Y;
            z = q.Z;
            w = q.W;
        }

        Numerics.Quaternion Value
        {
            get { return new Numerics.Quaternion(x, y, z, w); }
        }

        // Turns z degrees about z, then x about x, then y about y.
        public static Quaternion Euler(float x, float y, float z)
        {
            const float radians = MathF.PI / 180;
            return new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians));
        }

        // The rotation that turns one direction onto another; opposite directions turn about z.
        internal static Quaternion FromToRotation(Vector3 from, Vector3 to)
        {
            Numerics.Vector3 a = Numerics.Vector3.Normalize(new Numerics.Vector3(from.x, from.y, from.z));
            Numerics.Vector3 b = Numerics.Vector3.Normalize(new Numerics.Vector3(to.x, to.y, to.z));
            Numerics.Vector3 axis = Numerics.Vector3.Cross(a, b);
            if (axis.LengthSquared() < 1e-12f)
            {
                axis = Numerics.Vector3.UnitZ;
            }
            float angle = MathF.Acos(Math.Clamp(Numerics.Vector3.Dot(a, b), -1f, 1f));
            return new Quaternion(Numerics.Quaternion.CreateFromAxisAngle(Numerics.Vector3.Normalize(axis), angle));
        }

        // a * b turns by b first, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.Value * b.Value);
        }
    }
}
