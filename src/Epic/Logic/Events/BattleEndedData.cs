/*
 * Queued by ScoreSystem when only one character survives; ToString adds the winner's player index
 * to the base text.
 */
using Slash.GameBase.Events;

namespace Epic.Logic.Events
{
    public class BattleEndedData : EntityEventData
    {
        #region Properties

        public int WinnerPlayerIndex { get; set; }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}, WinnerPlayerIndex: {1}", base.ToString(), this.WinnerPlayerIndex);
        }
    }
}
