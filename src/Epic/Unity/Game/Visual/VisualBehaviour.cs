/*
 * Builds an entity's look in Awake. It loads the prefab named by the VisualComponent's Sprite from
 * Resources and adds it as a child via UnityUtils.AddChild. It then tints the child's sprite with
 * the component's color.
 */
namespace Epic.Unity.Game.Visual {
  using Epic.Logic.Components;

  using Slash.Unity.Common.Core;
  using Slash.Unity.Common.Math;
  using Slash.Unity.Common.Utils;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof(VisualComponent))]
  public class VisualBehaviour : MonoBehaviour {
    #region Fields
    private EntityBehaviour entityBehaviour;

    private VisualComponent visualComponent;

    private GameObject visualizationObject;
    #endregion

    #region Methods

    private void Awake() {
      this.entityBehaviour = this.GetComponent<EntityBehaviour>();
      this.visualComponent = this.entityBehaviour.GetLogicComponent<VisualComponent>();

      Debug.Log("Loading visualization " + this.visualComponent.Sprite);
      GameObject template = Resources.Load<GameObject>(this.visualComponent.Sprite);
      this.visualizationObject = UnityUtils.AddChild(this.gameObject, template);

      // Apply color if sprite is present.
      var spriteRenderer = this.visualizationObject.GetComponent<SpriteRenderer>();
      // Only a SpriteRenderer on the child's root object is tinted, and only when a color is set.
      if (spriteRenderer != null && this.visualComponent.Color != null) {
        Debug.Log("Set color " + this.visualComponent.Color + " to " + this.visualizationObject.name);
        // The integer vector is turned into a Unity Color by UnityUtils before it is applied.
        spriteRenderer.color = UnityUtils.ColorFromVector3I(this.visualComponent.Color);
      }

    }
    #endregion
  }
}
