/*
 * Carries an entity's current and maximum health after a change, as AbyssSystem queues it;
 * ToString adds both values to the base text.
 */
using Slash.GameBase.Events;

namespace Epic.Logic.Events
{
    public class HealthChangedData : EntityEventData
    {
        #region Properties

        public float Health { get; set; }

        public float MaxHealth { get; set; }

        #endregion

        #region Methods

        public override string ToString()
        {
            return string.Format("{0}, Health: {1}, MaxHealth: {2}", base.ToString(), this.Health, this.MaxHealth);
        }

        #endregion
    }
}
