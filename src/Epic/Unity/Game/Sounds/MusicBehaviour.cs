/*
 * Plays looping background music on the scene's AudioListener object. Start picks a random main
 * clip and starts a separate audience loop. Each new clip is faded in by a coroutine that keeps
 * two sources. The previous "next" source becomes "current" and fades out while a new source fades
 * in, and any older current source is destroyed first.
 */
namespace Epic.Unity.Game.Sounds {
  using System.Collections;

  using Slash.Collections.Utils;

  using UnityEngine;

  public class MusicBehaviour : MonoBehaviour {
    #region Fields
    public AudioClip AudienceClip;

    public AudioClip[] GameMainClips;

    private AudioSource audienceAudioSource;

    private AudioListener audioListener;

    private AudioSource currentAudioSource;

    private AudioSource nextAudioSource;

    public float MaxAudioVolume = 0.5f;

    public float MaxAudienceVolume = 0.7f;
    #endregion

    #region Methods

    private void Awake() {
      this.audioListener = FindObjectOfType<AudioListener>();
    }

    private IEnumerator FadeAudioClip(AudioClip nextAudioClip) {
      // Searched again on every fade, so new sources go on whatever listener exists at that
      // moment.
      this.audioListener = FindObjectOfType<AudioListener>();

      if (this.currentAudioSource != null) {
        // Destroy current audio source.
        Destroy(this.currentAudioSource);
        this.currentAudioSource = null;
      }

      this.currentAudioSource = this.nextAudioSource;
      // Sources are added to the listener's object, not to this one.
      this.nextAudioSource = this.audioListener.gameObject.AddComponent<AudioSource>();
      this.nextAudioSource.clip = nextAudioClip;
      // This start value is replaced by the fade counter on the first step of the loop.
      this.nextAudioSource.volume = this.MaxAudioVolume;
      this.nextAudioSource.loop = true;
      this.nextAudioSource.Play();

      float timeCounter = 0;
      // The counter doubles as the new source's volume and rises by each frame's deltaTime. With
      // MaxAudioVolume 0.5 and 60 fps, it takes about 30 steps to reach 0.5.
      while (timeCounter < this.MaxAudioVolume) {
        // Clamp01 keeps the counter within 0 to 1.
        timeCounter = Mathf.Clamp01(timeCounter + Time.deltaTime);
        if (this.currentAudioSource != null && this.currentAudioSource.volume < this.MaxAudioVolume) {
          // Fades the old source down as the counter rises; for example, 0.5 - 0.2 = 0.3.
          this.currentAudioSource.volume = this.MaxAudioVolume - timeCounter;
        }
        if (timeCounter < this.MaxAudioVolume) {
          this.nextAudioSource.volume = timeCounter;
        }

        // Each step resumes after 0.02 seconds.
        yield return new WaitForSeconds(0.02f);
      }
    }

    private void SetAudioClip(AudioClip newAudioClip) {
      // Starts the fade as a coroutine on this behaviour and returns at once.
      this.StartCoroutine(this.FadeAudioClip(newAudioClip));
    }

    private void PlayAudienceClip(AudioClip audienceClip) {
      // Create new audio source.
      this.audienceAudioSource = this.audioListener.gameObject.AddComponent<AudioSource>();

      // Set audio clip.
      this.audienceAudioSource.clip = audienceClip;
      // The audience loop plays at a fixed volume and is never faded.
      this.audienceAudioSource.volume = this.MaxAudienceVolume;
      this.audienceAudioSource.loop = true;

      // Start playing.
      this.audienceAudioSource.Play();
    }

    // Use this for initialization
    private void Start() {
      // Set initial songs.
      this.SetAudioClip(CollectionUtils.RandomItem(this.GameMainClips));

      // Start background noise.
      this.PlayAudienceClip(this.AudienceClip);
    }

    #endregion
  }
}
