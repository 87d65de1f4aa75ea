/*
 * Names a sound clip and whether it loops, both set through inspector attributes; InitComponent
 * reads nothing from the attribute table.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    public class AudibleComponent : IEntityComponent
    {
        #region Properties

        [InspectorString("AudibleComponent.Clip")]
        public string Clip { get; set; }

        [InspectorBool("AudibleComponent.Loop")]
        public bool Loop { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
