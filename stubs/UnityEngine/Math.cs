// Stand-in for the Unity engine (4.x API), written for this project: not Unity. Vectors, rotation
// about z, colours, Mathf and Random, computed for real.
using System;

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

        public static Vector2 right
        {
            get { return new Vector2(1, 0); }
        }

        public static Vector2 operator *(Vector2 v, float f)
        {
            return new Vector2(v.x * f, v.y * f);
        }

        public static implicit operator Vector3(Vector2 v)
        {
            return new Vector3(v.x, v.y);
        }

        public static implicit operator Vector2(Vector3 v)
        {
            return new Vector2(v.x, v.y);
        }
    }

    public struct Vector3
    {
        public float x;

        public float y;

        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public override string ToString()
        {
            // Prints only x and y with two decimals, where Unity's Vector3 prints x, y and z with
            // one decimal.
            return string.Format("({0:0.00}, {1:0.00})", this.x, this.y);
        }
    }

    /// <summary>
    /// A rotation about the z axis, all that 2D needs.
    /// </summary>
    public struct Quaternion
    {
        private float degrees;

        public static Quaternion Euler(float x, float y, float z)
        {
            // The x and y angles are ignored here, unlike Unity, which combines all three axes.
            return new Quaternion { degrees = z };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            var radians = rotation.degrees * Math.PI / 180;
            var cos = (float)Math.Cos(radians);
            var sin = (float)Math.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public struct Color
    {
        public float r;

        public float g;

        public float b;

        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int Abs(int value)
        {
            return Math.Abs(value);
        }

        public static float Sign(float f)
        {
            return f >= 0 ? 1 : -1;
        }

        public static float Clamp01(float value)
        {
            return Math.Clamp(value, 0, 1);
        }
    }

    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max itself is never returned, unlike Unity's float
            // Range, which includes max.
            return min + (float)Generator.NextDouble() * (max - min);
        }

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return Generator.Next(min, max);
        }
    }
}
