/*
 * Loads the example's scenes in the Host player loop and checks menu, credits and battle behaviour
 * through simulated input, contacts and frames of 0.02 s. The stubs print played clips, animator
 * triggers and scene loads to the console, so the constructor redirects Console to a StringWriter
 * and tests match that text with regular expressions. Dispose puts the real console back after
 * each test. The static helpers find players, health bars and thrown weapons by scanning
 * Host.Objects.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Game.Input;
using Assets.Scripts.Game.Physics;
using Assets.Scripts.Menu;
using Epic.Logic.Components;
using Epic.Logic.Core;
using Epic.Unity.Game.Input;
using Epic.Unity.Game.Sounds;
using Epic.Unity.Game.Visual;
using Slash.Collections.AttributeTables;
using Slash.GameBase.Utils;
using Slash.Unity.Common.Core;
using UnityEngine;
using Xunit;

/// <summary>
/// The behaviours in play on the example's scenes.
/// </summary>
public class SceneTests : IDisposable
{
    private readonly TextWriter console = Console.Out;

    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Registering the scenes makes them available to Application.LoadLevel by name.
    /// </summary>
    public SceneTests()
    {
        Scenes.Register();
        Console.SetOut(this.output);
    }

    public void Dispose()
    {
        Console.SetOut(this.console);
    }

    [Fact]
    public void MenuLogsTheStickHidesTheCursorAndItsButtonsLoadOrQuit()
    {
        Screen.showCursor = true;
        Application.LoadLevel("Menu");
        // The stick goes up for one frame, then down for one frame; the expected output shows UP
        // then DOWN.
        Host.SetAxis("Vertical_0", 1);
        Frames(1);
        Host.SetAxis("Vertical_0", -1);
        Frames(1);
        Host.SetAxis("Vertical_0", 0);
        Assert.False(Screen.showCursor);

        // Calls the button handler by name, as a menu button would.
        UnityEngine.Object.FindObjectOfType<MenuSelectionBehaviour>().SendMessage("OnCredits");
        Assert.Equal("Credits", Application.loadedLevelName);
        Application.LoadLevel("Menu");
        UnityEngine.Object.FindObjectOfType<MenuSelectionBehaviour>().SendMessage("OnQuit");
        Assert.True(Host.QuitRequested);
        UnityEngine.Object.FindObjectOfType<MenuSelectionBehaviour>().SendMessage("OnPlay");
        Assert.Equal("Game", Application.loadedLevelName);
        // (.|\n)* spans any lines between DOWN and Quit; Quit is followed by the chicken clip
        // playing and then the Game scene loading.
        Assert.Matches("UP\nDOWN\n(.|\n)*Quit\nPlaying chicken\nScene Game loaded", this.output.ToString());
    }

    [Fact]
    public void AnyKeyLeavesTheCredits()
    {
        Application.LoadLevel("Credits");
        Frames(1);
        // The key counts only during the next frame, when the credits behaviour can see it.
        Host.AnyKey();
        Frames(1);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void TheScenesSpawnPointsAndColoursReachTheCharacters()
    {
        StartBattle();
        var characters = new[] { Player(0), Player(1) };
        // The scene's spawn points put the two characters at x = -5 and 5.
        Assert.Equal(new[] { -5f, 5f }, characters.Select(c => c.transform.position.x).OrderBy(x => x));
        Assert.Equal(new[] { 0, 255 }, characters.Select(c => c.GetLogicComponent<VisualComponent>().Color.X).OrderBy(r => r));
    }

    [Fact]
    public void EachCharacterObjectGetsItsBehavioursBodyColliderAndTintedSprite()
    {
        StartBattle();
        var character = Player(1);
        Assert.All(new Component[] { character.GetComponent<CollisionBehaviour>(), character.GetComponent<PositionBehaviour>(), character.GetComponent<InputBehaviour>(), character.GetComponent<MoveBehaviour>(), character.GetComponent<AnimationBehaviour>(), character.GetComponent<VisualBehaviour>(), character.rigidbody2D }, Assert.NotNull);
        Assert.Equal(1.2f, character.GetComponent<CircleCollider2D>().radius);
        var color = character.GetLogicComponent<VisualComponent>().Color;
        var sprite = character.GetComponentsInChildren<SpriteRenderer>().Single();
        // The logic colour runs from 0 to 255 and the sprite colour from 0 to 1, so each channel
        // is divided by 255.
        Assert.Equal(new Color(color.X / 255f, color.Y / 255f, color.Z / 255f), sprite.color);
        Assert.Equal("Character01", sprite.sprite.name);
    }

    [Fact]
    public void ButtonsAndStickJumpWalkAndThrow()
    {
        StartBattle();
        var player = Player(0);
        // Jump stays held over 5 frames, 0.1 s in all.
        Host.Press("Jump_0");
        Frames(3);
        Host.Release("Fire1_0");
        Frames(2);
        // After 0.1 s the character is still rising and already above y = 1.
        Assert.True(player.rigidbody2D.velocity.y > 0);
        Assert.True(player.transform.position.y > 1);
        Host.Release("Jump_0");
        Frames(2);
        Assert.Equal(0, player.rigidbody2D.velocity.y);

        // A full left stick for 30 frames (0.6 s) is expected to reach a speed of -10 and to
        // mirror the sprite through a negative x scale.
        Host.SetAxis("Horizontal_0", -1);
        Frames(30);
        Host.SetAxis("Horizontal_0", 0);
        Assert.Equal(-10, player.rigidbody2D.velocity.x);
        Assert.True(player.transform.localScale.x < 0);

        // After walking left the player faces left, so the banana is expected to travel more than
        // 1 unit left in 5 frames.
        var weapon = Throw(0, "Banana");
        var start = weapon.transform.position;
        Frames(5);
        Assert.True(weapon.transform.position.x < start.x - 1);
        Assert.NotEqual(0, weapon.rigidbody2D.angularVelocity);
        // The stub Animator prints the root object's name and the trigger; player 0's object is
        // Entity 1.
        Assert.Contains("Entity 1: IsThrowing", this.output.ToString());
    }

    [Fact]
    public void AHitSetsThatPlayersHealthBar()
    {
        StartBattle();
        Host.Contact(Throw(0, "Rock").gameObject, Player(1).gameObject);
        Frames(1);
        // One rock hit is expected to leave the target's bar at 0.66, to three decimals, while the
        // thrower's bar stays full.
        Assert.Equal(0.66f, Bar(1).value, 3);
        Assert.Equal(1, Bar(0).value);
        Assert.Contains("Entity 2: WasHitted", this.output.ToString());
    }

    [Fact]
    public void TheWinnersSpriteShowsMovementStopsAndAKeyAfterTheCountdownGoesToTheMenu()
    {
        StartBattle();
        // With 10 health left, one banana hit ends the battle.
        Player(1).GetLogicComponent<DamagableComponent>().Health = 10;
        Host.Contact(Throw(0, "Banana").gameObject, Player(1).gameObject);
        Frames(1);
        var sprites = Host.Objects.Select(o => o.GetComponent<UISprite>()).Where(s => s != null).ToList();
        // Only the first of the two UISprite objects is expected to be enabled.
        Assert.Equal(new[] { true, false }, sprites.Select(s => s.enabled));
        Assert.Contains("Entity 1: winningSound", this.output.ToString());

        Host.SetAxis("Horizontal_1", 1);
        Frames(10);
        Host.SetAxis("Horizontal_1", 0);
        Assert.Equal(0, Player(1).rigidbody2D.velocity.x);
        // A key pressed right after the battle ends does not leave the Game scene.
        Host.AnyKey();
        Frames(1);
        Assert.Equal("Game", Application.loadedLevelName);
        // 150 more frames of 0.02 s add 3 s, after which a key returns to the menu.
        Frames(150);
        Host.AnyKey();
        Frames(1);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void AMainTrackPlaysUnderTheLoopingAudience()
    {
        StartBattle();
        // One of the two main tracks starts looping before the audience loop.
        Assert.Matches("Playing main[12] \\(loop\\)\nPlaying audience \\(loop\\)", this.output.ToString());
    }

    [Fact]
    public void AudibleClipsAndWizardEventsPlayAndAMissingClipThrows()
    {
        StartBattle();
        Throw(1, "Bomb");
        Frames(1);
        // The last lines are expected to be the hit clip and then one of four laugh clips.
        Player(0).GetComponentInChildren<WizardSoundsbehaviour>().SendMessage("onHitted");
        Assert.Matches("Playing Fuse\n(.|\n)*Playing hit\nPlaying laugh[1-4]\n$", this.output.ToString());

        var game = Player(0).Game;
        // A bomb whose clip has no asset makes the next frame throw a UnityException that names
        // the clip.
        GameBlueprintUtils.CreateEntity(game, "Bomb", new AttributeTable { { "AudibleComponent.Clip", "Missing" } });
        var error = Assert.Throws<UnityException>(() => Frames(1));
        Assert.Contains("Missing", error.Message);
    }

    private static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            // Every frame advances the Host by a fixed 0.02 s.
            Host.Frame(0.02f);
        }
    }

    private static void StartBattle()
    {
        Application.LoadLevel("Game");
        Frames(2);
    }

    private static EntityBehaviour Player(int playerIndex)
    {
        // Most objects have no EntityBehaviour, hence the null checks; Single throws unless
        // exactly one matches.
        return Host.Objects.Select(o => o.GetComponent<EntityBehaviour>())
            .Single(e => e?.GetLogicComponent<InputComponent>()?.PlayerIndex == playerIndex);
    }

    private static UISlider Bar(int playerIndex)
    {
        return Host.Objects.Single(o => o.name == "HealthBar" + playerIndex).GetComponent<UISlider>();
    }

    /// <summary>
    /// The player's Fire2 with that weapon held; the weapon's object once made.
    /// </summary>
    private static EntityBehaviour Throw(int playerIndex, string weapon)
    {
        Player(playerIndex).GetLogicComponent<CollectorComponent>().WeaponBlueprintId = weapon;
        // Fire2 stays pressed; two frames give the game time to create the weapon's object.
        Host.Press("Fire2_" + playerIndex);
        Frames(2);
        // The last object in Host.Objects with a ThrownComponent is returned.
        return Host.Objects.Select(o => o.GetComponent<EntityBehaviour>()).Last(e => e?.GetLogicComponent<ThrownComponent>() != null);
    }
}
