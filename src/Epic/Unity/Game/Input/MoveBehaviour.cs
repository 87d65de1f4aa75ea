/*
 * Drives a player's platform movement. FixedUpdate reads this player's axes, pushes the body
 * sideways with a force, caps its speed, and writes look and movement direction into the
 * PositionComponent. Update checks whether the player is grounded and resets the jump counter.
 * Jump start and end events from the logic call OnJumpStart and OnJumpEnd. Pause and resume events
 * switch movement off and on. Awake needs an existing Rigidbody2D, and Start needs a child named
 * groundCheck.
 */
namespace Epic.Unity.Game.Input {
  using System.Linq;

  using Assets.Logic.Events;

  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.Math.Algebra.Vectors;
  using Slash.Unity.Common.Core;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof(InputComponent))]
  [LogicToVisualDelegate(Event = EpicEvent.InputJumpStart, CallbackName = "OnJumpStart")]
  [LogicToVisualDelegate(Event = EpicEvent.InputJumpEnd, CallbackName = "OnJumpEnd")]
  public class MoveBehaviour : MonoBehaviour {
    #region Fields
    private Transform _groundCheck;

    [HideInInspector] public bool FacingRight;
    
    /// <summary>
    /// Counts jumps since the player was last grounded; Update sets it back to 0 while grounded.
    /// </summary>
    [HideInInspector] public int Jump;

    private EntityBehaviour _entityBehaviour;

    private InputComponent _inputComponent;

    private PositionComponent _positionComponent;

    private Rigidbody2D _rigidBody;

    private bool _grounded = true;

    /// <summary>
    /// Used as the upward velocity itself, not as a force.
    /// </summary>
    public float InitialJumpForce = 40.0f;

    public float InAirJumpForce = 25.0f;

    public float InitialMass = 0.65f;

    public float GravityScale = 8.5f;

    public float MaxSpeed = 10;

    public float MoveForce = 365;

    public float RespawnThreshholdY = -15.0f;

    /// <summary>
    /// Set by the pause listener and cleared on resume. While set, neither Update nor FixedUpdate
    /// moves the player.
    /// </summary>
    private bool movementDisabled;

    private int _playerIndex = -1;

    #endregion

    #region Methods

    public void OnJumpStart() {
      // In effect this allows a jump when grounded or when no jump has been counted since. A
      // ground jump sets Jump to 1, which blocks a second jump in the air. A player who walked off
      // a ledge still has Jump 0 and can jump once in the air.
      if (this._grounded || (!this._grounded && this.Jump < 1)) {
        // Sets x to 0 too, so a jump cancels sideways speed.
        this.rigidbody2D.velocity = new Vector2(0, this.InitialJumpForce);
        this.Jump++;
        // The double-jump event is only raised for a jump made in the air while rising.
        if (this.Jump == 1 && !this._grounded) {
          // start double jump
          Vector2 linearVelocity = this.rigidbody2D.velocity;
          // The velocity was just set to (0, InitialJumpForce), so this holds whenever that field
          // is positive.
          if (linearVelocity.y > 0) {
            var eventData = new InputReceivedData { EntityId = this._entityBehaviour.EntityId, PlayerIndex = this._playerIndex };
            this._entityBehaviour.Game.EventManager.QueueEvent(EpicEvent.InputDoubleJump, eventData);
          }
        }
      }
    }

    public void OnJumpEnd() {
      // A release stops the body entirely. For example, letting go while rising at 20 drops
      // vertical speed to 0, and gravity takes over, giving a short hop.
      if (this.Jump < 2) {
        // reset velocity to hold high with normal button press
        this.rigidbody2D.velocity = new Vector2(0, 0);
      }
    }

    private void Update() {
      if (this.movementDisabled) {
        return;
      }

      // The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
      this._grounded = Physics2D.Linecast(this.transform.position, this._groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

      // Checked every frame, so the counter is 0 again as soon as the ground check hits.
      if (this._grounded) {
        this.Jump = 0;
      }
    }

    void FixedUpdate() {
      if (this.movementDisabled) {
        return;
      }

      var horizontal = UnityEngine.Input.GetAxis("Horizontal_"+this._playerIndex);
      // The vertical axis is negated before it goes into the look direction.
      var vertical = -UnityEngine.Input.GetAxis("Vertical_"+this._playerIndex);

      if (horizontal != 0 || vertical != 0) {
        // Only changed while there is input, so releasing the stick keeps the last direction. For
        // example, (1,1) becomes about (0.71, 0.71).
        this._positionComponent.LookDirection = new Vector2F(horizontal, vertical).Normalize();
      }

      // Pushes unless already at MaxSpeed in the pushed direction. With horizontal 1, vx 8 gives 8
      // < 10 and a push, while vx 10 gives none. Pushing against the motion gives a negative
      // product, so braking is always allowed.
      if (horizontal * this.rigidbody2D.velocity.x < this.MaxSpeed) {
        this.rigidbody2D.AddForce(Vector2.right * horizontal * this.MoveForce);
      }

      // Clamps only x. For example, vx 12.3 becomes 10 and vx -12.3 becomes -10, with y kept.
      if (Mathf.Abs(this.rigidbody2D.velocity.x) > this.MaxSpeed) {
        this.rigidbody2D.velocity = new Vector2(Mathf.Sign(this.rigidbody2D.velocity.x) * this.MaxSpeed, this.rigidbody2D.velocity.y);
      }

      // The raw velocity is stored, not normalized.
      this._positionComponent.MovementDirection = new Vector2F(this.rigidbody2D.velocity.x, this.rigidbody2D.velocity.y);
    }

    private void Awake() {
      this._entityBehaviour = GetComponent<EntityBehaviour>();
      this._inputComponent = this._entityBehaviour.GetLogicComponent<InputComponent>();
      this._positionComponent = this._entityBehaviour.GetLogicComponent<PositionComponent>();
      this._playerIndex = this._inputComponent.PlayerIndex;

      // Keeps the player upright; Start applies the same setting again through the cached body.
      this.rigidbody2D.fixedAngle = true;

      this._entityBehaviour.Game.EventManager.RegisterListener(Slash.GameBase.Events.FrameworkEventType.GamePaused, this.OnGamePaused);
      this._entityBehaviour.Game.EventManager.RegisterListener(Slash.GameBase.Events.FrameworkEventType.GameResumed, this.OnGameResumed);
    }

    private void OnGamePaused(Slash.GameBase.Events.Event e) {
      this.movementDisabled = true;
    }

    private void OnGameResumed(Slash.GameBase.Events.Event e) {
      this.movementDisabled = false;
    }

    private void Start() {
      this._rigidBody = GetComponent<Rigidbody2D>();
      this._rigidBody.fixedAngle = true;
      // Mass and gravity come from the inspector fields and are applied once, at Start.
      this._rigidBody.mass = this.InitialMass;
      this._rigidBody.gravityScale = this.GravityScale;
      // Update reads this every frame. With no child named "groundCheck" it is null, and with two,
      // SingleOrDefault throws.
      this._groundCheck = this.GetComponentsInChildren<Transform>().SingleOrDefault(t => t.name == "groundCheck");
    }
    #endregion
  }
}
