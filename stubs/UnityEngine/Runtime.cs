// Stand-in for the Unity engine's player loop: Time, coroutines, Invoke, Input, scenes, plus Host, a host-only
// class (not Unity API) with which the example and the tests step frames, set input, register scenes and assets,
// pause and reset the world. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Advances only by the dt of each Host.Step and never by wall-clock time, unlike Unity's
        /// real elapsed time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return Host.realtime; } }
        public static float timeScale { get; set; } = 1f;
    }

    public static class Host
    {
        internal static float realtime;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static string pendingScene;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static int Vibrations { get; internal set; }

        /// Destroys the whole world and forgets scenes, assets, time, input and the loaded PlayerPrefs.
        public static void Reset(string persistentDataPath = null)
        {
            for (int pass = 0; pass < 10 && World.roots.Count > 0; pass++)
                foreach (var r in World.roots.ToArray()) Object.DestroyImmediate(r);
            World.destroyQueue.Clear();
            Coroutines.all.Clear();
            Invokes.all.Clear();
            scenes.Clear();
            assets.Clear();
            pendingScene = null;
            Exceptions.Clear();
            OpenedUrls.Clear();
            Vibrations = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = realtime = 0f;
            Time.timeScale = 1f;
            Input.Reset();
            SceneManager.activeScene = "";
            Application.systemLanguage = SystemLanguage.English;
            Application.persistentDataPath = persistentDataPath ?? Application.persistentDataPath;
            PlayerPrefs.Reload();
            Random.InitState(System.Random.Shared.Next());
            GooglePlayGames.PlayGamesHost.Reset();
            Purchasing.PurchasingHost.Reset();
            Advertisements.AdvertisementHost.Reset();
            GoogleAnalyticsHost.Reset();
            com.playGenesis.VkUnityPlugin.VkStandIn.Reset();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

        /// Creates a prefab: an asset object that takes no part in the scene (build it, then RegisterAsset it).
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            World.assetMode = true;
            try { return new GameObject(name, components); }
            finally { World.assetMode = false; }
        }

        public static void SetMouse(Vector2 position, bool leftButton) { Input.next.mouse = position; Input.next.buttons[0] = leftButton; }
        public static void SetKey(KeyCode key, bool down) { if (down) Input.next.keys.Add(key); else Input.next.keys.Remove(key); }
        public static void Pause(bool paused) { foreach (var c in World.ActiveComponents()) Messages.Send(c, "OnApplicationPause", paused); }

        /// Runs one frame of dt seconds (real time; scaled time advances by dt * Time.timeScale).
        public static void Step(float dt = 1f / 60f)
        {
            Input.NextFrame();
            realtime += dt;
            Time.unscaledTime += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var c in World.ActiveComponents())
                if (!c.started && c.IsEnabled && !c.destroyed && c is MonoBehaviour) { c.started = true; Messages.Send(c, "Start"); }
            foreach (var c in World.ActiveComponents())
                if (c.started && c.IsEnabled) Messages.Send(c, "Update");
            Invokes.Run();
            Coroutines.Run();
            foreach (var c in World.ActiveComponents())
                if (c.started && c.IsEnabled) Messages.Send(c, "LateUpdate");
            foreach (var c in World.ActiveComponents())
                if (c.started && c.IsEnabled) Messages.Send(c, "OnGUI");
            World.ProcessDestroys(false);
            if (pendingScene != null) SceneManager.DoLoad();
        }

        /// Runs frames of dt seconds until the given time has passed.
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction
    {
        /// <summary>
        /// Unlike Unity's, this class does not implement IEnumerator, so it can only be yielded,
        /// not iterated or stepped by hand.
        /// </summary>
        public abstract bool keepWaiting { get; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> waiting;
        internal bool done;
    }

    static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); c.done = true; return c; }
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in all.Where(c => c.owner == (object)owner && match(c)).ToList()) { c.done = true; all.Remove(c); }
        }
        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        internal static void Run()
        {
            foreach (var c in all.ToList())
            {
                if (c.done) continue;
                if (c.waiting != null && c.waiting()) continue;
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.waiting = null;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
                if (!more) { if (c.stack.Count > 0) c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is WaitForSeconds w) { float until = Time.time + w.seconds; c.waiting = () => Time.time < until; }
                else if (y is Coroutine inner) c.waiting = () => !inner.done;
                else if (y is CustomYieldInstruction cy) c.waiting = () => cy.keepWaiting;
                else if (y is AsyncOperation op) c.waiting = () => !op.isDone;
                else if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                return;
            }
            c.done = true;
            all.Remove(c);
        }
    }

    static class Invokes
    {
        internal class Call { public MonoBehaviour owner; public string method; public float at; }
        internal static readonly List<Call> all = new List<Call>();

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            all.Add(new Call { owner = owner, method = method, at = Time.time + time });
        }
        internal static void Cancel(MonoBehaviour owner) { all.RemoveAll(c => c.owner == (object)owner); }
        internal static void Run()
        {
            foreach (var c in all.Where(c => c.at <= Time.time).ToList())
            {
                all.Remove(c);
                if (c.owner) Messages.Send(c.owner, c.method);
            }
        }
    }

    public enum KeyCode { Tab = 9, Return = 13, Escape = 27, KeypadEnter = 271, LeftShift = 304 }

    public static class Input
    {
        internal class State { public Vector2 mouse; public bool[] buttons = new bool[3]; public HashSet<KeyCode> keys = new HashSet<KeyCode>(); }
        internal static State next = new State(), current = new State(), previous = new State();

        internal static void Reset() { next = new State(); current = new State(); previous = new State(); }
        internal static void NextFrame()
        {
            previous = current;
            current = new State { mouse = next.mouse, buttons = (bool[])next.buttons.Clone(), keys = new HashSet<KeyCode>(next.keys) };
        }

        public static Vector3 mousePosition { get { return current.mouse; } }
        public static bool GetMouseButton(int button) { return current.buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return current.buttons[button] && !previous.buttons[button]; }
        public static bool GetMouseButtonUp(int button) { return !current.buttons[button] && previous.buttons[button]; }
        public static bool GetKey(KeyCode key) { return current.keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return current.keys.Contains(key) && !previous.keys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !current.keys.Contains(key) && previous.keys.Contains(key); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int rootCount { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string activeScene = "";
        static AsyncOperation pendingOp;

        /// <summary>
        /// rootCount stays 0 whatever is in the world, and the name is the empty string until a
        /// scene has been loaded. Unity counts the scene's root objects.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = activeScene }; }
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingScene = sceneName;
            // The operation completes only when Host.Step runs the load. It has none of the
            // progress or allowSceneActivation that Unity's has.
            return pendingOp = new AsyncOperation();
        }

        internal static void DoLoad()
        {
            string sceneName = Host.pendingScene;
            Host.pendingScene = null;
            foreach (var root in World.roots.ToArray())
                if (!root.dontDestroyOnLoad) Object.DestroyImmediate(root);
            activeScene = sceneName;
            // A name with no builder registered through Host.RegisterScene still loads as an empty
            // scene with a log line. Unity reports an error for a scene missing from the build.
            if (Host.scenes.TryGetValue(sceneName, out var build)) build();
            else Debug.Log("Scene '" + sceneName + "' loaded (no builder registered)");
            if (pendingOp != null) { pendingOp.isDone = true; pendingOp = null; }
        }
    }
}
