// A stand-in for the Unity engine: the player loop that a host drives, scenes, time, input,
// resources, the log and random numbers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does between the scripts: the host names the build list, loads the first
    /// scene and runs the frames.
    /// </summary>
    public static class Player
    {
        internal const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static Scene active;
        internal static int pendingLoad = -1;
        private static bool building;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>The build list: each scene's name and the code that builds it.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        public static void Load(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0)
                throw new ArgumentException("No scene named " + name);
            LoadNow(index);
            Flush();
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Input.Step();
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy))
                Send(behaviour, "Update");
            foreach (var entry in routines.ToList())
            {
                if (entry.owner == null || !entry.routine.MoveNext())
                    routines.Remove(entry);
            }
            Physics2D.Step();
            Flush();
        }

        // Ends the run as quitting the player does.
        internal static void Quit()
        {
            foreach (var gameObject in objects.ToList())
                Kill(gameObject);
            SceneManager.Clear();
            Resources.prefabs.Clear();
            routines.Clear();
            destroying.Clear();
            scenes.Clear();
            pendingLoad = -1;
            Time.timeScale = 1;
            Input.Clear();
        }

        internal static void Wake(GameObject gameObject)
        {
            if (building || !gameObject.activeInHierarchy)
                return;
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (var child in gameObject.transform.children.ToList())
                Wake(child.gameObject);
        }

        // Calls a message by name on the most derived class that declares it.
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, fields);
                messages[(behaviour.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void SendAll(GameObject gameObject, string message, params object[] args)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, args);
        }

        internal static void Unlist(GameObject gameObject)
        {
            objects.Remove(gameObject);
            foreach (var child in gameObject.transform.children)
                Unlist(child.gameObject);
        }

        private static void Kill(GameObject gameObject)
        {
            gameObject.destroyed = true;
            Unlist(gameObject);
            foreach (var child in gameObject.transform.children)
                Kill(child.gameObject);
        }

        // Destroys and a pending load take effect at the end of the frame.
        private static void Flush()
        {
            destroying.ForEach(Kill);
            destroying.Clear();
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
                Flush();
            }
        }

        private static void LoadNow(int index)
        {
            foreach (var gameObject in objects.Where(o => !o.transform.root.gameObject.keep).ToList())
                Kill(gameObject);
            active = new Scene(scenes[index].name);
            int first = objects.Count;
            building = true;
            scenes[index].build();
            building = false;
            foreach (var gameObject in objects.Skip(first).Where(o => o.transform.parent == null).ToList())
                Wake(gameObject);
            SceneManager.Loaded(active);
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Player.Quit();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 800 by 600 in this stub, whatever the window; Unity reports the real screen size.
        /// </summary>
        public static int width => 800;
        public static int height => 600;
    }

    /// <summary>The mouse, as the host sets it.</summary>
    public static class Input
    {
        private static bool held, wasHeld, down, up, onUI;
        private static GameObject pressed;

        public static Vector3 mousePosition { get; set; }

        internal static bool overUI => held && onUI;

        public static void SetMouseButton(bool hold, bool overUI = false)
        {
            held = hold;
            if (hold)
                onUI = overUI;
        }

        /// <summary>
        /// The button index is ignored here, so every button reads as the one mouse button the host
        /// sets; Unity tracks each button apart.
        /// </summary>
        public static bool GetMouseButton(int button) => held;

        public static bool GetMouseButtonDown(int button) => down;

        public static bool GetMouseButtonUp(int button) => up;

        internal static void Step()
        {
            down = held && !wasHeld;
            up = wasHeld && !held;
            wasHeld = held;
            if (down && !onUI)
            {
                pressed = Physics2D.ColliderAt(Camera.main.ScreenToWorldPoint(mousePosition))?.gameObject;
                if (pressed != null)
                    Player.SendAll(pressed, "OnMouseDown");
            }
            if (up && pressed != null)
                Player.SendAll(pressed, "OnMouseUp");
            if (up)
                pressed = null;
        }

        internal static void Clear()
        {
            held = wasHeld = down = up = onUI = false;
            pressed = null;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>Registers a prefab by its name; prefabs are in no scene.</summary>
        public static void Add(GameObject prefab)
        {
            Player.Unlist(prefab);
            prefabs[prefab.name] = prefab;
        }

        public static Object Load(string path) => prefabs.GetValueOrDefault(path);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// NextDouble is below 1, so max itself never comes back here, while Unity's float Range
        /// includes max; the sequence for a seed also differs from Unity's.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        /// <summary>
        /// Only Single exists in this stub; Unity also has Additive.
        /// </summary>
        Single
    }

    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => Player.active;

        // Of two loads asked in one frame the later stands.
        public static void LoadScene(string sceneName)
        {
            // A name not on the build list gives -1 here, so nothing loads and nothing is logged;
            // Unity logs an error for such a scene.
            Player.pendingLoad = Player.scenes.FindIndex(s => s.name == sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Player.pendingLoad = sceneBuildIndex;
        }

        internal static void Loaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        internal static void Clear() => sceneLoaded = null;
    }
}
