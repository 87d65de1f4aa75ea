// A small working replacement of the Slash framework's game logic base, written for this project from
// its callers in src/: not the framework itself. A game with queued events, entities made of
// components from blueprints, and systems; components and systems are filled through inspector
// attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Events;
using Slash.GameBase.Inspector.Attributes;
using Slash.GameBase.Systems;

namespace Slash.GameBase
{
    public class Game
    {
        private readonly List<SystemBase> systems = new List<SystemBase>();

        private IAttributeTable configuration;

        private bool paused;

        public Game()
        {
            this.EventManager = new EventManager();
            this.EntityManager = new EntityManager(this.EventManager);
            this.Log = new GameLog();
        }

        public EventManager EventManager { get; }

        public EntityManager EntityManager { get; }

        public GameLog Log { get; }

        public Dictionary<string, Blueprint> Blueprints { get; set; }

        public virtual void InitGame()
        {
        }

        /// <summary>
        /// Adds the systems with this configuration and queues GameStarted.
        /// </summary>
        public void StartGame(IAttributeTable configuration)
        {
            this.configuration = configuration;
            this.InitGame();
            this.EventManager.QueueEvent(FrameworkEventType.GameStarted);
        }

        public void AddSystem<T>() where T : SystemBase, new()
        {
            var system = new T { Game = this };
            system.Init(this.configuration);
            this.systems.Add(system);
        }

        /// <summary>
        /// Updates the systems unless paused, then delivers the queued events.
        /// </summary>
        public void Update(float dt)
        {
            if (!this.paused)
            {
                this.systems.ForEach(system => system.UpdateSystem(dt));
            }
            this.EventManager.ProcessEvents();
        }

        public void PauseGame()
        {
            this.paused = true;
            this.EventManager.QueueEvent(FrameworkEventType.GamePaused);
        }
    }

    public class GameLog
    {
        public void Info(string message)
        {
            Console.WriteLine(message);
        }
    }

    public class EntityManager
    {
        private readonly Dictionary<int, List<IEntityComponent>> entities = new Dictionary<int, List<IEntityComponent>>();

        private readonly EventManager eventManager;

        private int nextEntityId = 1;

        public EntityManager(EventManager eventManager)
        {
            this.eventManager = eventManager;
        }

        public int CreateEntity(List<IEntityComponent> components)
        {
            var entityId = this.nextEntityId++;
            this.entities[entityId] = components;
            this.eventManager.QueueEvent(FrameworkEventType.EntityCreated, new EntityEventData { EntityId = entityId });
            return entityId;
        }

        public void RemoveEntity(int entityId)
        {
            if (this.entities.Remove(entityId))
            {
                this.eventManager.QueueEvent(FrameworkEventType.EntityRemoved, new EntityEventData { EntityId = entityId });
            }
        }

        /// <summary>
        /// The entity's components in blueprint order; none for a missing entity.
        /// </summary>
        public IEnumerable<IEntityComponent> GetComponents(int entityId)
        {
            return this.entities.TryGetValue(entityId, out var components) ? components : Enumerable.Empty<IEntityComponent>();
        }

        public IEntityComponent GetComponent(int entityId, Type componentType)
        {
            return this.GetComponents(entityId).FirstOrDefault(componentType.IsInstanceOfType);
        }

        public T GetComponent<T>(int entityId) where T : class
        {
            return this.GetComponent(entityId, typeof(T)) as T;
        }

        public IEnumerable<int> EntitiesWithComponent(Type componentType)
        {
            return this.entities.Keys.Where(entityId => this.GetComponent(entityId, componentType) != null).ToList();
        }

        /// <summary>
        /// True when one of the two entities has a T1 and the other a T2, in either order;
        /// entityId1 is then the one holding component1.
        /// </summary>
        public bool GetEntityComponents<T1, T2>(Entity2Data data, out int entityId1, out int entityId2, out T1 component1, out T2 component2)
            where T1 : class where T2 : class
        {
            foreach (var (first, second) in new[] { (data.First, data.Second), (data.Second, data.First) })
            {
                entityId1 = first;
                entityId2 = second;
                component1 = this.GetComponent<T1>(first);
                component2 = this.GetComponent<T2>(second);
                if (component1 != null && component2 != null)
                {
                    return true;
                }
            }
            entityId1 = entityId2 = 0;
            component1 = null;
            component2 = null;
            return false;
        }
    }

    /// <summary>
    /// Component type names, and the values their inspector properties take.
    /// </summary>
    public class Blueprint
    {
        public List<string> Components { get; set; }

        public Dictionary<string, JsonElement> Attributes { get; set; } = new Dictionary<string, JsonElement>();

        /// <summary>
        /// Blueprints by id from a JSON file; a relative path is taken from the program's folder.
        /// </summary>
        public static Dictionary<string, Blueprint> Load(string path)
        {
            return JsonSerializer.Deserialize<Dictionary<string, Blueprint>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, path)));
        }
    }
}

namespace Slash.GameBase.Utils
{
    public static class GameBlueprintUtils
    {
        /// <summary>
        /// Makes an entity of the blueprint: each component gets the blueprint's values, overridden
        /// by the init data, before InitComponent. Component types are looked up by name in the
        /// game's own assembly.
        /// </summary>
        public static int CreateEntity(Game game, string blueprintId, IAttributeTable initData)
        {
            if (blueprintId == null || !game.Blueprints.TryGetValue(blueprintId, out var blueprint))
            {
                throw new KeyNotFoundException("Unknown blueprint: " + blueprintId);
            }
            var values = new AttributeTable();
            foreach (var pair in blueprint.Attributes)
            {
                values[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? pair.Value.GetString()
                    : pair.Value.ValueKind == JsonValueKind.Number ? pair.Value.GetDouble() : (object)pair.Value.GetBoolean();
            }
            foreach (var pair in initData ?? new AttributeTable())
            {
                values[pair.Key] = pair.Value;
            }
            var types = game.GetType().Assembly.GetTypes();
            var components = blueprint.Components.Select(name =>
            {
                var component = (IEntityComponent)Activator.CreateInstance(types.Single(type => type.Name == name));
                InspectorPropertyAttribute.Fill(component, values);
                component.InitComponent(values);
                return component;
            });
            return game.EntityManager.CreateEntity(components.ToList());
        }
    }
}

namespace Slash.GameBase.Events
{
    public delegate void EventDelegate(Event e);

    public enum FrameworkEventType
    {
        GameStarted,

        GamePaused,

        GameResumed,

        EntityCreated,

        EntityRemoved
    }

    public class Event
    {
        public Event(object eventType, object eventData)
        {
            this.EventType = eventType;
            this.EventData = eventData;
        }

        public object EventType { get; }

        public object EventData { get; }
    }

    public class EntityEventData
    {
        public int EntityId { get; set; }

        public override string ToString()
        {
            return string.Format("EntityId: {0}", this.EntityId);
        }
    }

    public class Entity2Data
    {
        public int First { get; set; }

        public int Second { get; set; }
    }

    public class EventManager
    {
        private readonly Dictionary<object, List<EventDelegate>> listeners = new Dictionary<object, List<EventDelegate>>();

        private readonly Queue<Event> queue = new Queue<Event>();

        public void QueueEvent(object eventType, object eventData = null)
        {
            this.queue.Enqueue(new Event(eventType, eventData));
        }

        public void RegisterListener(object eventType, EventDelegate callback)
        {
            if (!this.listeners.TryGetValue(eventType, out var callbacks))
            {
                this.listeners[eventType] = callbacks = new List<EventDelegate>();
            }
            callbacks.Add(callback);
        }

        /// <summary>
        /// Delivers every queued event, those queued meanwhile included, in order, to its
        /// listeners in the order they registered.
        /// </summary>
        public void ProcessEvents()
        {
            while (this.queue.Count > 0)
            {
                var e = this.queue.Dequeue();
                if (this.listeners.TryGetValue(e.EventType, out var callbacks))
                {
                    for (var i = 0; i < callbacks.Count; i++)
                    {
                        callbacks[i](e);
                    }
                }
            }
        }
    }
}

namespace Slash.GameBase.Components
{
    public interface IEntityComponent
    {
        void InitComponent(IAttributeTable attributeTable);
    }
}

namespace Slash.GameBase.Systems
{
    public class SystemBase
    {
        public Game Game { get; set; }

        /// <summary>
        /// Fills the system's inspector properties from the configuration.
        /// </summary>
        public virtual void Init(IAttributeTable configuration)
        {
            InspectorPropertyAttribute.Fill(this, configuration);
        }

        public virtual void UpdateSystem(float dt)
        {
        }
    }
}

namespace Slash.GameBase.Inspector.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class InspectorComponentAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InspectorTypeAttribute : Attribute
    {
    }

    /// <summary>
    /// Names the key a property's value is read under, and its value when the key is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class InspectorPropertyAttribute : Attribute
    {
        protected InspectorPropertyAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public object Default { get; set; }

        public string Description { get; set; }

        public bool List { get; set; }

        /// <summary>
        /// Sets each attributed property from the table, else from its Default, converted to the
        /// property's type.
        /// </summary>
        internal static void Fill(object target, IAttributeTable values)
        {
            foreach (var property in target.GetType().GetProperties())
            {
                var attribute = property.GetCustomAttribute<InspectorPropertyAttribute>();
                if (attribute == null)
                {
                    continue;
                }
                object value = null;
                if (values == null || !values.TryGetValue(attribute.Name, out value))
                {
                    value = attribute.Default;
                }
                var type = property.PropertyType;
                if (value == null && type.IsValueType)
                {
                    continue;
                }
                property.SetValue(target, value == null || type.IsInstanceOfType(value) ? value
                    : type.IsEnum ? (value is string text ? Enum.Parse(type, text) : Enum.ToObject(type, value))
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
        }
    }

    public class InspectorStringAttribute : InspectorPropertyAttribute
    {
        public InspectorStringAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorBoolAttribute : InspectorPropertyAttribute
    {
        public InspectorBoolAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorIntAttribute : InspectorPropertyAttribute
    {
        public InspectorIntAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorFloatAttribute : InspectorPropertyAttribute
    {
        public InspectorFloatAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorEnumAttribute : InspectorPropertyAttribute
    {
        public InspectorEnumAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorVectorAttribute : InspectorPropertyAttribute
    {
        public InspectorVectorAttribute(string name)
            : base(name)
        {
        }
    }

    public class InspectorBlueprintAttribute : InspectorPropertyAttribute
    {
        public InspectorBlueprintAttribute(string name)
            : base(name)
        {
        }
    }
}
