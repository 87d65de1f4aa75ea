/*
 * Plays character sound effects as one-shots on this object's AudioSource, through public
 * handlers, one per moment. A hit also adds one of four random laughs.
 */
using UnityEngine;

public class WizardSoundsbehaviour : MonoBehaviour {
    #region Fields
    public AudioClip jump;

    public AudioClip bananathrow;

    public AudioClip hit;

    public AudioClip laugh1;

    public AudioClip laugh2;

    public AudioClip laugh3;

    public AudioClip laugh4;

    public AudioClip spawn;

    public AudioClip win;
    #endregion

    #region Methods

    void Start() {
    }

    public void onWin() {
        // Each handler fetches the AudioSource when called, so one must be on this object.
        this.GetComponent<AudioSource>().PlayOneShot(this.win);
    }

    public void onJump() {
        this.GetComponent<AudioSource>().PlayOneShot(jump);
    }

    public void onThrow() {
        this.GetComponent<AudioSource>().PlayOneShot(bananathrow);
    }

    public void onHitted() {
        // Random.Range with int bounds excludes the upper one, so this yields 1 to 4. Abs leaves
        // it unchanged, and each value picks one laugh.
        int randomValue = Mathf.Abs(Random.Range(1, 5));

        // PlayOneShot mixes clips, so the hit and the laugh overlap. For example, a 3 plays the
        // hit with laugh3.
        this.GetComponent<AudioSource>().PlayOneShot(hit);
        
        if (randomValue == 1) {
            this.GetComponent<AudioSource>().PlayOneShot(laugh1);
        } else if(randomValue == 2) {
            this.GetComponent<AudioSource>().PlayOneShot(laugh2);
        } else if (randomValue == 3) {
            this.GetComponent<AudioSource>().PlayOneShot(laugh3);
        } else if (randomValue == 4) {
            this.GetComponent<AudioSource>().PlayOneShot(laugh4);
        }    
    }

    public void onSpawn() {
        this.GetComponent<AudioSource>().PlayOneShot(this.spawn);
    }

    // Update is called once per frame
    void Update() {

    } 

    #endregion
} 
