/*
 * Payload of CollisionEnter events; ItemSystem uses it to match collectors with collectibles.
 */
using Slash.GameBase.Events;

namespace Epic.Logic.Core
{
    public class CollisionEnterData : Entity2Data
    {
        #region Constructors and Destructors

        #endregion
    }
}
