// A small working replacement of the Slash framework's Unity layer, written for this project from its
// callers in src/: not the framework itself. It joins a logic game to the scene: one GameObject per
// entity with the behaviours mapped to its components, and listeners on the game's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Slash.Collections.AttributeTables;
using Slash.GameBase;
using Slash.GameBase.Components;
using Slash.GameBase.Events;
using Slash.Math.Algebra.Vectors;
using Slash.Unity.Common.Configuration;
using UnityEngine;

namespace Slash.Unity.Common.Core
{
    /// <summary>
    /// Ties a behaviour to a logic component: every entity with one gets the behaviour.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class LogicToVisualMappingAttribute : Attribute
    {
        public Type LogicType { get; set; }
    }

    /// <summary>
    /// Calls the behaviour's method when the event names its entity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class LogicToVisualDelegateAttribute : Attribute
    {
        public object Event { get; set; }

        public string CallbackName { get; set; }
    }

    public class EntityBehaviour : MonoBehaviour
    {
        public int EntityId;

        public Game Game;

        public T GetLogicComponent<T>() where T : class, IEntityComponent
        {
            return this.Game.EntityManager.GetComponent<T>(this.EntityId);
        }
    }

    public class GameBehaviour : MonoBehaviour
    {
        public Game Game { get; private set; }

        /// <summary>
        /// Gives the game the scene's configuration and blueprints, and starts it.
        /// </summary>
        public void StartGame(Game game)
        {
            var configuration = FindObjectOfType<GameConfigurationBehaviour>();
            game.Blueprints = Blueprint.Load(configuration.BlueprintsFile);
            game.StartGame(configuration.Configuration);
            this.Game = game;
        }

        private void Update()
        {
            if (this.Game != null)
            {
                this.Game.Update(Time.deltaTime);
            }
        }
    }

    public class EntityGameObjectsBehaviour : MonoBehaviour
    {
        private readonly Dictionary<int, GameObject> entityObjects = new Dictionary<int, GameObject>();

        private Game game;

        private Type[] mappedTypes;

        public void setupForGame(Game game)
        {
            this.game = game;
            this.mappedTypes = game.GetType().Assembly.GetTypes().Where(t => t.IsDefined(typeof(LogicToVisualMappingAttribute))).ToArray();
            game.EventManager.RegisterListener(FrameworkEventType.EntityCreated, this.OnEntityCreated);
            game.EventManager.RegisterListener(FrameworkEventType.EntityRemoved, this.OnEntityRemoved);
        }

        /// <summary>
        /// For each component in blueprint order, adds the behaviours mapped to it, and registers
        /// their delegates for this entity.
        /// </summary>
        private void OnEntityCreated(Event e)
        {
            var entityId = ((EntityEventData)e.EventData).EntityId;
            var entityObject = new GameObject("Entity " + entityId);
            var entityBehaviour = entityObject.AddComponent<EntityBehaviour>();
            entityBehaviour.EntityId = entityId;
            entityBehaviour.Game = this.game;
            this.entityObjects[entityId] = entityObject;

            foreach (var component in this.game.EntityManager.GetComponents(entityId).ToList())
            {
                foreach (var type in this.mappedTypes.Where(t => t.GetCustomAttribute<LogicToVisualMappingAttribute>().LogicType == component.GetType()))
                {
                    var behaviour = entityObject.AddComponent(type);
                    foreach (var mapping in type.GetCustomAttributes<LogicToVisualDelegateAttribute>())
                    {
                        var callback = type.GetMethod(mapping.CallbackName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        this.game.EventManager.RegisterListener(mapping.Event, evnt =>
                        {
                            if ((evnt.EventData as EntityEventData)?.EntityId == entityId)
                            {
                                callback.Invoke(behaviour, callback.GetParameters().Length == 0 ? null : new object[] { evnt });
                            }
                        });
                    }
                }
            }
        }

        private void OnEntityRemoved(Event e)
        {
            if (this.entityObjects.Remove(((EntityEventData)e.EventData).EntityId, out var entityObject))
            {
                Destroy(entityObject);
            }
        }
    }

    /// <summary>
    /// Registers its listeners with the scene's game once that game is running.
    /// </summary>
    public class GameEventBehaviour : MonoBehaviour
    {
        private GameBehaviour gameBehaviour;

        protected Game Game
        {
            get { return this.gameBehaviour.Game; }
        }

        protected virtual void Awake()
        {
            this.gameBehaviour = FindObjectOfType<GameBehaviour>();
            this.StartCoroutine(this.RegisterWhenRunning());
        }

        protected virtual void RegisterListeners()
        {
        }

        protected void RegisterListener(object eventType, EventDelegate callback)
        {
            this.Game.EventManager.RegisterListener(eventType, callback);
        }

        private IEnumerator RegisterWhenRunning()
        {
            while (this.Game == null)
            {
                yield return null;
            }
            this.RegisterListeners();
        }
    }
}

namespace Slash.Unity.Common.Configuration
{
    /// <summary>
    /// The scene's game configuration, filled by the level editor behaviours in Awake, and the
    /// file of the game's blueprints.
    /// </summary>
    public class GameConfigurationBehaviour : MonoBehaviour
    {
        public string BlueprintsFile = "Data/Blueprints.json";

        public IAttributeTable Configuration = new AttributeTable();
    }
}

namespace Slash.Unity.Common.Scenes
{
    public class SceneManager : MonoBehaviour
    {
        public void LoadScene(string sceneName)
        {
            Application.LoadLevel(sceneName);
        }
    }
}

namespace Slash.Unity.Common.Math
{
    public static class VectorExtensions
    {
        public static Vector2F ToVector2F(this Vector3 vector)
        {
            return new Vector2F(vector.x, vector.y);
        }
    }
}

namespace Slash.Unity.Common.Utils
{
    public static class UnityUtils
    {
        /// <summary>
        /// Colour channels 0..1 to 0..255.
        /// </summary>
        public static Vector3I ColorToVector3I(Color color)
        {
            return new Vector3I((int)System.Math.Round(color.r * 255), (int)System.Math.Round(color.g * 255), (int)System.Math.Round(color.b * 255));
        }

        public static Color ColorFromVector3I(Vector3I vector)
        {
            return new Color(vector.X / 255f, vector.Y / 255f, vector.Z / 255f);
        }

        /// <summary>
        /// A copy of the template under the parent.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject template)
        {
            var child = UnityEngine.Object.Instantiate(template);
            child.transform.parent = parent.transform;
            return child;
        }

        public static IEnumerable<GameObject> GetChildren(this GameObject gameObject)
        {
            return gameObject.transform.children.Select(child => child.gameObject);
        }
    }
}
