/*
 * Hides the mouse cursor once, when the scene starts.
 */
namespace Epic.Unity.Game.UI {
  using UnityEngine;

  public class NoCursorBehaviour : MonoBehaviour {
    #region Methods

    // Use this for initialization
    void Start () {
      Screen.showCursor = false;
    }
    #endregion
  }
}
