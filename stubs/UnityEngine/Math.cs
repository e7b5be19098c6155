// Stand-in for the game engine's math types (UnityEngine): vectors, rotations, colours, Mathf and
// Random, written for this project's scripts. Rotations follow the engine's convention: left-handed,
// y up, z forward; Euler(x, y, z) turns about z, then x, then y.
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3 (float x, float y) : this (x, y, 0) { }
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3 (0, 0, 0);
        public static Vector3 up => new Vector3 (0, 1, 0);
        public static Vector3 forward => new Vector3 (0, 0, 1);

        public float magnitude => (float) Math.Sqrt (x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator * (Vector3 a, float k) => new Vector3 (a.x * k, a.y * k, a.z * k);
        public static Vector3 operator * (float k, Vector3 a) => a * k;

        public static float Distance (Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp (t, 0, 1);
        public override string ToString () => FormattableString.Invariant ($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion {
        public float x, y, z, w;
        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion (0, 0, 0, 1);

        public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator * (Quaternion q, Vector3 v) {
            Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
            return new Vector3 (r.x, r.y, r.z);
        }

        public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

        static Quaternion Axis (float deg, float ax, float ay, float az) {
            double h = deg * Math.PI / 360;
            float s = (float) Math.Sin (h);
            return new Quaternion (ax * s, ay * s, az * s, (float) Math.Cos (h));
        }

        public static Quaternion Euler (float x, float y, float z) =>
            Axis (y, 0, 1, 0) * Axis (x, 1, 0, 0) * Axis (z, 0, 0, 1);

        /// <summary>Pitch and yaw that face the direction, with no roll.</summary>
        internal static Quaternion LookRotation (Vector3 d) =>
            Euler ((float) (-Math.Asin (Mathf.Clamp (d.normalized.y, -1, 1)) * 180 / Math.PI),
                (float) (Math.Atan2 (d.x, d.z) * 180 / Math.PI), 0);

        public Vector3 eulerAngles {
            get {
                // Rows of the rotation matrix, for the z, then x, then y order.
                float m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                float m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
                double ex = Math.Asin (Mathf.Clamp (-m12, -1, 1)), ey, ez;
                if (Math.Abs (m12) < 0.9999f) {
                    ey = Math.Atan2 (m02, m22);
                    ez = Math.Atan2 (m10, m11);
                } else {
                    ey = Math.Atan2 (-m20, m00);
                    ez = 0;
                }
                return new Vector3 (Deg (ex), Deg (ey), Deg (ez));
            }
        }

        static float Deg (double rad) {
            float d = (float) (rad * 180 / Math.PI) % 360;
            return d < 0 ? d + 360 : d == 0 ? 0 : d;
        }

        static float Dot (Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

        public static float Angle (Quaternion a, Quaternion b) =>
            (float) (2 * Math.Acos (Mathf.Clamp (Math.Abs (Dot (a, b)), 0, 1)) * 180 / Math.PI);

        public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta) {
            float angle = Angle (from, to);
            if (angle < 1e-4f) return to;
            // Unity caps this fraction only at 1, so a negative maxDegreesDelta turns away from
            // "to" there. Clamping at 0 here makes a negative step return "from" unchanged.
            float t = Mathf.Clamp (maxDegreesDelta / angle, 0, 1);
            if (Dot (from, to) < 0) to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
            double half = Math.Acos (Mathf.Clamp (Dot (from, to), -1, 1)), s = Math.Sin (half);
            if (s < 1e-6) return to;
            float a = (float) (Math.Sin ((1 - t) * half) / s), b = (float) (Math.Sin (t * half) / s);
            return new Quaternion (a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
        }
    }

    public struct Color {
        public float r, g, b, a;
        public Color (float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white => new Color (1, 1, 1);
        public static Color black => new Color (0, 0, 0);
        public static Color blue => new Color (0, 0, 1);
        public static Color red => new Color (1, 0, 0);

        public static Color operator + (Color p, Color q) => new Color (p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
        public static Color operator - (Color p, Color q) => new Color (p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a);
        public override string ToString () => FormattableString.Invariant ($"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})");
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf {
        public static float Clamp (float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp (int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
        /// <summary>
        /// Unlike Unity, which wraps t first and always returns 0 to length, % here keeps the sign
        /// of t. For example, PingPong(-1, 3) gives -1 here but 1 in Unity.
        /// </summary>
        public static float PingPong (float t, float length) {
            float m = t % (2 * length);
            return m <= length ? m : 2 * length - m;
        }
    }

    public static class Random {
        static readonly System.Random source = new System.Random ();
        /// <summary>
        /// NextDouble stays below 1, so max itself never comes back here, while Unity's float Range
        /// includes max.
        /// </summary>
        public static float Range (float min, float max) => min + (float) source.NextDouble () * (max - min);
    }
}
