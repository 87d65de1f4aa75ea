/*
 * Tracks the characters in a battle and declares a winner once only one is left alive.
 * CharacterAdded events record entity ids and PlayerKilled events record deaths. After each death
 * the survivors are worked out again, and exactly one survivor triggers BattleEnded with its
 * entity id and player index, which OnBattleEnded only logs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.Events;
using Epic.Logic.Components;
using Epic.Logic.Events;
using Slash.Collections.AttributeTables;
using Slash.GameBase.Events;
using Slash.GameBase.Systems;

namespace Epic.Logic.Systems
{
    public class ScoreSystem : SystemBase
    {
        #region Fields

        /// <summary>
        /// Entity ids of every character added, in arrival order; filled only by OnCharacterAdded.
        /// </summary>
        private List<int> characters;

        private List<int> killedCharacters;

        #endregion

        #region Public Methods and Operators

        public override void Init(IAttributeTable configuration)
        {
            base.Init(configuration);
            this.characters = new List<int>();
            this.killedCharacters = new List<int>();
            this.Game.EventManager.RegisterListener(EpicEvent.CharacterAdded, this.OnCharacterAdded);
            this.Game.EventManager.RegisterListener(EpicEvent.PlayerKilled, this.OnPlayerKilled);
            this.Game.EventManager.RegisterListener(EpicEvent.BattleEnded, this.OnBattleEnded);
        }

        #endregion

        #region Methods

        private void OnBattleEnded(Event e)
        {
            this.Game.Log.Info("Game ended!");
        }

        private void OnCharacterAdded(Event e)
        {
            var eventData = (CharacterAddedData)e.EventData;
            this.characters.Add(eventData.EntityId);
        }

        private void OnPlayerKilled(Event e)
        {
            var eventData = (EntityEventData)e.EventData;
            this.killedCharacters.Add(eventData.EntityId);
            // Except gives distinct survivors, so a character reported killed twice counts once.
            // For example, characters 4 and 7 with 7 killed leaves [4].
            var notKilled = this.characters.Except(this.killedCharacters).ToList();
            // Zero survivors or more than one end the handler without queuing an event.
            if (notKilled.Count() != 1)
            {
                return;
            }
            int winnerEntityId = notKilled.First();
            // The winner must still have an InputComponent, because its PlayerIndex is read below.
            var winnerInputComponent = this.Game.EntityManager.GetComponent<InputComponent>(winnerEntityId);
            this.Game.EventManager.QueueEvent(EpicEvent.BattleEnded, new BattleEndedData {
                EntityId = winnerEntityId,
                WinnerPlayerIndex = winnerInputComponent.PlayerIndex
            });
        }

        #endregion
    }
}
