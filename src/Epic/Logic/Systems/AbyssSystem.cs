/*
 * Penalizes entities that leave the screen. Thrown entities are removed, and damagable ones lose
 * 10 health while a HealthChanged event is queued. The two checks run one after the other on the
 * same entity id.
 */
using Epic.Logic.Components;
using Epic.Logic.Events;
using Slash.Collections.AttributeTables;
using Slash.GameBase.Events;
using Slash.GameBase.Inspector.Attributes;
using Slash.GameBase.Systems;

namespace Epic.Logic.Systems
{
    [InspectorType]
    public class AbyssSystem : SystemBase
    {
        public override void Init(IAttributeTable configuration)
        {
            base.Init(configuration);

            this.Game.EventManager.RegisterListener(EpicEvent.LeftScreen, this.OnLeftScreen);
        }

        private void OnLeftScreen(Event e)
        {
            var eventData = e.EventData as EntityEventData;
            // A thrown entity is removed here, but the damagable lookup below still runs on the
            // same id.
            var thrownComponent = this.Game.EntityManager.GetComponent<ThrownComponent>(eventData.EntityId);

            if (thrownComponent != null)
            {
                this.Game.EntityManager.RemoveEntity(eventData.EntityId);
            }

            var damagableComponent = this.Game.EntityManager.GetComponent<DamagableComponent>(eventData.EntityId);

            if (damagableComponent != null)
            {
                // For example, Health 100 becomes 90, and the event reports it against
                // MaximumHealth.
                damagableComponent.Health -= 10;
                this.Game.EventManager.QueueEvent(EpicEvent.HealthChanged, new HealthChangedData()
                {
                    EntityId = eventData.EntityId,
                    Health = damagableComponent.Health,
                    MaxHealth = damagableComponent.MaximumHealth
                });
            }
        }
    }
}
