// Stand-in for the Unity engine (4.x API) and for NGUI's two widgets, written for this project: not
// Unity, not NGUI. No renderer and no audio: a clip played and an animator trigger are printed.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public float volume = 1;

        public bool loop;

        public void Play()
        {
            Host.Say("Playing " + this.clip + (this.loop ? " (loop)" : string.Empty));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Host.Say("Playing " + oneShot);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        public Color color = new Color(1, 1, 1);
    }

    public class Animator : Behaviour
    {
        private string trigger;

        /// <summary>
        /// Printed with the name of the topmost object, when it differs from the trigger before.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (name != this.trigger)
            {
                this.trigger = name;
                Host.Say(this.transform.root.name + ": " + name);
            }
        }
    }
}

public class UISlider : UnityEngine.MonoBehaviour
{
    public float value;
}

public class UISprite : UnityEngine.MonoBehaviour
{
}
