/*
 * Adds the item, character, weapon, score and abyss systems to the game in that order, after the
 * base setup.
 */
using Epic.Logic.Systems;
using Slash.GameBase;

namespace Epic.Logic.Core
{
    public class EpicGame : Game
    {
        public override void InitGame()
        {
            base.InitGame();
            this.AddSystem<ItemSystem>();
            this.AddSystem<CharacterSystem>();
            this.AddSystem<WeaponSystem>();
            this.AddSystem<ScoreSystem>();
            this.AddSystem<AbyssSystem>();
        }
    }
}
