/*
 * Holds an entity's position and facing. Only the initial coordinates are inspector attributes.
 * InitComponent turns them into Position, faces the entity along +X and starts it at rest.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;
using Slash.Math.Algebra.Vectors;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    public class PositionComponent : IEntityComponent
    {
        #region Constants

        public const string AttributeInitialPositionX = "PositionComponent.InitialPositionX";

        public const string AttributeInitialPositionY = "PositionComponent.InitialPositionY";

        public const float DefaultInitialPositionX = 0f;

        public const float DefaultInitialPositionY = 0f;

        #endregion

        #region Properties

        /// <summary>
        /// CharacterSystem passes spawn coordinates through the initial-position attributes, not
        /// through this property.
        /// </summary>
        public Vector2F Position { get; set; }

        public Vector2F MovementDirection { get; set; }

        public Vector2F LookDirection { get; set; }

        [InspectorFloat(AttributeInitialPositionX, Description = "Initial Position X.", Default = DefaultInitialPositionX
            )]
        public float InitialPositionX { get; set; }

        [InspectorFloat(AttributeInitialPositionY, Description = "Initial position Y.", Default = DefaultInitialPositionY
            )]
        public float InitialPositionY { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
            // InitialPositionX and InitialPositionY must already be set when this runs; for
            // example, 3 and -2 give Position (3, -2).
            this.Position = new Vector2F(this.InitialPositionX, this.InitialPositionY);
            this.LookDirection = Vector2F.UnitX;
            this.MovementDirection = Vector2F.Zero;
        }

        #endregion
    }
}
