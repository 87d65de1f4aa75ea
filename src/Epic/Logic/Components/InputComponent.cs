/*
 * Ties an entity to a player index. CharacterSystem sets it to 0 or 1 at creation and treats its
 * presence as marking a player, and ScoreSystem reads it to name the winner.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorType]
    public class InputComponent : IEntityComponent
    {
        #region Constants

        public const string AttributePlayerIndex = "InputComponent.PlayerIndex";

        public const int DefaultPlayerIndex = 0;

        #endregion

        #region Properties

        [InspectorInt(AttributePlayerIndex, Default = DefaultPlayerIndex, Description = "PlayerIndex")]
        public int PlayerIndex { get; set; }

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
