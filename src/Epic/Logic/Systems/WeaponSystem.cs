/*
 * Turns weapon input into a thrown weapon entity, and turns that weapon's collision with a
 * damagable entity into damage. Init registers both handlers on the game's event manager. The
 * input handler creates an entity from the collector's weapon blueprint at the thrower's position,
 * aims it along the thrower's look direction and records the thrower as its creator. The collision
 * handler uses that creator id to spare the thrower, subtracts damage, queues HealthChanged,
 * removes the weapon, and queues DamagableDestroyed once health reaches zero. The Exploded and
 * Destroyed flags stop a weapon from hitting twice and a destroyed target from taking further
 * damage.
 */
using Epic.Logic.Components;
using Epic.Logic.Core;
using Epic.Logic.Events;
using Slash.Collections.AttributeTables;
using Slash.GameBase.Events;
using Slash.GameBase.Systems;
using Slash.GameBase.Utils;

namespace Epic.Logic.Systems
{
    /// <summary>
    /// Throws the collected weapon on weapon input, and applies a thrown weapon's damage when it
    /// hits a damagable other than its thrower.
    /// </summary>
    public class WeaponSystem : SystemBase
    {
        #region Public Methods and Operators

        public override void Init(IAttributeTable configuration)
        {
            base.Init(configuration);
            this.Game.EventManager.RegisterListener(EpicEvent.InputWeaponStart, this.OnInputWeaponStart);
            this.Game.EventManager.RegisterListener(EpicEvent.CollisionEnter, this.OnCollisionEnter);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The weapon stays held after the throw, until a pickup replaces it.
        /// </summary>
        private void OnInputWeaponStart(Event e)
        {
            // The event must carry EntityEventData; its id is the entity that pressed the weapon
            // input.
            var eventData = (EntityEventData)e.EventData;
            var collectorComponent = this.Game.EntityManager.GetComponent<CollectorComponent>(eventData.EntityId);
            // Entities without a collector, or with no weapon collected yet, ignore the input.
            if (collectorComponent == null || collectorComponent.WeaponBlueprintId == null)
            {
                return;
            }

            var positionComponent = this.Game.EntityManager.GetComponent<PositionComponent>(eventData.EntityId);
            // The thrower's current position becomes the weapon's initial position, passed as init
            // data so it overrides the blueprint's values.
            var initData = new AttributeTable
            {
                {PositionComponent.AttributeInitialPositionX, positionComponent.Position.X},
                {PositionComponent.AttributeInitialPositionY, positionComponent.Position.Y}
            };
            int weaponId = GameBlueprintUtils.CreateEntity(this.Game, collectorComponent.WeaponBlueprintId, initData);

            // The weapon blueprint must contain a ThrownComponent and an ExplosibleComponent; if
            // either is missing, GetComponent gives null and this line throws.
            this.Game.EntityManager.GetComponent<ThrownComponent>(weaponId).Direction = positionComponent.LookDirection;
            // The creator id is what the collision handler compares against, so a weapon cannot
            // damage its own thrower.
            this.Game.EntityManager.GetComponent<ExplosibleComponent>(weaponId).CreatorId = eventData.EntityId;
        }

        /// <summary>
        /// A weapon explodes once, on the first damagable it hits that is not destroyed and did not
        /// throw it.
        /// </summary>
        private void OnCollisionEnter(Event e)
        {
            var eventData = (CollisionEnterData)e.EventData;
            int explosibleId, damagableId;
            ExplosibleComponent explosibleComponent;
            DamagableComponent damagableComponent;
            // Returns false unless one entity of the pair is explosible and the other damagable;
            // explosibleId is the one holding explosibleComponent.
            if (!this.Game.EntityManager.GetEntityComponents(eventData, out explosibleId, out damagableId,
                out explosibleComponent, out damagableComponent))
            {
                return;
            }

            // Three cases skip the hit: the weapon has already exploded, the target is already
            // destroyed, or the target is the thrower.
            if (explosibleComponent.Exploded || damagableComponent.Destroyed || explosibleComponent.CreatorId == damagableId)
            {
                return;
            }

            // For example, with Damage 10 and DamageFactor 0.5, health goes from 100 to 95.
            damagableComponent.Health -= explosibleComponent.Damage * damagableComponent.DamageFactor;
            // Queued rather than sent, so listeners receive it when events are next processed,
            // carrying the health as it stands now.
            this.Game.EventManager.QueueEvent(EpicEvent.HealthChanged, new HealthChangedData
            {
                EntityId = damagableId,
                Health = damagableComponent.Health,
                MaxHealth = damagableComponent.MaximumHealth
            });

            // The flag stays on the component, so any later collision that still reaches this
            // component is skipped by the check above.
            explosibleComponent.Exploded = true;
            this.Game.EntityManager.RemoveEntity(explosibleId);

            // The comparison is <= so a hit that lands exactly on zero also destroys; for example,
            // 5 health and 5 damage gives 0, and the target is destroyed.
            if (damagableComponent.Health <= 0)
            {
                damagableComponent.Destroyed = true;
                this.Game.EventManager.QueueEvent(EpicEvent.DamagableDestroyed, new DamagableDestroyedData
                {
                    EntityId = damagableId
                });
            }
        }

        #endregion
    }
}
