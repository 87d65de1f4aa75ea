/*
 * Gives an entity a 2D physics body and a collider shaped by its CollisionComponent, and reports
 * contacts as game events. Awake adds the Rigidbody2D. Start builds the collider: from the sprite
 * outline, as a circle, or as a box when no child sprite exists. OnCollisionEnter2D then queues
 * LeftScreen for hits on the level border and CollisionEnter for hits on other entities.
 */
namespace Epic.Logic.Core {
  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.GameBase.Events;
  using Slash.Unity.Common.Core;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof(CollisionComponent))]
  public class CollisionBehaviour : MonoBehaviour {
    #region Fields
    private EntityBehaviour entityBehaviour;
    #endregion

    #region Methods

    private void Awake() {
      this.entityBehaviour = this.GetComponent<EntityBehaviour>();

      // The body is added in Awake, before any Start runs. Start methods that fetch the
      // Rigidbody2D can then find it.
      this.gameObject.AddComponent<Rigidbody2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision) {
      if (collision.gameObject.layer == LayerMask.NameToLayer("LevelBorder")) {
        // This object has left the screen.
        var leftScreenData = new EntityEventData { EntityId = this.entityBehaviour.EntityId };
        // The return means a border hit never also produces a CollisionEnter event.
        this.entityBehaviour.Game.EventManager.QueueEvent(EpicEvent.LeftScreen, leftScreenData);
        return;
      }

      var otherEntityBehaviour = collision.gameObject.GetComponent<EntityBehaviour>();
      // Objects that are not entities, such as plain scenery, are ignored.
      if (otherEntityBehaviour == null) {
        return;
      }

      // This entity is always First. If the other object also has this behaviour, Unity calls it
      // too, and it queues its own event with the ids swapped.
      var collisionEvent = new CollisionEnterData { First = this.entityBehaviour.EntityId, Second = otherEntityBehaviour.EntityId };
      this.entityBehaviour.Game.EventManager.QueueEvent(EpicEvent.CollisionEnter, collisionEvent);
    }

    private void Start() {
      var collisionComponent = this.entityBehaviour.GetLogicComponent<CollisionComponent>();

      var spriteRenderer = this.GetComponentInChildren<SpriteRenderer>();
      if (spriteRenderer != null) {
        // The child's sprite is copied to a renderer on this object because a PolygonCollider2D
        // added here traces its shape from a SpriteRenderer on the same object. The copy is
        // destroyed afterwards, so only the child's sprite is drawn.
        var collisionSpriteRenderer = this.gameObject.AddComponent<SpriteRenderer>();
        collisionSpriteRenderer.sprite = spriteRenderer.sprite;

        // Add collider.
        if (collisionComponent.Type == ColliderType.SpriteCollider) {
          // Polygon collider taken from the sprite.
          this.gameObject.AddComponent<PolygonCollider2D>();
        }
        else {
          // Circular collider.
          var collider = this.gameObject.AddComponent<CircleCollider2D>();
          // Radius and center come straight from the component, in this object's local units.
          collider.radius = collisionComponent.Radius;
          collider.center = new Vector2(collisionComponent.CenterX, collisionComponent.CenterY);
        }

        // Destruct sprite.
        Object.Destroy(collisionSpriteRenderer);
      }
      else {
        // With no sprite in the children, a box of the component's width and height is the
        // fallback, whatever the collider type says.
        var boxCollider = this.gameObject.AddComponent<BoxCollider2D>();
        boxCollider.size = new Vector2(collisionComponent.Width, collisionComponent.Height);
        boxCollider.center = new Vector2(collisionComponent.CenterX, collisionComponent.CenterY);
      }
    }
    #endregion
  }
}
