/*
 * Collects spawn points on Awake by reading the world positions of the child objects under two
 * root objects. It stores each set as a list of 2D points in the game configuration, under a
 * character key and an item key. The values are written once during Awake, so child objects added
 * later are not picked up by this component.
 */
using System.Collections.Generic;
using System.Linq;

using Slash.Math.Algebra.Vectors;
using Slash.Unity.Common.Configuration;
using Slash.Unity.Common.Math;
using Slash.Unity.Common.Utils;
using UnityEngine;

namespace Assets.Scripts.LevelEditor
{
    public class SpawnPointManagementBehaviour : MonoBehaviour
    {
        public GameConfigurationBehaviour GameConfiguration;

        public GameObject SpawnPointCharactersRoot;

        public GameObject SpawnPointItemsRoot;

        private void Awake()
        {
            // Find game configuration.
            if (this.GameConfiguration == null)
            {
                // A configuration assigned in the inspector is kept, and the scene is searched
                // only when the field is empty.
                this.GameConfiguration = FindObjectOfType<GameConfigurationBehaviour>();
            }

            Debug.Log("Collecting spawn points");

            // If no configuration is found in the scene, nothing is collected and neither key is
            // written.
            if (this.GameConfiguration != null)
            {
                // Collect character spawn points.
                var characterSpawnPoints = this.CollectSpawnPoints(this.SpawnPointCharactersRoot);
                this.GameConfiguration.Configuration.SetValue("CharacterSystem.SpawnPoints", characterSpawnPoints);

                // Collect item spawn points.
                var itemSpawnPoints = this.CollectSpawnPoints(this.SpawnPointItemsRoot);
                this.GameConfiguration.Configuration.SetValue("ItemSystem.SpawnPoints", itemSpawnPoints);
            }
        }

        /// <summary>
        /// A missing root returns null rather than an empty list, so the configuration key is then
        /// set to null, while a root with no children yields an empty list.
        /// </summary>
        private List<Vector2F> CollectSpawnPoints(GameObject spawnPointRoot)
        {
            // Check if no spawn point root is set.
            if (spawnPointRoot == null)
            {
                return null;
            }

            // Collect all spawn point positions.
            return spawnPointRoot.GetChildren().Select(child => child.transform.position.ToVector2F()).ToList();
        }
    }
}
