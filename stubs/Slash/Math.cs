// A small working replacement of the Slash framework's maths, written for this project from its
// callers in src/: not the framework itself.
namespace Slash.Math.Algebra.Vectors
{
    public struct Vector2F
    {
        public static readonly Vector2F Zero = new Vector2F(0, 0);

        public static readonly Vector2F UnitX = new Vector2F(1, 0);

        public Vector2F(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }

        public float X { get; }

        public float Y { get; }

        /// <summary>
        /// This vector scaled to length 1.
        /// </summary>
        public Vector2F Normalize()
        {
            var length = (float)System.Math.Sqrt(this.X * this.X + this.Y * this.Y);
            return new Vector2F(this.X / length, this.Y / length);
        }

        public override string ToString()
        {
            return string.Format("({0:0.00}, {1:0.00})", this.X, this.Y);
        }
    }

    public class Vector3I
    {
        public Vector3I(int x, int y, int z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public int X { get; }

        public int Y { get; }

        public int Z { get; }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", this.X, this.Y, this.Z);
        }
    }
}

namespace Slash.Math.Utils
{
    public static class RandomUtils
    {
        private static readonly System.Random Random = new System.Random();

        public static double RangeDouble(double min, double max)
        {
            return min + Random.NextDouble() * (max - min);
        }
    }
}
