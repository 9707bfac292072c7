// Stand-in for Unity's math types (Vector3, Quaternion, Mathf, Random): real math, rotations about the up axis only.
using System;

namespace UnityEngine
{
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

        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float SqrMagnitude(Vector3 vector) => vector.sqrMagnitude;

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>A rotation about the up axis, kept as a unit quaternion (x, y, z, w).</summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity => FromYaw(0f);

        private float Yaw => 2f * MathF.Atan2(y, w) * 180f / MathF.PI;

        /// <summary>
        /// The upwards argument is ignored and forward.y has no effect here, unlike Unity, where
        /// both shape the rotation.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            return FromYaw(MathF.Atan2(forward.x, forward.z) * 180f / MathF.PI);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            var delta = (to.Yaw - from.Yaw) % 360f;
            delta = delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
            return FromYaw(from.Yaw + Math.Clamp(delta, -maxDegreesDelta, maxDegreesDelta));
        }

        private static Quaternion FromYaw(float degrees)
        {
            var half = degrees * MathF.PI / 360f;
            return new Quaternion { y = MathF.Sin(half), w = MathF.Cos(half) };
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>
        /// The result never equals max here, since NextDouble stays below 1, unlike Unity, whose
        /// float Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Generator.NextDouble() * (max - min);

        public static Vector3 insideUnitSphere
        {
            get
            {
                var point = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                return point.sqrMagnitude <= 1f ? point : insideUnitSphere;
            }
        }
    }
}
