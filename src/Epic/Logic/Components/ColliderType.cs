/*
 * Names the three collider shapes: sprite, circle and box.
 */
namespace Epic.Logic.Components
{
    public enum ColliderType
    {
        SpriteCollider,
        CircleCollider,
        BoxCollider
    }
}
