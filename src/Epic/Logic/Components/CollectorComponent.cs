/*
 * Holds the weapon blueprint id an entity has picked up; ItemSystem overwrites it with the
 * collectible's BlueprintId on collision, replacing any earlier one.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    internal class CollectorComponent : IEntityComponent
    {
        #region Properties

        public string WeaponBlueprintId { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
