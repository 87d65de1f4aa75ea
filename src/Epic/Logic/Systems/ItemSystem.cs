/*
 * Spawns pickup items on a random timer once a level or battle starts, hands them to collectors on
 * collision and removes them when they leave the screen. Init draws the first countdown and
 * registers listeners. UpdateSystem does nothing until active is set; after that it counts down,
 * spawns one item if there are fewer collectibles than the limit, and draws a new countdown either
 * way. A collision copies the collectible's blueprint id into the collector and deletes the
 * collectible.
 */
using System.Collections.Generic;
using System.Linq;
using Epic.Logic.Components;
using Epic.Logic.Core;
using Epic.Logic.Events;
using Slash.Collections.AttributeTables;
using Slash.Collections.Utils;
using Slash.GameBase.Events;
using Slash.GameBase.Inspector.Attributes;
using Slash.GameBase.Systems;
using Slash.GameBase.Utils;
using Slash.Math.Algebra.Vectors;
using Slash.Math.Utils;

namespace Epic.Logic.Systems
{
    [InspectorType]
    public class ItemSystem : SystemBase
    {
        #region Constants

        public const string AttributeCollectiblesLimit = "ItemSystem.CollectiblesLimit";

        public const string AttributeSpawnPoints = "ItemSystem.SpawnPoints";

        public const string AttributeTimerRangeMax = "ItemSystem.TimerRangeMax";

        public const string AttributeTimerRangeMin = "ItemSystem.TimerRangeMin";

        public const List<Vector2F> DefaultSpawnPoints = null;

        #endregion

        #region Fields

        /// <summary>
        /// False until BattleStarted or GameStarted arrives; nothing in this class sets it back to
        /// false, so spawning continues from then on.
        /// </summary>
        private bool active;

        /// <summary>
        /// Seconds left until the next spawn check, drawn between TimerRangeMin and TimerRangeMax.
        /// </summary>
        private float respawnCountdown;

        #endregion

        #region Properties

        [InspectorInt(AttributeCollectiblesLimit, Default = 5)]
        public int CollectiblesLimit { get; set; }

        [InspectorVector(AttributeSpawnPoints, Default = DefaultSpawnPoints, Description = "Spawn Points")]
        public List<Vector2F> SpawnPoints { get; set; }

        [InspectorFloat(AttributeTimerRangeMax, Default = 10)]
        public float TimerRangeMax { get; set; }

        [InspectorFloat(AttributeTimerRangeMin, Default = 5)]
        public float TimerRangeMin { get; set; }

        #endregion

        #region Public Methods and Operators

        public override void Init(IAttributeTable configuration)
        {
            base.Init(configuration);
            // The first countdown is drawn in Init, so the first spawn check waits one full random
            // interval once active is set.
            this.ResetRespawnCountdown();
            this.Game.EventManager.RegisterListener(EpicEvent.CollisionEnter, this.OnCollisionEnter);
            // Both events turn spawning on; if either arrives again, nothing changes.
            this.Game.EventManager.RegisterListener(EpicEvent.BattleStarted, this.OnLevelStarted);
            this.Game.EventManager.RegisterListener(FrameworkEventType.GameStarted, this.OnLevelStarted);
            this.Game.EventManager.RegisterListener(EpicEvent.LeftScreen, this.OnLeftScreen);
        }

        public override void UpdateSystem(float dt)
        {
            if (!this.active)
            {
                return;
            }

            base.UpdateSystem(dt);

            // For example, a countdown of 0.3 with dt 0.5 becomes -0.2, so the check runs this
            // frame.
            this.respawnCountdown -= dt;
            if (this.respawnCountdown <= 0)
            {
                // Counts entities that have a CollectibleComponent; with the default limit of 5
                // and five items already out, nothing spawns, but the timer still restarts.
                if (this.Game.EntityManager.EntitiesWithComponent(typeof(CollectibleComponent)).Count()
                    < this.CollectiblesLimit)
                {
                    this.SpawnItem();
                }

                this.ResetRespawnCountdown();
            }
        }

        #endregion

        #region Methods

        private void Collect(CollectorComponent collector, CollectibleComponent collectible, int collectibleId)
        {
            // Overwrites any weapon blueprint the collector already held.
            collector.WeaponBlueprintId = collectible.BlueprintId;
            this.Game.EntityManager.RemoveEntity(collectibleId);
        }

        private void OnCollisionEnter(Event e)
        {
            var eventData = e.EventData as CollisionEnterData;
            int collectibleId, collectorId;
            CollectorComponent collectorComponent;
            CollectibleComponent collectibleComponent;
            // GetEntityComponents supplies the collectible's id and both components only when it
            // reports a match; otherwise nothing is collected.
            if (this.Game.EntityManager.GetEntityComponents(eventData, out collectibleId, out collectorId,
                out collectibleComponent, out collectorComponent))
            {
                this.Collect(collectorComponent, collectibleComponent, collectibleId);
            }
        }

        private void OnLevelStarted(Event e)
        {
            this.active = true;
        }

        private void ResetRespawnCountdown()
        {
            // For example, with the defaults 5 and 10, the next check comes between 5 and 10
            // seconds later.
            this.respawnCountdown = (float)RandomUtils.RangeDouble(this.TimerRangeMin, this.TimerRangeMax);
        }

        private void SpawnItem()
        {
            // Picks one of the configured spawn points at random for the new item.
            var position = this.SpawnPoints.RandomItem();
            var initData = new AttributeTable
            {
                {PositionComponent.AttributeInitialPositionX, position.X},
                {PositionComponent.AttributeInitialPositionY, position.Y}
            };
            // One of three item blueprints is chosen, each with equal chance.
            string[] items = { "Item01", "Item02", "Item03" };
            var rnd = new System.Random();
            var randomIndex = rnd.Next(items.Length);
            string item = items[randomIndex];
            GameBlueprintUtils.CreateEntity(this.Game, item, initData);
        }
        private void OnLeftScreen(Event e)
        {
            // A direct cast, so the LeftScreen payload must be an EntityEventData.
            var eventData = (EntityEventData) e.EventData;
            var collectibleComponent = this.Game.EntityManager.GetComponent<CollectibleComponent>(eventData.EntityId);

            // Do nothing if the entity is no collectible.
            if (collectibleComponent == null)
            {
                return;
            }

            // Removing the item also frees a place under CollectiblesLimit for a later spawn.
            this.Game.EntityManager.RemoveEntity(eventData.EntityId);
        }

        #endregion
    }
}
