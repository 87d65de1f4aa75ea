/*
 * Boots a new logic game at scene start. Awake finds the scene's GameBehaviour. Start creates an
 * EpicGame, lets the optional EntityGameObjects set up for it, and hands it to GameBehaviour.
 */
using Epic.Logic.Core;
using Slash.GameBase;
using Slash.Unity.Common.Core;
using UnityEngine;

public class EpicMain : MonoBehaviour {
  public EntityGameObjectsBehaviour EntityGameObjects;
  private GameBehaviour gameBehaviour;

  private void Awake() {
    gameBehaviour = FindObjectOfType<GameBehaviour>();
  }

  private void Start() {
    StartGame();
  }

  private void StartGame() {
    var logicGame = new EpicGame();

    if (EntityGameObjects != null) {
      // Setup happens before StartGame, so it is in place when the game begins.
      EntityGameObjects.setupForGame(logicGame);
    }

    this.gameBehaviour.StartGame(logicGame);
  }
}
