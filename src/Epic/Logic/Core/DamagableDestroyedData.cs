/*
 * Payload of DamagableDestroyed events; CharacterSystem reads its EntityId to detect killed
 * players.
 */
using Slash.GameBase.Events;

namespace Epic.Logic.Core
{
    public class DamagableDestroyedData : EntityEventData
    {
        #region Constructors and Destructors

        #endregion
    }
}
