// Stand-in for Unity's math types: vectors, rotations kept as Euler angles, Mathf.
using System;
using System.Globalization;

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

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : default;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>A rotation kept as Euler angles in degrees, applied Z, then X, then Y as in Unity.</summary>
    public struct Quaternion
    {
        private Vector3 _euler;

        public static Quaternion identity => default;
        public static Quaternion Euler(Vector3 euler) => new Quaternion { _euler = euler };

        /// <summary>Each angle in 0..360, as Unity reads them back.</summary>
        public Vector3 eulerAngles => new Vector3(Wrap(_euler.x), Wrap(_euler.y), Wrap(_euler.z));

        /// <summary>
        /// Each angle is wrapped on its own, so Euler(100, 0, 0) reads back as (100, 0, 0); Unity
        /// converts through the quaternion and can return an equal rotation such as (80, 180, 180).
        /// </summary>
        private static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q._euler * (MathF.PI / 180);
            var (sx, cx, sy, cy, sz, cz) = (MathF.Sin(r.x), MathF.Cos(r.x), MathF.Sin(r.y), MathF.Cos(r.y),
                MathF.Sin(r.z), MathF.Cos(r.z));
            (v.x, v.y) = (v.x * cz - v.y * sz, v.x * sz + v.y * cz);
            (v.y, v.z) = (v.y * cx - v.z * sx, v.y * sx + v.z * cx);
            (v.x, v.z) = (v.x * cy + v.z * sy, v.z * cy - v.x * sy);
            return v;
        }
    }

    public static class Mathf
    {
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Log10(float f) => MathF.Log10(f);
    }
}
