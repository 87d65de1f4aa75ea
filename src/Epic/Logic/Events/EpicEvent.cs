/*
 * Names the game's event types: collision and leaving the screen, battle start and end, start and
 * end pairs for jump, fire and weapon input, menu navigation input, and player, health and
 * character changes.
 */
namespace Epic.Logic.Events
{
    public enum EpicEvent
    {
        CollisionEnter,

        LeftScreen,

        BattleStarted,

        BattleEnded,

        InputJumpStart,

        InputJumpEnd,

        InputFireStart,

        InputFireEnd,

        InputWeaponStart,

        InputWeaponEnd,

        InputDoubleJump,

        InputCollectItem,

        InputMenuUp,

        InputMenuDown,

        InputMenuLeft,

        InputMenuRight,

        InputMenuAccept,

        InputMenuCancel,

        SetPlayerPosition,

        DamagableDestroyed,

        PlayerKilled,

        HealthChanged,

        CharacterAdded
    }
}
