/*
 * Gives an entity a sound. Awake loads the clip named by its AudibleComponent from Resources and
 * puts it on a new AudioSource at full volume, using the component's loop flag. Start plays it.
 */
namespace Epic.Unity.Game.Sounds {
  using Epic.Logic.Components;

  using Slash.Unity.Common.Core;

  using UnityEngine;

  [LogicToVisualMapping(LogicType = typeof(AudibleComponent))]
  public class SoundBehaviour : MonoBehaviour {
    #region Fields
    private EntityBehaviour entityBehaviour;

    private AudibleComponent audibleComponent;

    private AudioSource audioSource;
    #endregion

    #region Methods

    public void Awake() {
      this.entityBehaviour = this.GetComponent<EntityBehaviour>();
      this.audibleComponent = this.entityBehaviour.GetLogicComponent<AudibleComponent>();

      // Load audio clip.
      Object clip = Resources.Load(this.audibleComponent.Clip);
      // A path with no resource stops Awake with an exception naming that path.
      if (clip == null) {
        throw new UnityException("Failed to load AudioClip " + this.audibleComponent.Clip);
      }
      // Create new audio source.
      this.audioSource = this.gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
      // A resource at that path that is not an AudioClip makes this cast throw.
      this.audioSource.clip = (AudioClip) clip;
      this.audioSource.volume = 1f;

      this.audioSource.loop = this.audibleComponent.Loop;
    }

    public void Start() {
      this.audioSource.Play();
    }

    #endregion
  }
}
