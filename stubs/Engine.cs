// Stand-in for the Unity engine, not that engine: the player loop, time, input, screen, scenes and
// coroutines. The host (example/ and tests/) plays the engine's part through Engine, Input.SetMouse
// and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using GoogleMobileAds.Api;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: one call per frame, the scene loader and a reset.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double time, realtime;
        internal static int frameCount;
        internal static string pendingScene, activeScene = "";
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the objects of the named scene; called when a scene load takes effect.</summary>
        public static Action<string> SceneLoader;

        /// <summary>Clears every object and setting, as at the start of the program.</summary>
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            time = realtime = 0;
            frameCount = 0;
            pendingScene = null;
            activeScene = "";
            SceneLoader = null;
            Time.timeScale = 1;
            Input.Reset();
            Screen.width = 1334;
            Screen.height = 750;
            Physics2D.autoSimulation = true;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }

        /// <summary>Marks an object built by the host as a prefab: outside the scene, never found.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>
        /// One frame of 0.02 s: Start, then FixedUpdate and a physics step unless paused, Update,
        /// coroutines, destroys and a pending scene load.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            time += 0.02 * Time.timeScale;
            realtime += 0.02;
            Input.NextFrame();
            AwakeAll();
            foreach (var behaviour in Behaviours().Where(b => !b.started && b.enabled))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                if (Physics2D.autoSimulation) Physics2D.Simulate(Time.fixedDeltaTime);
            }
            Each("Update");
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutine.Ready()) coroutine.Step();
                if (coroutine.done) coroutines.Remove(coroutine);
            }
            FlushDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        /// <summary>The live objects in the scene, prefabs left out.</summary>
        internal static IEnumerable<GameObject> Scene() => objects.Where(g => !g.transform.root.gameObject.prefab).ToArray();

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        internal static void AwakeAll()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        static void Each(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, message);
            }
        }

        /// <summary>Calls a script's method by name, as the engine does with its messages.</summary>
        internal static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            if (behaviour.destroyed) return;
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = methods[key] = behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void FlushDestroys()
        {
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var obj in queue)
            {
                if (obj is GameObject gameObject) DestroyNow(gameObject);
                else if (obj is Component component)
                {
                    component.gameObject.components.Remove(component);
                    component.destroyed = true;
                }
            }
            // A destroyed behaviour's coroutines stop; a scene load ends here too.
            coroutines.RemoveAll(c => c.owner == null);
        }

        static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed) return;
            foreach (var child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            objects.Remove(gameObject);
        }

        static void LoadPendingScene()
        {
            foreach (var root in objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) DestroyNow(root);
            activeScene = pendingScene;
            pendingScene = null;
            SceneLoader?.Invoke(activeScene);
            AwakeAll();
            FlushDestroys();
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Engine.time;
        public static float realtimeSinceStartup => (float)Engine.realtime;
    }

    public static class Input
    {
        static bool held, heldBefore, released;

        public static Vector3 mousePosition { get; private set; }

        /// <summary>Host call: the pointer's screen position and whether the button is held from the next frame on.</summary>
        public static void SetMouse(bool buttonHeld, Vector3 position)
        {
            held = buttonHeld;
            mousePosition = position;
        }

        internal static void Reset()
        {
            held = heldBefore = released = false;
            mousePosition = Vector3.zero;
        }

        internal static void NextFrame()
        {
            released = heldBefore && !held;
            heldBefore = held;
        }

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1334;
        public static int height { get; set; } = 750;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Where the save lives: by default a folder under the user's local application data.</summary>
        public static string persistentDataPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CannonGame");

        /// <summary>The shipped data: by default StreamingAssets beside the running program.</summary>
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        int frame;
        double until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the routine to its next yield; scaled seconds count from here.</summary>
        internal void Step()
        {
            frame = Engine.frameCount;
            done = !routine.MoveNext();
            if (routine.Current is WaitForSeconds wait) until = Engine.time + wait.seconds;
        }

        internal bool Ready()
        {
            switch (routine.Current)
            {
                case WaitForSeconds _: return Engine.time >= until - 1e-9;
                case WaitWhile wait: return !wait.predicate();
                default: return frame < Engine.frameCount;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
