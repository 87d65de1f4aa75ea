/*
 * Leaves the credits screen for the "Menu" scene when OnBack is called or any key is pressed.
 * Awake finds the SceneManager that both paths use.
 */
namespace Assets.Scripts.Game.UI {
  using Slash.Unity.Common.Scenes;

  using UnityEngine;

  public class CreditsBehaviour : MonoBehaviour {
    #region Fields
    private SceneManager sceneManager;
    #endregion

    #region Methods

    public void OnBack() {
      this.sceneManager.LoadScene("Menu");
    }

    private void Update() {
      if (Input.anyKeyDown) {
        this.OnBack();
      }
    }

    private void Awake() {
      this.sceneManager = FindObjectOfType<SceneManager>();
    }
    #endregion
  }
}
