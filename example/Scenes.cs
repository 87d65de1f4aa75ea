// The host example's scenes and assets: what the Unity editor would hold. Each scene is built as its
// objects with their behaviours and inspector values, inactive, then activated; the art and sounds
// are blank placeholders registered for Resources under the names the blueprints use.
using System.Collections.Generic;
using Assets.Scripts.Game.UI;
using Assets.Scripts.LevelEditor;
using Assets.Scripts.Menu;
using Epic.Unity.Game.Sounds;
using Epic.Unity.Game.UI;
using Slash.Unity.Common.Configuration;
using Slash.Unity.Common.Core;
using Slash.Unity.Common.Scenes;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Objects created by Make since the last Activate; each scene builder must end with Activate,
    /// or its leftovers would be activated with the next scene.
    /// </summary>
    private static readonly List<GameObject> SceneObjects = new List<GameObject>();

    public static void Register()
    {
        // Builders are stored by scene name rather than run here; Program loads "Menu" right after
        // this registration.
        Host.Scenes["Menu"] = BuildMenu;
        Host.Scenes["Game"] = BuildGame;
        Host.Scenes["Credits"] = BuildCredits;

        // Each name becomes a template object registered under that same name, carrying a
        // SpriteRenderer whose sprite also has that name.
        foreach (var sprite in new[] { "Character01", "Item01", "Item02", "Item03", "Banana", "Rock", "Bomb" })
        {
            var visual = new GameObject(sprite);
            visual.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
            // Only the character template gets the animator, audio source, sound behaviour with
            // all of its clips, and a ground check child.
            if (sprite == "Character01")
            {
                visual.AddComponent<Animator>();
                visual.AddComponent<AudioSource>();
                var sounds = visual.AddComponent<WizardSoundsbehaviour>();
                sounds.jump = new AudioClip("jump");
                sounds.bananathrow = new AudioClip("bananathrow");
                sounds.hit = new AudioClip("hit");
                sounds.laugh1 = new AudioClip("laugh1");
                sounds.laugh2 = new AudioClip("laugh2");
                sounds.laugh3 = new AudioClip("laugh3");
                sounds.laugh4 = new AudioClip("laugh4");
                sounds.spawn = new AudioClip("spawn");
                sounds.win = new AudioClip("win");
                // The ground check sits 1.5 units below the character's origin, in the character's
                // local coordinates.
                var groundCheck = new GameObject("groundCheck").transform;
                groundCheck.parent = visual.transform;
                groundCheck.localPosition = new Vector3(0, -1.5f);
            }
            // Templates are made directly rather than through Make, so they are never added to
            // SceneObjects and no Activate touches them.
            Host.Register(sprite, visual);
        }
        foreach (var clip in new[] { "Swoosh", "Fuse" })
        {
            Host.Register(clip, new AudioClip(clip));
        }
    }

    private static void BuildMenu()
    {
        var menu = Make("Menu");
        menu.AddComponent<AudioSource>();
        menu.AddComponent<MenuSelectionBehaviour>().chicken = new AudioClip("chicken");
        menu.AddComponent<Menu>();
        menu.AddComponent<NoCursorBehaviour>();
        menu.AddComponent<SceneManager>();
        Activate();
    }

    private static void BuildCredits()
    {
        var credits = Make("Credits");
        credits.AddComponent<CreditsBehaviour>();
        credits.AddComponent<SceneManager>();
        Activate();
    }

    private static void BuildGame()
    {
        var game = Make("Game");
        game.AddComponent<GameBehaviour>();
        // The item timer range is set to 2 to 3 in the scene's configuration, stored as floats
        // under these keys.
        var configuration = game.AddComponent<GameConfigurationBehaviour>().Configuration;
        configuration.SetValue("ItemSystem.TimerRangeMin", 2f);
        configuration.SetValue("ItemSystem.TimerRangeMax", 3f);
        var spawnPoints = game.AddComponent<SpawnPointManagementBehaviour>();
        // Characters spawn at (-5, 0) and (5, 0), items at (-2, 4) and (2, 4); each point is a
        // child of its root.
        spawnPoints.SpawnPointCharactersRoot = Make("CharacterSpawnPoints");
        Make("SpawnPoint", spawnPoints.SpawnPointCharactersRoot, -5, 0);
        Make("SpawnPoint", spawnPoints.SpawnPointCharactersRoot, 5, 0);
        spawnPoints.SpawnPointItemsRoot = Make("ItemSpawnPoints");
        Make("SpawnPoint", spawnPoints.SpawnPointItemsRoot, -2, 4);
        Make("SpawnPoint", spawnPoints.SpawnPointItemsRoot, 2, 4);
        // One colour per player index: index 0 red, index 1 blue.
        game.AddComponent<PlayerColorsBehaviour>().PlayerColors = new List<Color> { new Color(1, 0, 0), new Color(0, 0, 1) };
        // EpicMain is handed the EntityGameObjectsBehaviour that sits on the same object.
        game.AddComponent<EpicMain>().EntityGameObjects = game.AddComponent<EntityGameObjectsBehaviour>();
        game.AddComponent<NoCursorBehaviour>();
        game.AddComponent<SceneManager>();

        var result = Make("Result").AddComponent<ResultBehaviour>();
        // The array has one slot per player and is filled in the loop below, index for index.
        result.CongratSprites = new UISprite[2];
        // For players 0 and 1, HealthBar0 and HealthBar1 each carry their own UISlider, and
        // Congrats0 and Congrats1 each carry a UISprite; Program's show command lists these.
        for (var playerIndex = 0; playerIndex < 2; playerIndex++)
        {
            var healthBar = Make("HealthBar" + playerIndex).AddComponent<HealthBarBehaviour>();
            healthBar.PlayerIndex = playerIndex;
            healthBar.HealthBarSlider = healthBar.gameObject.AddComponent<UISlider>();
            result.CongratSprites[playerIndex] = Make("Congrats" + playerIndex).AddComponent<UISprite>();
        }

        var music = Make("Music");
        music.AddComponent<AudioListener>();
        var musicBehaviour = music.AddComponent<MusicBehaviour>();
        musicBehaviour.GameMainClips = new[] { new AudioClip("main1"), new AudioClip("main2") };
        musicBehaviour.AudienceClip = new AudioClip("audience");

        // Ground spans 30 units at y = -2; the LevelBorder box, 100 wide at y = -20, lies far
        // below it on its own layer, which Program's border command looks up.
        var ground = Make("Ground", null, 0, -2);
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.AddComponent<BoxCollider2D>().size = new Vector2(30, 2);
        var border = Make("LevelBorder", null, 0, -20);
        border.layer = LayerMask.NameToLayer("LevelBorder");
        border.AddComponent<BoxCollider2D>().size = new Vector2(100, 2);
        Activate();
    }

    /// <summary>
    /// Objects start inactive, so every object of a scene, with its behaviours and values set,
    /// exists before any of them is activated.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(false);
        // A null parent leaves the object at top level; position is set after parenting, as a
        // world position.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y);
        SceneObjects.Add(gameObject);
        return gameObject;
    }

    private static void Activate()
    {
        // Objects are activated in creation order; Clear then empties the list so the next build
        // starts fresh.
        SceneObjects.ForEach(gameObject => gameObject.SetActive(true));
        SceneObjects.Clear();
    }
}
