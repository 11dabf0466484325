// Stand-in for the Unity engine: the player loop, scene loading, time, input and the other engine services.
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Runs what Unity runs: the life cycle of the live objects, frames, physics steps and scene loads.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(Object obj, float due)> destroys = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static readonly RenderTexture source = new(), destination = new();
        static double fixedTime;
        static bool inFrame, loading;
        static string pendingScene;
        internal static int frameCount;

        /// <summary>The live objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        /// <summary>Calls a method by name, whatever its access, as Unity calls its messages.</summary>
        public static void Call(Component c, string name, params object[] args)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null)
                        ?? t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { Console.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + e.InnerException); }
        }

        /// <summary>Sends a message to the enabled behaviours of an active object, as Unity sends contacts.</summary>
        public static void Send(GameObject go, string name, object arg)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
                if (b.on && !b.destroyed && go.activeInHierarchy) Call(b, name, arg);
        }

        internal static void Wake(Component c)
        {
            if (c is not Behaviour b || b.destroyed) return;
            if (!b.awake) { b.awake = true; Call(b, "Awake"); }
            if (b.on && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) { b.live = true; Call(b, "OnEnable"); }
        }

        internal static void Sleep(Component c)
        {
            if (c is Behaviour { live: true } b) { b.live = false; Call(b, "OnDisable"); }
        }

        /// <summary>Awake and OnEnable, or OnDisable, for an object and its active children.</summary>
        internal static void Walk(GameObject go, bool enable)
        {
            foreach (var c in go.components.ToArray())
                if (enable) Wake(c);
                else Sleep(c);
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.active) Walk(child.gameObject, enable);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Walk(go, false);
                go.destroyed = true;
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (var c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                Sleep(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void FlushDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        /// <summary>The enabled behaviours of active objects, each checked as it is reached, since an earlier one may change it.</summary>
        static IEnumerable<Behaviour> Live() =>
            objects.ToArray().SelectMany(go => go.components.ToArray()).OfType<Behaviour>().Where(b => b.on && !b.destroyed && b.gameObject.activeInHierarchy);

        static void Run(string name)
        {
            foreach (var b in Live()) Call(b, name);
        }

        static void RunStarts()
        {
            foreach (var b in Live())
                if (b.awake && !b.started) { b.started = true; Call(b, "Start"); }
        }

        /// <summary>One frame of 1/60 s: Start, FixedUpdate and physics on the 0.02 s step, Update, rendering, then destroys and scene loads.</summary>
        public static void Frame()
        {
            inFrame = true;
            frameCount++;
            float frame = 1 / 60f * Time.timeScale;
            RunStarts();
            for (fixedTime += frame; fixedTime >= 0.02 - 1e-6; fixedTime -= 0.02)
            {
                Time.deltaTime = 0.02f;
                Run("FixedUpdate");
                foreach (var rb in objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Rigidbody>()).ToArray()) rb.Step(0.02f);
            }
            Time.deltaTime = frame;
            Time.time += frame;
            RunStarts();
            Run("Update");
            foreach (var b in Live())
                if (b is UI.Graphic g) g.Rebuild();
                else if (b.gameObject.GetComponent<Camera>() != null) Call(b, "OnRenderImage", source, destination);
            FlushDestroys();
            inFrame = false;
            LoadPending();
        }

        internal static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame && !loading) LoadPending();
        }

        static void LoadPending()
        {
            while (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                loading = true;
                foreach (var go in objects.ToArray()) if (go.transform.parent == null && !go.kept) DestroyNow(go);
                Console.WriteLine("Scene " + name);
                SceneManagement.SceneManager.Builder(name);
                loading = false;
                FlushDestroys();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f, time, timeScale = 1;
    }

    public enum KeyCode { A, D, J, Space, LeftArrow, RightArrow }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> held = new();
        static bool mouse;

        /// <summary>Holds or frees a key from the next frame on; the example calls it for typed input.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down) held.Remove(key);
            else held.TryAdd(key, Engine.frameCount + 1);
        }

        public static void SetMouseButton(bool down) => mouse = down;

        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKeyDown(KeyCode key) => held.TryGetValue(key, out var since) && since == Engine.frameCount;
        public static bool GetMouseButton(int button) => button == 0 && mouse;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static void OpenURL(string url) => Console.WriteLine("Open URL " + url);
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Builds a scene by name; the example registers it, since scenes are not written.</summary>
        public static Action<string> Builder;

        /// <summary>Loads at the end of the frame, or at once outside a frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
