/*
 * Marks an entity as thrown, with a direction, speed and starting spin; AbyssSystem removes such
 * entities once they leave the screen.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;
using Slash.Math.Algebra.Vectors;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    internal class ThrownComponent : IEntityComponent
    {
        #region Constants

        #endregion

        #region Properties

        public Vector2F Direction { get; set; }

        [InspectorFloat("ThrownComponent.Speed", Default = 1)]
        public float Speed { get; set; }

        [InspectorFloat("ThrownComponent.InitialSpin", Default = 0)]
        public float InitialSpin { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
            // Direction is not an inspector attribute, so it stays zero until other code assigns
            // it after creation.
            Direction = Vector2F.Zero;
        }

        #endregion
    }
}
