namespace Epic.Unity.Game.Visual {
  using System.Linq;

  using Assets.Logic.Events;

  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.GameBase.Events;
  using Slash.Unity.Common.Core;
  using Slash.Unity.Common.Math;

  using UnityEngine;
  
  [LogicToVisualMapping(LogicType = typeof(InputComponent))]
  [LogicToVisualDelegate(Event = EpicEvent.InputWeaponStart, CallbackName = "OnInputWeaponStart")]
  [LogicToVisualDelegate(Event = EpicEvent.InputDoubleJump, CallbackName = "OnInputDoubleJump")]
  [LogicToVisualDelegate(Event = EpicEvent.BattleEnded, CallbackName = "OnBattleEnded")]
  [LogicToVisualDelegate(Event = EpicEvent.SetPlayerPosition, CallbackName = "OnSetPlayerPosition")]
  [LogicToVisualDelegate(Event = EpicEvent.HealthChanged, CallbackName = "OnHealthChanged")]
  public class AnimationBehaviour : MonoBehaviour {
    #region Fields
    private Transform _groundCheck;

    private Animator animator;

    private EntityBehaviour _entityBehaviour;

    private InputComponent _inputComponent;

    private int _playerIndex;

    [HideInInspector] public bool FacingRight = true;
 
    private bool _grounded = true;

    private bool _idling = true;
    #endregion

    #region Methods

    /// <summary>
    /// Mirroring works by negating the X scale, so the children flip as well.
    /// </summary>
    private void Flip() {
      // Switch the way the player is labelled as facing.
      this.FacingRight = !this.FacingRight;

      // Multiply the player's x local scale by -1.
      Vector3 theScale = this.transform.localScale;
      theScale.x *= -1;
      this.transform.localScale = theScale;
    }

    private void OnInputWeaponStart() {
      animator.SetTrigger("IsThrowing");
    }

    private void OnHealthChanged() {
      animator.SetTrigger("WasHitted");
    }

    private void OnInputDoubleJump() {
      animator.SetTrigger("doubleJump");
    }

    /// <summary>
    /// Trigger names must match the Animator controller's parameters.
    /// </summary>
    private void OnBattleEnded(Event battleEndedDataEvent) {
      var battleEndedData = (BattleEndedData)battleEndedDataEvent.EventData;
      if (battleEndedData.WinnerPlayerIndex == this._playerIndex) {
        animator.SetTrigger("winningSound");
      } else {
        animator.SetTrigger("loosingSound");
      }      
    }

    private void OnSetPlayerPosition() {
      animator.SetTrigger("IsSpawning");
    }

    void Start() {
      this.animator = this.GetComponentInChildren<Animator>();
      this._groundCheck = this.GetComponentsInChildren<Transform>().SingleOrDefault(t => t.name == "groundCheck");
    }

    /// <summary>
    /// Triggers are set every frame, and horizontal speed within ±0.1 counts as standing still, so
    /// small drift does not flip the character or switch it to walking.
    /// </summary>
    void Update() {
      // The player is grounded if a linecast to the groundcheck position hits anything on the ground layer.
      this._grounded = Physics2D.Linecast(this.transform.position, this._groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

      float horizontal = this.rigidbody2D.velocity.x;

      if (Mathf.Abs(horizontal) > 0.1f) {
        animator.SetTrigger("IsWalking");
      } else {
        animator.SetTrigger("IsIdling");
      }

      if (this.rigidbody2D.velocity.y > 0) {
        animator.SetTrigger("IsJumping");
      }

      // If the input is moving the player right and the player is facing left...
      if (horizontal > 0.1f && !this.FacingRight){
        // ... flip the player.
        this.Flip();
      }

      // Otherwise if the input is moving the player left and the player is facing right...
      else if (horizontal < -0.1f && this.FacingRight){
        // ... flip the player.
        this.Flip();
      }
    }

    private void Awake() {
      this._entityBehaviour = this.GetComponent<EntityBehaviour>();
      this._inputComponent = this._entityBehaviour.GetLogicComponent<InputComponent>();
      this._playerIndex = this._inputComponent.PlayerIndex;
    }
    #endregion
  }
}
