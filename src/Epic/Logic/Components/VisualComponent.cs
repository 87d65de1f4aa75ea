/*
 * Stores an entity's tint color and sprite name for display, both exposed as inspector attributes.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;
using Slash.Math.Algebra.Vectors;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    public class VisualComponent : IEntityComponent
    {
        #region Constants

        #region Public Fields

        /// <summary>
        /// CharacterSystem sets the color key to give each player its shuffled color.
        /// </summary>
        public const string AttributeColor = "VisualComponent.Color";
        public const string AttributeSprite = "VisualComponent.Sprite";

        #endregion

        #region Public Fields

        /// <summary>
        /// A const of a reference type can only be null in C#, so the color has no non-null
        /// default.
        /// </summary>
        public const Vector3I DefaultColor = null;
        public const string DefaultSprite = "";

        #endregion

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Sets the same values as the declared defaults, so a new instance starts with no color
        /// and an empty sprite name.
        /// </summary>
        public VisualComponent()
        {
            Sprite = string.Empty;
            Color = null;
        }

        #endregion

        #region Properties

        [InspectorVector(AttributeColor, Description = "Color", Default = DefaultColor)]
        public Vector3I Color { get; set; }

        [InspectorString(AttributeSprite, Default = DefaultSprite, Description = "Sprite.")]
        public string Sprite { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
