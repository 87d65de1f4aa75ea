/*
 * Drives the game logic headless: each test starts an EpicGame with fixed spawn points and
 * colours, queues input, collision and screen events, and calls Update so the queued events are
 * processed. Update is the only source of progress, so every helper that queues an event calls
 * Update right after it. The events the game raises are gathered in one list, and the tests
 * inspect them together with the entities and components they find through the EntityManager.
 * Tests run one at a time because of the assembly attribute.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Logic.Events;
using Epic.Logic.Components;
using Epic.Logic.Core;
using Epic.Logic.Events;
using Epic.Logic.Systems;
using Slash.Collections.AttributeTables;
using Slash.GameBase;
using Slash.GameBase.Events;
using Slash.GameBase.Utils;
using Slash.Math.Algebra.Vectors;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game logic through EpicGame with the shipped blueprints.
/// </summary>
public class LogicTests
{
    /// <summary>
    /// Two spawn points, one per player, 10 units apart; the respawn test expects a point from this
    /// list.
    /// </summary>
    private static readonly List<Vector2F> CharacterPoints = new List<Vector2F> { new Vector2F(-5, 0), new Vector2F(5, 0) };

    /// <summary>
    /// RGB on a 0 to 255 scale: red and blue, one per player.
    /// </summary>
    private static readonly List<Vector3I> Colors = new List<Vector3I> { new Vector3I(255, 0, 0), new Vector3I(0, 0, 255) };

    private readonly List<Event> events = new List<Event>();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh game and a fresh event
    /// list.
    /// </summary>
    private readonly EpicGame game = new EpicGame { Blueprints = Blueprint.Load("Data/Blueprints.json") };

    [Fact]
    public void BattleStartMakesTwoPlayersAtConfiguredPointsWithConfiguredColours()
    {
        this.Start();

        var added = this.Events<CharacterAddedData>(EpicEvent.CharacterAdded);
        Assert.Equal(new[] { 0, 1 }, added.Select(a => a.PlayerIndex));
        Assert.Equal(added.Select(a => a.EntityId), new[] { this.Player(0), this.Player(1) });
        // Both sides are sorted by X because the test does not fix which player gets which point,
        // only that the two points are used.
        Assert.Equal(CharacterPoints.OrderBy(p => p.X), added.Select(a => this.Component<PositionComponent>(a.EntityId).Position).OrderBy(p => p.X));
        Assert.Equal(Colors.OrderBy(c => c.X), added.Select(a => this.Component<VisualComponent>(a.EntityId).Color).OrderBy(c => c.X));
        Assert.Equal(ColliderType.CircleCollider, this.Component<CollisionComponent>(this.Player(0)).Type);
        Assert.Equal("Character01", this.Component<VisualComponent>(this.Player(0)).Sprite);
    }

    [Fact]
    public void ItemsSpawnOnTheTimerUpToTheLimitAndGoWhenPickedUpOrLost()
    {
        // Setting min and max to 1 makes an item due after one second of game time, and the limit
        // allows at most two items at once.
        this.Start(new AttributeTable { { "ItemSystem.TimerRangeMin", 1 }, { "ItemSystem.TimerRangeMax", 1 }, { "ItemSystem.CollectiblesLimit", 2 } });

        // 0.9 s have passed, which is short of the 1 s timer.
        this.game.Update(0.9f);
        Assert.Empty(this.Entities<CollectibleComponent>());
        // The total is now 1.1 s, which passes the timer, so exactly one item is expected, at the
        // only item spawn point (0, 4).
        this.game.Update(0.2f);
        var item = Assert.Single(this.Entities<CollectibleComponent>());
        Assert.Equal(new Vector2F(0, 4), this.Component<PositionComponent>(item).Position);
        // Two more 1.1 s steps could spawn two more items, but the limit of 2 keeps the count at
        // 2.
        this.game.Update(1.1f);
        this.game.Update(1.1f);
        Assert.Equal(2, this.Entities<CollectibleComponent>().Count());

        var weapon = this.Component<CollectibleComponent>(item).BlueprintId;
        Assert.Contains(weapon, new[] { "Banana", "Rock", "Bomb" });
        // A pickup is expected to give the player the item's blueprint as its weapon and to remove
        // the item.
        this.Collide(this.Player(0), item);
        Assert.Equal(weapon, this.Component<CollectorComponent>(this.Player(0)).WeaponBlueprintId);
        Assert.DoesNotContain(item, this.Entities<CollectibleComponent>());

        // The item that remains leaves through the screen edge, which takes it away too.
        this.LeaveScreen(this.Entities<CollectibleComponent>().Single());
        Assert.Empty(this.Entities<CollectibleComponent>());
    }

    [Fact]
    public void AThrownWeaponHitsOnceSparesItsThrowerAndTheKillEndsTheBattle()
    {
        this.Start();
        int thrower = this.Player(0), target = this.Player(1);
        // Looking straight up, so the throw direction is expected to be (0, 1), starting from the
        // thrower's position.
        this.Component<PositionComponent>(thrower).LookDirection = new Vector2F(0, 1);
        var weapon = this.Throw(thrower, "Bomb");
        Assert.Equal(new Vector2F(0, 1), this.Component<ThrownComponent>(weapon).Direction);
        Assert.Equal(this.Component<PositionComponent>(thrower).Position, this.Component<PositionComponent>(weapon).Position);

        // A hit on the thrower itself does no damage and leaves the weapon in play.
        this.Collide(weapon, thrower);
        Assert.Equal(100, this.Component<DamagableComponent>(thrower).Health);
        Assert.Contains(weapon, this.Entities<ThrownComponent>());

        // The factor scales the damage this target takes.
        this.Component<DamagableComponent>(target).DamageFactor = 0.5f;
        this.Collide(weapon, target);
        // With a factor of 0.5 the expected loss is 25, taking 100 to 75, and this first hit
        // removes the weapon.
        Assert.Equal(75, this.Component<DamagableComponent>(target).Health);
        var changed = Assert.Single(this.Events<HealthChangedData>(EpicEvent.HealthChanged));
        Assert.Equal((target, 75f, 100f), (changed.EntityId, changed.Health, changed.MaxHealth));
        Assert.Empty(this.Entities<ThrownComponent>());
        Assert.Equal("Bomb", this.Component<CollectorComponent>(thrower).WeaponBlueprintId);

        // Doubling the factor makes the next bomb take the remaining 75 health, which destroys the
        // target.
        this.Component<DamagableComponent>(target).DamageFactor = 2;
        this.Collide(this.Throw(thrower, "Bomb"), target);
        Assert.True(this.Component<DamagableComponent>(target).Destroyed);
        var ended = Assert.Single(this.Events<BattleEndedData>(EpicEvent.BattleEnded));
        // The winner reported is the thrower, player index 0.
        Assert.Equal((thrower, 0), (ended.EntityId, ended.WinnerPlayerIndex));
    }

    [Fact]
    public void LeavingTheScreenRemovesAThrownWeaponAndCostsAPlayerTenAndARespawn()
    {
        this.Start();
        var player = this.Player(1);
        // A thrown weapon is simply removed when it leaves the screen.
        this.LeaveScreen(this.Throw(player, "Banana"));
        Assert.Empty(this.Entities<ThrownComponent>());

        // A player leaving the screen loses 10 health (100 to 90) and gets one respawn at a
        // configured point.
        this.LeaveScreen(player);
        Assert.Equal(90, this.Component<DamagableComponent>(player).Health);
        var respawn = Assert.Single(this.Events<SetPlayerPositionData>(EpicEvent.SetPlayerPosition));
        Assert.Equal(player, respawn.EntityId);
        Assert.Contains(respawn.NewPosition, CharacterPoints);
    }

    [Fact]
    public void AnUnknownBlueprintIsAnErrorThatNamesIt()
    {
        this.Start();
        // The error is expected to name the unknown blueprint.
        var error = Assert.Throws<KeyNotFoundException>(() => GameBlueprintUtils.CreateEntity(this.game, "Item99", null));
        Assert.Contains("Item99", error.Message);
    }

    [Fact]
    public void WithoutAWeaponNothingIsThrown()
    {
        this.Start();
        // No WeaponBlueprintId was set, so the throw input has nothing to create.
        this.game.EventManager.QueueEvent(EpicEvent.InputWeaponStart, new InputReceivedData { EntityId = this.Player(0) });
        this.game.Update(0);
        Assert.Empty(this.Entities<ThrownComponent>());
    }

    private void Start(AttributeTable configuration = null)
    {
        configuration = configuration ?? new AttributeTable();
        // Spawn points and colours are added to any table the caller passes, so a test only
        // supplies the keys it changes.
        configuration.Add("CharacterSystem.SpawnPoints", CharacterPoints);
        configuration.Add("CharacterSystem.Colors", Colors);
        configuration.Add("ItemSystem.SpawnPoints", new List<Vector2F> { new Vector2F(0, 4) });
        this.game.StartGame(configuration);
        // Listeners are registered after StartGame but before Update(0), the call that then
        // processes the events StartGame queued.
        foreach (var eventType in new[] { EpicEvent.CharacterAdded, EpicEvent.HealthChanged, EpicEvent.BattleEnded, EpicEvent.SetPlayerPosition })
        {
            this.game.EventManager.RegisterListener(eventType, this.events.Add);
        }
        this.game.Update(0);
    }

    private int Throw(int thrower, string weapon)
    {
        this.Component<CollectorComponent>(thrower).WeaponBlueprintId = weapon;
        this.game.EventManager.QueueEvent(EpicEvent.InputWeaponStart, new InputReceivedData { EntityId = thrower });
        this.game.Update(0);
        // The highest id among the thrown entities is taken to be the one just made.
        return this.Entities<ThrownComponent>().Max();
    }

    /// <summary>
    /// Both objects of a contact report it, as CollisionBehaviour does.
    /// </summary>
    private void Collide(int first, int second)
    {
        this.game.EventManager.QueueEvent(EpicEvent.CollisionEnter, new CollisionEnterData { First = first, Second = second });
        this.game.EventManager.QueueEvent(EpicEvent.CollisionEnter, new CollisionEnterData { First = second, Second = first });
        this.game.Update(0);
    }

    private void LeaveScreen(int entityId)
    {
        this.game.EventManager.QueueEvent(EpicEvent.LeftScreen, new EntityEventData { EntityId = entityId });
        this.game.Update(0);
    }

    private List<T> Events<T>(EpicEvent eventType)
    {
        // The cast throws if an event of this type carries data of another class.
        return this.events.Where(e => e.EventType.Equals(eventType)).Select(e => (T)e.EventData).ToList();
    }

    private IEnumerable<int> Entities<T>()
    {
        return this.game.EntityManager.EntitiesWithComponent(typeof(T));
    }

    private T Component<T>(int entityId) where T : class
    {
        return this.game.EntityManager.GetComponent<T>(entityId);
    }

    private int Player(int playerIndex)
    {
        // Single throws unless exactly one input entity has that player index.
        return this.Entities<InputComponent>().Single(id => this.Component<InputComponent>(id).PlayerIndex == playerIndex);
    }
}
