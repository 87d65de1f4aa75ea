/*
 * Handles the main menu buttons by loading the game or credits scene through a scene manager, or
 * by quitting the application.
 */
using System.Threading;

using Slash.Unity.Common.Scenes;

using UnityEngine;

namespace Assets.Scripts.Menu
{
    public class MenuSelectionBehaviour : MonoBehaviour
    {

        private SceneManager sceneManager;

        public AudioClip chicken;

        private void Awake()
        {
            // The scene manager is looked up once here, so both load handlers depend on one being
            // in the scene at Awake.
            this.sceneManager = FindObjectOfType<SceneManager>();
        }

        public void OnPlay()
        {
            this.GetComponent<AudioSource>().PlayOneShot(chicken);
            // Blocks the calling thread for 1000 ms after the clip starts and before the game
            // scene load is requested.
            Thread.Sleep(1000);
            this.sceneManager.LoadScene("Game");
        }

        public void OnCredits()
        {
            this.sceneManager.LoadScene("Credits");
        }

        public void OnQuit()
        {
            Application.Quit();
        }
    }
}
