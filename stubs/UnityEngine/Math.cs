// Stand-in for the Unity engine, which can't be had here: the vector and math types that src
// calls.
namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        internal float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }

        /// <summary>
        /// The unsigned angle in degrees between two vectors; 0 when either is zero.
        /// </summary>
        public static float Angle(Vector2 from, Vector2 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (0 == lengths)
            {
                return 0;
            }
            float cosine = (from.x * to.x + from.y * to.y) / lengths;
            return (float)System.Math.Acos(System.Math.Clamp(cosine, -1f, 1f)) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// The vector shortened to maxLength when it is longer, else unchanged.
        /// </summary>
        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
        {
            float length = vector.magnitude;
            if (length <= maxLength)
            {
                return vector;
            }
            return new Vector2(vector.x / length * maxLength, vector.y / length * maxLength);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y, 0);
        }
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
    }

    /// <summary>
    /// A rotation, held as its euler angles in degrees.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(System.Math.PI / 180);
        public const float Rad2Deg = (float)(180 / System.Math.PI);

        public static float Abs(float f) { return System.Math.Abs(f); }
        public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)System.Math.Pow(f, p); }
        public static float Sin(float f) { return (float)System.Math.Sin(f); }
        public static float Cos(float f) { return (float)System.Math.Cos(f); }
        public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
    }
}
