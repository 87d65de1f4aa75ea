// Stand-in for the Unity engine (4.x API), written for this project: not Unity. Host is the stand-in's
// own side that the host program (example/) and the tests drive: the player loop, the scenes it
// builds, the assets it registers, the player's input and the contacts a physics engine would find.
// What a player would see or hear goes to standard output, one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<Object> doomed = new List<Object>();

        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();

        private static readonly List<Routine> routines = new List<Routine>();

        private static int frameCount;

        /// <summary>
        /// Builds each scene by name, for Application.LoadLevel.
        /// </summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// The live objects of the loaded scene.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return objects.Where(o => !o.destroyed); }
        }

        /// <summary>
        /// An asset for Resources.Load; a GameObject asset is no longer part of the scene.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject gameObject)
            {
                objects.RemoveAll(o => gameObject.transform.SelfAndDescendants().Contains(o.transform));
            }
        }

        public static void Press(string button)
        {
            Input.down.Add(button);
        }

        public static void Release(string button)
        {
            Input.up.Add(button);
        }

        public static void SetAxis(string axis, float value)
        {
            Input.axes[axis] = value;
        }

        public static void AnyKey()
        {
            Input.anyKey = true;
        }

        /// <summary>
        /// Tells both objects of a contact, as the physics engine would.
        /// </summary>
        public static void Contact(GameObject first, GameObject second)
        {
            first.SendMessage("OnCollisionEnter2D", new Collision2D(second));
            second.SendMessage("OnCollisionEnter2D", new Collision2D(first));
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, bodies moved, Update, coroutines, then the objects
        /// destroyed meanwhile go and the frame's presses and releases are over.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            foreach (var behaviour in Running().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime. Unity runs
            // it on a fixed timestep instead, zero or more times per frame.
            Each("FixedUpdate");
            foreach (var body in Running<Rigidbody2D>())
            {
                body.transform.position += body.velocity * deltaTime;
            }
            Each("Update");
            foreach (var routine in routines.ToList())
            {
                if (routine.Owner.destroyed || routine.Owner.gameObject.destroyed)
                {
                    routines.Remove(routine);
                }
                else if (routine.Frame != frameCount && (routine.Wait -= deltaTime) <= 0)
                {
                    Step(routine);
                }
            }
            foreach (var obj in doomed.ToList())
            {
                DestroyNow(obj);
            }
            doomed.Clear();
            Input.down.Clear();
            Input.up.Clear();
            Input.anyKey = false;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body, Frame = frameCount };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Say(object message)
        {
            Console.WriteLine(message);
        }

        internal static void Unload()
        {
            foreach (var gameObject in objects.ToList())
            {
                DestroyNow(gameObject);
            }
            routines.Clear();
        }

        private static void Step(Routine routine)
        {
            if (routine.Body.MoveNext())
            {
                routine.Wait = (routine.Body.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                routines.Remove(routine);
            }
        }

        private static void DestroyNow(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                objects.Remove(gameObject);
                gameObject.components.ForEach(c => c.destroyed = true);
                gameObject.transform.children.ForEach(c => DestroyNow(c.gameObject));
            }
            else if (obj is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        private static IEnumerable<T> Running<T>() where T : Component
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            return Running<MonoBehaviour>().Where(b => b.enabled && b.awoken);
        }

        private static void Each(string message)
        {
            foreach (var behaviour in Running().Where(b => !b.destroyed && b.started))
            {
                behaviour.Call(message);
            }
        }

        private class Routine
        {
            public MonoBehaviour Owner;

            public IEnumerator Body;

            public int Frame;

            public float Wait;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<string> down = new HashSet<string>();

        internal static readonly HashSet<string> up = new HashSet<string>();

        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static bool anyKey;

        public static bool anyKeyDown
        {
            get { return anyKey || down.Count > 0; }
        }

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return up.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            // An axis never set through Host.SetAxis reads 0 in this stub. Unity throws for an
            // axis name that is not defined in its input settings. The same goes for buttons: an
            // unknown name here simply reads false.
            return axes.TryGetValue(axisName, out var value) ? value : 0;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; }

        /// <summary>
        /// The scene's objects go, and the host builds the named scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            // A name with no builder in Host.Scenes throws KeyNotFoundException here. Unity logs
            // an error for a scene that is not in the build.
            Host.Unload();
            loadedLevelName = name;
            Host.Say("Scene " + name + " loaded");
            Host.Scenes[name]();
        }

        public static void Quit()
        {
            Host.Say("Quit");
            // Quitting only prints and sets QuitRequested in this stub, and the frames keep
            // running until the host program checks the flag. Unity would close the player.
            Host.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.resources.TryGetValue(path ?? string.Empty, out var asset) ? asset : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Say(message);
        }
    }

    public static class Screen
    {
        public static bool showCursor = true;
    }
}
