/*
 * Shows one player's health on a slider. The slider starts full, then updates on each
 * HealthChanged event whose entity belongs to the player set in PlayerIndex.
 */
namespace Assets.Scripts.Game.UI {
  using Epic.Logic.Components;
  using Epic.Logic.Events;

  using Slash.GameBase.Events;
  using Slash.Unity.Common.Core;

  using UnityEngine;

  public class HealthBarBehaviour : GameEventBehaviour {
    #region Fields
    public UISlider HealthBarSlider;

    /// <summary>
    /// Set in the inspector; it is matched against the InputComponent of the entity that changed.
    /// </summary>
    public int PlayerIndex;
    #endregion

    #region Methods

    protected override void Awake() {
      base.Awake();

      this.HealthBarSlider.value = 1.0f;
    }

    protected override void RegisterListeners() {
      base.RegisterListeners();

      this.RegisterListener(EpicEvent.HealthChanged, this.OnHealthChanged);
    }

    private void OnHealthChanged(Event e) {
      var eventData = (HealthChangedData)e.EventData;
      var inputComponent = this.Game.EntityManager.GetComponent<InputComponent>(eventData.EntityId);
      // Entities without an input component, and those of other players, leave the bar unchanged.
      if (inputComponent == null || inputComponent.PlayerIndex != this.PlayerIndex) {
        return;
      }

      this.HealthBarSlider.value = eventData.Health/eventData.MaxHealth;
    }

    #endregion
  }
}
