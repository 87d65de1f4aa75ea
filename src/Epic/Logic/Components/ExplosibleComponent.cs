/*
 * Holds the damage an explosion deals, with an inspector default of 1, plus plain fields for
 * whether it has exploded and the id of its creator.
 */
using Slash.Collections.AttributeTables;
using Slash.GameBase.Components;
using Slash.GameBase.Inspector.Attributes;

namespace Epic.Logic.Components
{
    [InspectorComponent]
    internal class ExplosibleComponent : IEntityComponent
    {
        #region Constants

        #endregion

        #region Properties

        [InspectorFloat("Explosible.Damage", Default = 1)]
        public float Damage { get; set; }

        #endregion

        #region Public Fields

        /// <summary>
        /// These fields carry no inspector attributes, so they start at false and 0.
        /// </summary>
        public bool Exploded;
        public int CreatorId;

        #endregion

        #region Methods

        public void InitComponent(IAttributeTable attributeTable)
        {
        }

        #endregion
    }
}
