/*
 * Writes the inspector's player colors into the game configuration under "CharacterSystem.Colors"
 * as integer vectors. If no configuration is assigned, it searches the scene for one; if none is
 * found, nothing is written.
 */
namespace Assets.Scripts.LevelEditor {
  using System.Collections.Generic;

  using Slash.Math.Algebra.Vectors;
  using Slash.Unity.Common.Configuration;
  using Slash.Unity.Common.Math;
  using Slash.Unity.Common.Utils;

  using UnityEngine;

  public class PlayerColorsBehaviour : MonoBehaviour {
    #region Fields
    public GameConfigurationBehaviour GameConfiguration;

    public List<Color> PlayerColors;
    #endregion

    #region Methods

    private void Awake() {
      if (this.GameConfiguration == null) {
        this.GameConfiguration = FindObjectOfType<GameConfigurationBehaviour>();
      }

      if (this.GameConfiguration != null) {
        // ConvertAll keeps the list order, so stored entry N comes from PlayerColors[N].
        this.GameConfiguration.Configuration.SetValue("CharacterSystem.Colors", this.PlayerColors.ConvertAll<Vector3I>(color => UnityUtils.ColorToVector3I(color)));
      }
    }
    #endregion
  }
}
