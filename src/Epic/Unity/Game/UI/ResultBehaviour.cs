/*
 * Shows the battle result. BattleEnded enables the winner's congratulation sprite, pauses the game
 * and starts a countdown. After the countdown, any key loads the "Menu" scene. Awake hides all
 * sprites and finds the SceneManager.
 */
namespace Epic.Unity.Game.UI {
  using Epic.Logic.Events;

  using Slash.GameBase.Events;
  using Slash.Unity.Common.Core;
  using Slash.Unity.Common.Scenes;

  using UnityEngine;

  public class ResultBehaviour : GameEventBehaviour {
    #region Fields
    public float ContinueCountdown = 3.0f;

    public UISprite[] CongratSprites;

    private bool battleEnded;

    private float continueTimer;

    private SceneManager sceneManager;
    #endregion

    #region Methods

    protected override void Awake() {
      base.Awake();

      // Hide congrat sprites.
      foreach (var congratSprite in this.CongratSprites) {
        congratSprite.enabled = false;
      }

      this.sceneManager = FindObjectOfType<SceneManager>();
    }

    protected override void RegisterListeners() {
      this.RegisterListener(EpicEvent.BattleEnded, this.OnBattleEnded);
    }

    private void OnBattleEnded(Event e) {
      var eventData = (BattleEndedData) e.EventData;

      // Indices outside the sprite array show no sprite, but the pause and countdown still happen.
      if (eventData.WinnerPlayerIndex >= 0 && eventData.WinnerPlayerIndex < this.CongratSprites.Length) {
        this.CongratSprites[eventData.WinnerPlayerIndex].enabled = true;
      }

      this.Game.PauseGame();

      this.battleEnded = true;
      // The timer starts from ContinueCountdown, 3 seconds by default.
      this.continueTimer = this.ContinueCountdown;
    }

    void Update() {
      if (this.battleEnded) {
        if (this.continueTimer > 0) {
          // Key presses are ignored until the timer runs out. At 60 fps, 3 seconds takes about 180
          // frames.
          this.continueTimer -= Time.deltaTime;
        } else {
          // Without a SceneManager in the scene, a key press does nothing.
          if (Input.anyKeyDown && this.sceneManager != null) {
            this.sceneManager.LoadScene("Menu");
          }
        }
      }
    }
    #endregion
  }
}
