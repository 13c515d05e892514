// Stand-in for the Unity engine's player loop: the frame driver that the example and the tests run.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
        static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<GameObject> building;
        static string sceneToLoad;

        /// <summary>Runs each frame, after the scripts' updates (animators, agents, rigidbodies, tweens).</summary>
        internal static event Action<float> Systems;

        /// <summary>Exceptions thrown by the game's scripts, which Unity logs and goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        internal static void Created(GameObject go)
        {
            if (building != null)
                building.Add(go);
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToList();
        }

        // Builds objects with their lifecycle held back until the whole build is done, as Unity loads a scene or prefab.
        internal static List<GameObject> Build(Action build, bool asset)
        {
            List<GameObject> outer = building;
            if (!asset && outer != null)
            {
                int start = outer.Count;
                build();
                return outer.Skip(start).ToList();
            }
            building = new List<GameObject>();
            List<GameObject> made = building;
            try
            {
                build();
            }
            finally
            {
                building = outer;
            }
            if (asset)
            {
                foreach (GameObject g in made)
                {
                    g.isAsset = true;
                    objects.Remove(g);
                }
            }
            else
            {
                foreach (GameObject g in made.Where(g => g.transform.parent == null || !made.Contains(g.transform.parent.gameObject)).ToList())
                    Refresh(g);
            }
            return made;
        }

        internal static GameObject Clone(GameObject original)
        {
            Func<GameObject> builder = original.builder;
            // Unlike Unity, which can instantiate any object, this stub instantiates only objects
            // built from a registered prefab builder. It reruns that builder, so the clone does
            // not copy the original's current state.
            if (builder == null)
                throw new NotSupportedException("Only prefabs can be instantiated here: " + original.name);
            GameObject clone = null;
            Build(() => { clone = builder(); clone.builder = builder; clone.name = original.name + "(Clone)"; }, false);
            return clone;
        }

        // Calls Awake, OnEnable and OnDisable on the object and its children as their active state now asks.
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset || (building != null && building.Contains(go)))
                return;
            bool active = go.activeInHierarchy;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.destroyed)
                    continue;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
                bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (on && !b.enabledCalled)
                {
                    b.enabledCalled = true;
                    b.Call("OnEnable");
                }
                else if (!on && b.enabledCalled)
                {
                    b.enabledCalled = false;
                    b.Call("OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay = 0)
        {
            if (!ReferenceEquals(obj, null))
                toDestroy.Add((obj, Time.time + delay));
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((target, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                    DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parent != null)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                    DestroyNow(comp.gameObject);
                else
                {
                    DestroyComponent(comp);
                    comp.gameObject.components.Remove(comp);
                }
            }
            else
                obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && !b.destroyed)
            {
                if (b.enabledCalled)
                {
                    b.enabledCalled = false;
                    b.Call("OnDisable");
                }
                if (b.awoken)
                    b.Call("OnDestroy");
            }
            c.destroyed = true;
        }

        /// <summary>Runs one frame of 1/30 s.</summary>
        public static void Step()
        {
            // In this stub every frame lasts exactly 1/30 s, scaled by timeScale, whereas in Unity
            // deltaTime follows the real length of each frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledDeltaTime = FrameTime;

            List<MonoBehaviour> behaviours = LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                    b.Call("Update");

            foreach (var i in invokes.Where(i => i.time <= Time.time + Time.deltaTime).ToList())
            {
                invokes.Remove(i);
                if (i.target != null)
                    i.target.Call(i.method);
            }

            Systems?.Invoke(Time.deltaTime);

            Time.time += Time.deltaTime;
            // This stub advances realtimeSinceStartup by the fixed frame length each frame,
            // whereas Unity reads the real clock.
            Time.realtimeSinceStartup += FrameTime;
            Time.frameCount++;

            foreach (var d in toDestroy.Where(d => d.time <= Time.time).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadSceneNow(name);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given game time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 0.001f));
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Destroys everything, clears pending work and sets the clock back, for the next test.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                DestroyNow(g);
            objects.Clear();
            toDestroy.Clear();
            invokes.Clear();
            Errors.Clear();
            sceneToLoad = null;
            SceneManager.current = default(Scene);
            Time.timeScale = 1;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            Time.frameCount = 0;
            Time.deltaTime = FrameTime;
            Input.Clear();
            ResetSystems?.Invoke();
        }

        internal static event Action ResetSystems;

        internal static void RequestScene(string name)
        {
            sceneToLoad = name;
        }

        /// <summary>Loads a scene at once (the start of the example and of the tests).</summary>
        public static void LoadSceneNow(string name)
        {
            Action build = Assets.Scene(name);
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad && !g.destroyed).ToList())
                DestroyNow(g);
            SceneManager.current = new Scene(name);
            Build(build, false);
            SceneManager.RaiseLoaded(SceneManager.current);
        }

        /// <summary>
        /// Finds an object by its path from a root object ("WorldMap/btnWeaponShop"), active or not. A part "NAME[i]" is
        /// the i-th (from 0) of the same-named siblings; "NAME" alone is the first one that holds the rest of the path.
        /// </summary>
        public static GameObject FindPath(string path)
        {
            Transform found = Find(Roots().Select(g => g.transform), path.Trim('/').Split('/'), 0);
            return found == null ? null : found.gameObject;
        }

        static Transform Find(IEnumerable<Transform> siblings, string[] parts, int i)
        {
            string name = parts[i];
            int open = name.LastIndexOf('[');
            List<Transform> named;
            if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out int index))
                named = siblings.Where(t => t.name == name.Substring(0, open)).Skip(index).Take(1).ToList();
            else
                named = siblings.Where(t => t.name == name).ToList();
            foreach (Transform t in named)
            {
                Transform found = i + 1 == parts.Length ? t : Find(t.Cast<Transform>(), parts, i + 1);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>The path of an object from its root, as FindPath reads it: "[i]" after a name from its second same-named sibling on.</summary>
        public static string PathOf(Transform t)
        {
            IEnumerable<Transform> siblings = t.parent == null ? Roots().Select(g => g.transform) : t.parent.Cast<Transform>();
            int index = siblings.Where(s => s.name == t.name).ToList().IndexOf(t);
            string part = index > 0 ? t.name + "[" + index + "]" : t.name;
            return t.parent == null ? part : PathOf(t.parent) + "/" + part;
        }

        public static IEnumerable<GameObject> Roots()
        {
            return LiveObjects().Where(g => g.transform.parent == null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Host.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Host.FrameTime;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>The prefabs and scenes that stubs/Scenes builds, by name, in place of the Unity editor's assets.</summary>
    public static class Assets
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        public static void AddPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

        internal static Action Scene(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
                throw new ArgumentException("No scene named " + name);
            return build;
        }

        internal static GameObject Prefab(string path)
        {
            if (loaded.TryGetValue(path, out GameObject go) && go != null)
                return go;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build))
                return null;
            GameObject prefab = null;
            Host.Build(() => prefab = build(), true);
            prefab.builder = build;
            prefab.name = path.Substring(path.LastIndexOf('/') + 1);
            loaded[path] = prefab;
            return prefab;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string name) { sceneName = name; }
        public string name { get { return sceneName; } }

        /// <summary>The scene's root objects, shown or not (not those kept by DontDestroyOnLoad).</summary>
        public GameObject[] GetRootGameObjects() { return Host.Roots().Where(g => !g.keptOnLoad).ToArray(); }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal static Scene current;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return current;
        }

        internal static void RaiseLoaded(Scene scene)
        {
            // The mode is always reported as Single, because this stub only loads one scene in
            // place of another.
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        }
    }
}
