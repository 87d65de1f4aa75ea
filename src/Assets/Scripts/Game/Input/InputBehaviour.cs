/*
 * Turns this player's button presses into game events every frame. Awake caches the entity and
 * copies its input component's player index. Update then polls each button by a name made of a
 * prefix plus that index, and queues a start event on the event manager when the button is pressed
 * and an end event when it is released.
 */
namespace Assets.Scripts.Game.Input {
  using Assets.Logic.Events;

  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.Unity.Common.Core;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof(InputComponent))]
  public class InputBehaviour : MonoBehaviour {
    #region Fields
    private EntityBehaviour _entityBehaviour;
    private InputComponent _inputComponent;
    /// <summary>
    /// Stays -1 until Awake copies the input component's index. Button names are built from it, so
    /// player 0 polls "Jump_0", "Fire1_0" and so on.
    /// </summary>
    private int _playerIndex = -1;
    #endregion

    #region Methods

    private void Update() {
      this.GenerateStartAndEndEventsForButton("Jump_", EpicEvent.InputJumpStart, EpicEvent.InputJumpEnd);
      this.GenerateStartAndEndEventsForButton("Fire1_", EpicEvent.InputFireStart, EpicEvent.InputFireEnd);
      this.GenerateStartAndEndEventsForButton("Fire2_", EpicEvent.InputWeaponStart, EpicEvent.InputWeaponEnd);
      this.GenerateStartAndEndEventsForButton("Fire3_", EpicEvent.InputJumpStart, EpicEvent.InputJumpEnd);
    }

    private void GenerateStartAndEndEventsForButton(string buttonName, EpicEvent startEvent, EpicEvent endEvent) {
      // The same data object is passed to both events. It carries the entity id and player index
      // so listeners can tell which player acted.
      var eventData = new InputReceivedData { EntityId = this._entityBehaviour.EntityId, PlayerIndex = this._playerIndex };
      // Release is checked before press, so if both happen in one frame the end event is queued
      // ahead of the start event.
      if (UnityEngine.Input.GetButtonUp(buttonName+this._playerIndex)) {
        this._entityBehaviour.Game.EventManager.QueueEvent(endEvent, eventData);
      }
      if (UnityEngine.Input.GetButtonDown(buttonName+this._playerIndex)) {
        this._entityBehaviour.Game.EventManager.QueueEvent(startEvent, eventData);
      }
    }

    private void Awake() {
      this._entityBehaviour = GetComponent<EntityBehaviour>();
      this._inputComponent = this._entityBehaviour.GetLogicComponent<InputComponent>();
      this._playerIndex = this._inputComponent.PlayerIndex;
    }

    #endregion
  }
}
