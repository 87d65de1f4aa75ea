/*
 * Tracks an entity's health against a maximum, both starting at 100, along with a damage
 * multiplier of 1 and a destroyed flag; AbyssSystem subtracts from Health.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    internal class DamagableComponent : IEntityComponent
    {
        #region Fields

        public bool Destroyed;

        public float MaximumHealth = 100.0f;

        public float Health = 100.0f;

        public float DamageFactor = 1.0f;

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
