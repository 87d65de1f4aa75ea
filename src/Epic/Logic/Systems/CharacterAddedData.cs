/*
 * Queued by CharacterSystem for each character it creates; ScoreSystem records its EntityId, and
 * PlayerIndex matches the value put into the InputComponent.
 */
using Slash.GameBase.Events;

namespace Epic.Logic.Systems
{
    public class CharacterAddedData : EntityEventData
    {
        #region Properties

        public int PlayerIndex { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}, PlayerIndex: {1}", base.ToString(), this.PlayerIndex);
        }
    }
}
