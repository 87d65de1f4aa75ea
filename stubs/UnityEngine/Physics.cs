// Stand-in for the Unity engine (4.x API), written for this project: not Unity, and no physics engine.
// A body keeps its velocity and moves by it each frame (Host.Frame); there is no gravity and no
// contact solving: the host reports contacts (Host.Contact). Linecast looks only at box colliders.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public float angularVelocity;

        public bool fixedAngle;

        public float mass = 1;

        public float gravityScale = 1;

        public void AddForce(Vector2 force)
        {
            var scale = Time.deltaTime / this.mass;
            this.velocity = new Vector2(this.velocity.x + force.x * scale, this.velocity.y + force.y * scale);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 center;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius;
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            this.gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            return layerName == "Ground" ? 8 : layerName == "LevelBorder" ? 9 : -1;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// True when the end of the line lies in the box of a BoxCollider2D on a masked layer.
        /// </summary>
        public static bool Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            return Host.Objects.Where(o => (layerMask & (1 << o.layer)) != 0).SelectMany(o => o.components)
                .OfType<BoxCollider2D>().Any(box =>
                {
                    Vector2 center = box.transform.position + box.center;
                    return System.Math.Abs(end.x - center.x) <= box.size.x / 2 && System.Math.Abs(end.y - center.y) <= box.size.y / 2;
                });
        }
    }
}
