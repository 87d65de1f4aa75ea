/*
 * Keeps the Unity transform and the logic PositionComponent in step. Awake moves the object to the
 * logic position. After that, each Update copies the transform back into the component, so physics
 * drives the logic position. A SetPlayerPosition event sets both at once to place a player
 * directly.
 */
namespace Assets.Scripts.Game.Physics {
  using Assets.Logic.Events;

  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.GameBase.Events;
  using Slash.Math.Algebra.Vectors;
  using Slash.Unity.Common.Core;
  using Slash.Unity.Common.Math;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof (PositionComponent))]
  [LogicToVisualDelegate(Event = EpicEvent.SetPlayerPosition, CallbackName = "OnSetPlayerPosition")]
  public class PositionBehaviour : MonoBehaviour {

    #region Fields
    private EntityBehaviour entityBehaviour;
    private PositionComponent positionComponent;
    #endregion

    #region Methods

    private void OnSetPlayerPosition(Event evnt) {
      SetPlayerPositionData eventData = (SetPlayerPositionData) evnt.EventData;

      // The two-argument Vector3 constructor puts z at 0, so a teleported player stays on the 2D
      // plane.
      this.transform.position = new Vector3(eventData.NewPosition.X, eventData.NewPosition.Y);
      // The component is updated here as well, so it is correct before the next Update copies the
      // transform again.
      positionComponent.Position = eventData.NewPosition;
    }

    private void Awake() {
      this.entityBehaviour = this.GetComponent<EntityBehaviour>();
      this.positionComponent = this.entityBehaviour.GetLogicComponent<PositionComponent>();
            
      this.transform.position = new Vector2(positionComponent.Position.X, positionComponent.Position.Y);
    }

    private void Update() {
        // Runs every frame, so whatever moved the transform, such as physics, becomes the logic
        // position.
        positionComponent.Position = this.transform.position.ToVector2F();
    }

    #endregion
  }
}
