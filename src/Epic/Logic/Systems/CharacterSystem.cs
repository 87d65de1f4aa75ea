/*
 * Spawns the two player characters when the game starts and handles what happens to them
 * afterwards. OnGameStarted shuffles the configured spawn points and colors and creates one
 * character per player index through CreateCharacter. CreateCharacter builds each character from
 * the character blueprint with per-player values and queues CharacterAdded. Destroyed entities
 * that have an InputComponent are reported as PlayerKilled, and players that leave the screen are
 * sent back to a random spawn point through a SetPlayerPosition event.
 */
using System.Collections.Generic;
using Assets.Logic.Events;
using Epic.Logic.Components;
using Epic.Logic.Core;
using Epic.Logic.Events;
using Slash.Collections.AttributeTables;
using Slash.Collections.Utils;
using Slash.GameBase.Components;
using Slash.GameBase.Events;
using Slash.GameBase.Inspector.Attributes;
using Slash.GameBase.Systems;
using Slash.GameBase.Utils;
using Slash.Math.Algebra.Vectors;

namespace Epic.Logic.Systems
{
    [InspectorType]
    public class CharacterSystem : SystemBase
    {
        #region Constants

        /// <summary>
        /// Blueprint id that every character is created from; the default is Character01.
        /// </summary>
        public const string AttributeCharacterBlueprint = "CharacterSystem.CharacterBlueprint";

        public const string AttributeColors = "CharacterSystem.Colors";

        public const string AttributeSpawnPoints = "CharacterSystem.SpawnPoints";

        public const string DefaultCharacterBlueprint = "Character01";

        /// <summary>
        /// A const of a reference type can only be null in C#, so neither list has a usable default
        /// here; OnGameStarted needs both Colors and SpawnPoints to hold at least one entry.
        /// </summary>
        public const List<Vector3I> DefaultColors = null;

        public const List<Vector2F> DefaultSpawnPoints = null;

        #endregion

        #region Properties

        [InspectorBlueprint(AttributeCharacterBlueprint, Default = DefaultCharacterBlueprint,
            Description = "Character Blueprint")]
        public string CharacterBlueprint { get; set; }

        [InspectorVector(AttributeColors, Default = DefaultColors, Description = "Colors")]
        public List<Vector3I> Colors { get; set; }

        [InspectorVector(AttributeSpawnPoints, Default = DefaultSpawnPoints, Description = "Spawn Points", List = true
            )]
        public List<Vector2F> SpawnPoints { get; set; }

        #endregion

        #region Public Methods and Operators

        public override void Init(IAttributeTable configuration)
        {
            base.Init(configuration);
            // GameStarted drives character creation, while DamagableDestroyed and LeftScreen deal
            // with characters already in play.
            this.Game.EventManager.RegisterListener(FrameworkEventType.GameStarted, this.OnGameStarted);
            this.Game.EventManager.RegisterListener(EpicEvent.DamagableDestroyed, this.OnDamagableDestroyed);
            this.Game.EventManager.RegisterListener(EpicEvent.LeftScreen, this.OnLeftScreen);
        }

        #endregion

        #region Methods

        private void CreateCharacter(int playerIndex, Vector2F position, Vector3I color)
        {
            // Per-character values handed to the blueprint: spawn position, player index, a circle
            // collider of radius 1.2 moved 0.8 down on Y, and the player's color.
            var initData = new AttributeTable
            {
                {PositionComponent.AttributeInitialPositionX, position.X},
                {PositionComponent.AttributeInitialPositionY, position.Y},
                {InputComponent.AttributePlayerIndex, playerIndex},
                {CollisionComponent.AttributeType, ColliderType.CircleCollider},
                {CollisionComponent.AttributeRadius, 1.2f},
                {CollisionComponent.AttributeCenterY, -0.8f},
                {VisualComponent.AttributeColor, color}
            };
            int entityId = GameBlueprintUtils.CreateEntity(this.Game, this.CharacterBlueprint, initData);

            // ScoreSystem records this entity id as a battle participant.
            this.Game.EventManager.QueueEvent(EpicEvent.CharacterAdded, new CharacterAddedData
            {
                EntityId = entityId,
                PlayerIndex = playerIndex
            });
        }

        private void OnDamagableDestroyed(Event e)
        {
            var eventData = (DamagableDestroyedData)e.EventData;
            // Having an InputComponent is what marks the destroyed entity as a player; other
            // destroyed entities raise no event here.
            var inputComponent = (InputComponent)this.Game.EntityManager.GetComponent(eventData.EntityId, typeof(InputComponent));

            // Player has input, so it's a player.
            if (inputComponent != null)
            {
                this.Game.EventManager.QueueEvent(EpicEvent.PlayerKilled, new EntityEventData
                                                                          {
                                                                              EntityId = eventData.EntityId
                                                                          });
            }
        }

        private void OnGameStarted(Event e)
        {
            // Shuffling first lets each game hand out spawn points and colors in a different
            // order, and the two players get different entries whenever a list has at least two.
            List<Vector2F> spawnPoints = this.SpawnPoints.ToRandomOrder();
            List<Vector3I> colors = this.Colors.ToRandomOrder();

            // Create one character for each player index.
            for (var i = 0; i < 2; i++)
            {
                // The player count is fixed at two. The modulo reuses entries when a list is
                // shorter; for example, with one spawn point both players start at spawnPoints[0].
                this.CreateCharacter(i, spawnPoints[i % spawnPoints.Count], colors[i % colors.Count]);
            }
        }

        private void OnLeftScreen(Event e)
        {
            var eventData = e.EventData as EntityEventData;
            // Entities without input that leave the screen are handled by AbyssSystem and
            // ItemSystem instead.
            var inputComponent = this.Game.EntityManager.GetComponent<InputComponent>(eventData.EntityId);
            
            // Do nothing if the entity has no input component, then it's no player.
            if (inputComponent == null)
            {
                return;
            }

            // The first element of a fresh shuffle is a random spawn point. The position is only
            // requested through the event; it is not written to the entity here.
            var positionData = new SetPlayerPositionData()
            {
                EntityId = eventData.EntityId,
                NewPosition = this.SpawnPoints.ToRandomOrder()[0],
            };

            this.Game.EventManager.QueueEvent(EpicEvent.SetPlayerPosition, positionData);

        }

        #endregion
    }
}
