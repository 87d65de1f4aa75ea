/*
 * Describes an entity's collider: its kind, a rectangle size, a circle radius and a center offset.
 * Each one is an inspector float or enum with a declared default, and InitComponent derives
 * nothing from them.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;
using Slash.Math.Algebra.Vectors;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    public class CollisionComponent : IEntityComponent
    {
        #region Constants

        /// <summary>
        /// The key strings are public so other code can put values under them in an attribute
        /// table; CharacterSystem uses the type, radius and center Y keys for each character.
        /// </summary>
        public const string AttributeHeight = "CollisionComponent.Height";

        public const string AttributeWidth = "CollisionComponent.Width";

        public const string AttributeRadius = "CollisionComponent.Radius";

        public const string AttributeCenterX = "CollisionComponent.CenterX";

        public const string AttributeCenterY = "CollisionComponent.CenterY";

        public const string AttributeType = "CollisionComponent.ColliderType";

        /// <summary>
        /// These defaults feed the inspector attributes below: a 100 by 100 size, radius 1.8,
        /// center at the origin and a sprite collider.
        /// </summary>
        public const float DefaultHeight = 100;

        public const float DefaultWidth = 100;

        public const float DefaultRadius = 1.8f;

        public const float DefaultCenterX = 0;

        public const float DefaultCenterY = 0;

        /// <summary>
        /// Characters get CircleCollider instead, with radius 1.2 and CenterY -0.8, as
        /// CharacterSystem sets per entity.
        /// </summary>
        public const ColliderType DefaultColliderType = ColliderType.SpriteCollider;

        #endregion

        #region Properties

        [InspectorFloat(AttributeHeight, Default = DefaultHeight, Description = "Height")]
        public float Height { get; set; }

        [InspectorFloat(AttributeWidth, Default = DefaultWidth, Description = "Width")]
        public float Width { get; set; }

        [InspectorFloat(AttributeRadius, Default = DefaultRadius, Description = "Radius")]
        public float Radius { get; set; }

        [InspectorFloat(AttributeCenterX, Default = DefaultCenterX, Description = "CenterX")]
        public float CenterX { get; set; }

        [InspectorFloat(AttributeCenterY, Default = DefaultCenterY, Description = "CenterY")]
        public float CenterY { get; set; }

        [InspectorEnum(AttributeType, Default = DefaultColliderType, Description = "Type")]
        public ColliderType Type { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing with the table, so none of the collider values is computed when the
        /// component starts.
        /// </summary>
        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
