/*
 * Marks a pickup and names the blueprint it grants; ItemSystem copies BlueprintId to the
 * collector, counts these entities against its limit and removes them off screen.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    internal class CollectibleComponent : IEntityComponent
    {
        #region Properties

        [InspectorString("CollectibleComponent.BlueprintId")]
        public string BlueprintId { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
