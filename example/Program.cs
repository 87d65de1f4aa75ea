// The host example: plays Unity's part and starts the game. It builds the scenes (Scenes.cs), starts in
// "Menu" and reads one command a line from standard input; see README.md for the commands.
using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Menu;
using Epic.Logic.Components;
using Slash.Unity.Common.Core;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Time step in seconds passed to each frame that the frames command runs; for example, "frames
    /// 50" advances 50 × 0.02 = 1.0 in total.
    /// </summary>
    private const float FrameTime = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Menu");
        string line;
        // The quit flag is checked before each read, so a quit that happens inside a command stops
        // the loop without reading another line; ReadLine returning null at the end of input also
        // ends it.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries makes repeated spaces harmless, and a blank or all-space line
            // gives no words, so it is skipped without being echoed.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                Console.WriteLine("> " + line);
                Run(words);
            }
        }
    }

    private static void Run(string[] words)
    {
        // Commands match case-sensitively; those that take arguments index words[1] or words[2]
        // directly, so a command given too few words throws.
        switch (words[0])
        {
            case "play":
            case "credits":
            case "quit":
                var menu = UnityEngine.Object.FindObjectOfType<MenuSelectionBehaviour>();
                if (menu == null)
                {
                    Console.WriteLine("There is no menu in this scene");
                    return;
                }
                // The command becomes the message name: "play" gives "OnPlay", "credits" gives
                // "OnCredits" and "quit" gives "OnQuit".
                menu.SendMessage("On" + char.ToUpper(words[0][0]) + words[0].Substring(1));
                return;
            case "press":
                Host.Press(words[1]);
                return;
            case "release":
                Host.Release(words[1]);
                return;
            case "axis":
                // Parsing with the invariant culture reads "0.5" with a dot on every system
                // locale.
                Host.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                return;
            case "key":
                Host.AnyKey();
                return;
            case "frames":
                // Counts down from the given number, so zero or a negative count runs no frame;
                // the quit check stops a long run early.
                for (var frame = int.Parse(words[1]); frame > 0 && !Host.QuitRequested; frame--)
                {
                    Host.Frame(FrameTime);
                }
                return;
            case "contact":
                // Ids are the entity ids that show prints; an id with no matching entity makes
                // First throw.
                Host.Contact(Entity(words[1]).gameObject, Entity(words[2]).gameObject);
                return;
            case "border":
                Host.Contact(Entity(words[1]).gameObject, Host.Objects.First(o => o.layer == LayerMask.NameToLayer("LevelBorder")));
                return;
            case "anim":
                // Entities without an InputComponent give null here, which never equals the parsed
                // index, so only players are matched.
                var player = Entities().First(e => e.GetLogicComponent<InputComponent>()?.PlayerIndex == int.Parse(words[1]));
                player.GetComponentInChildren<WizardSoundsbehaviour>().SendMessage(words[2]);
                return;
            case "show":
                Show();
                return;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                return;
        }
    }

    private static void Show()
    {
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        foreach (var entity in Entities())
        {
            // The null-conditional prints an empty sprite for entities that have no
            // VisualComponent.
            Console.WriteLine("Entity {0}: {1} at {2}", entity.EntityId, entity.GetLogicComponent<VisualComponent>()?.Sprite, entity.transform.position);
        }
        foreach (var healthBar in Host.Objects.Select(o => o.GetComponent<UISlider>()).Where(s => s != null))
        {
            Console.WriteLine("{0}: {1:0.00}", healthBar.name, healthBar.value);
        }
        // Only enabled sprites are listed, so a congratulation appears only once it has been
        // turned on.
        foreach (var congrats in Host.Objects.Select(o => o.GetComponent<UISprite>()).Where(s => s != null && s.enabled))
        {
            Console.WriteLine(congrats.name + " shown");
        }
    }

    private static EntityBehaviour Entity(string entityId)
    {
        return Entities().First(e => e.EntityId == int.Parse(entityId));
    }

    private static System.Collections.Generic.IEnumerable<EntityBehaviour> Entities()
    {
        // Lazy query, re-evaluated against the current Host.Objects on every call, so it reflects
        // entities created or destroyed since the last command.
        return Host.Objects.Select(o => o.GetComponent<EntityBehaviour>()).Where(e => e != null);
    }
}
