// Stand-in for Unity's engine (UnityEngine): the value types (Vector3, Quaternion, Rect, Color), Mathf, Random and Time.
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Plain value types with public fields and component-wise arithmetic, plus a static Random
    /// that wraps one shared System.Random, which InitState replaces with a seeded one.
    /// </summary>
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

        public static Vector3 zero
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    // Kept as Euler angles in degrees (the scripts only build rotations from angles and read them back).
    public struct Quaternion
    {
        Vector3 angles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public Vector3 eulerAngles
        {
            get { return angles; }
            set { angles = value; }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { angles = euler };
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1f, 1f, 1f, 1f); }
        }
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>
        /// Reseeding gives a repeatable sequence, but not the one Unity gives for the same seed,
        /// because System.Random uses a different algorithm from Unity's generator.
        /// </summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // From min up to, not including, max (min when the range is empty).
        public static int Range(int min, int max)
        {
            return min < max ? generator.Next(min, max) : min;
        }

        // From min to max, both included.
        public static float Range(float min, float max)
        {
            float f = generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * f;
        }
    }

    // Game time, advanced by the host's frames.
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time
        {
            get { return (float)Scene.time; }
        }
    }
}
