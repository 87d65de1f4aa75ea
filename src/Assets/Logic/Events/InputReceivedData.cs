/*
 * Two event payloads: one names a player index, the other a new position, which CharacterSystem
 * queues to send a player back to a spawn point after it leaves the screen.
 */
using Slash.GameBase.Events;
using Slash.Math.Algebra.Vectors;

namespace Assets.Logic.Events
{
    public class InputReceivedData : EntityEventData
    {
        #region Properties

        public int PlayerIndex { get; set; }

        #endregion

        #region Public Methods and Operators

        public override string ToString()
        {
            // Unlike the position payload, this prints only the player index and leaves out the
            // base text.
            return string.Format("Player: {0}", this.PlayerIndex);
        }

        #endregion
    }

    public class SetPlayerPositionData : EntityEventData
    {
        #region Properties

        public Vector2F NewPosition { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}, NewPosition: {1}", base.ToString(), this.NewPosition);
        }
    }
}
