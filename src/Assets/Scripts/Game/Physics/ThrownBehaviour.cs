/*
 * Launches a thrown entity once, in Awake, from its ThrownComponent. It gives the body a spin
 * against its horizontal direction and a speed along that direction, turned by a small random
 * spread.
 */
namespace Assets.Scripts.Game.Physics {
  using Epic.Logic.Components;

  using Slash.Math.Algebra.Vectors;
  using Slash.Unity.Common.Core;
  using Slash.Unity.Common.Math;

  using UnityEngine;

  using Random = UnityEngine.Random;

  [LogicToVisualMapping(LogicType = typeof(ThrownComponent))]
  public class ThrownBehaviour : MonoBehaviour {
    #region Fields
    private EntityBehaviour entityBehaviour;

    private ThrownComponent thrownComponent;
    #endregion

    #region Methods

    private void Awake() {
      this.entityBehaviour = this.GetComponent<EntityBehaviour>();
      this.thrownComponent = this.entityBehaviour.GetLogicComponent<ThrownComponent>();

      // Lets the body rotate, so the angular velocity set next takes effect.
      this.rigidbody2D.fixedAngle = false;
      // A direction with X >= 0, including straight up, spins at -InitialSpin; a leftward throw
      // spins at +InitialSpin.
      int rotateDirection = (this.thrownComponent.Direction.X >= 0) ? -1 : 1;
      this.rigidbody2D.angularVelocity = rotateDirection * this.thrownComponent.InitialSpin;

      float maxSpreadAngle = 5.0f;

      // The spread is drawn anew for each throw, from -5 to 5 degrees.
      var angle = Random.Range(-maxSpreadAngle, maxSpreadAngle);
      var spreadRotation = Quaternion.Euler(0, 0, angle);

      // For example, direction (1,0) and speed 10 give (10,0). A 5 degree turn makes that about
      // (9.96, 0.87), with the same speed.
      Vector2 linearVelocity = new Vector2(this.thrownComponent.Direction.X, this.thrownComponent.Direction.Y)
                               * this.thrownComponent.Speed;
      this.rigidbody2D.velocity = spreadRotation * linearVelocity;
    }

    #endregion
  }
}
