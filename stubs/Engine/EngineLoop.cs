// Stand-in for the game engine's player loop: runs frames on simulated time (a fixed Time.deltaTime),
// sends the engine's messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy, triggers,
// OnPostRender), resumes coroutines, fires Invoke timers and delayed Destroy, and builds scenes and
// prefabs from builders that the host program registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated program. It keeps static lists of scene objects, behaviours,
    /// coroutines, Invoke timers and pending destroys. Each Frame advances time, loads any pending
    /// scene, then sends Start and Update, resumes coroutines, fires due timers and OnPostRender,
    /// resumes end-of-frame coroutines, and finally runs due destroys. While the building flag is
    /// set, new behaviours get no Awake or OnEnable; Build and Cloner wake them once the whole tree
    /// exists. Prefab builders run once per path, and their objects stay out of the scene lists.
    /// </summary>
    public static class EngineLoop
    {
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public const float step = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
        internal static bool building, prefabBuilding;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string pendingScene;
        static AsyncOperation pendingOperation;
        internal static string activeScene = string.Empty;

        internal class Invocation { public float time; public MonoBehaviour target; public string method; }

        /// <summary>Registers the code that builds the scene of that name, as a scene file would.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        /// <summary>Registers the code that builds the prefab that Resources.Load(path) gives.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; prefabs.Remove(path); }

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject p)) return p;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            bool wasPrefab = prefabBuilding, wasBuilding = building;
            prefabBuilding = building = true;
            p = build();
            prefabBuilding = wasPrefab;
            building = wasBuilding;
            return prefabs[path] = p;
        }

        /// <summary>Forgets every object, timer, save and registration: a fresh start of the program.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear();
            pendingScene = null; activeScene = string.Empty; building = prefabBuilding = false;
            Time.time = 0f; Time.frameCount = 0; Time.timeScale = 1f;
            PlayerPrefs.Forget();
            Physics.touching.Clear();
            Application.isQuitting = false;
        }

        internal static void Register(GameObject go)
        {
            go.inScene = !prefabBuilding;
            if (go.inScene) objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m && c.gameObject.inScene) behaviours.Add(m);
            if (!building && c is MonoBehaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        /// <summary>Builds a scene's objects with messages held back, then wakes them, as a scene load does.</summary>
        public static void Build(Action build)
        {
            bool was = building;
            building = true;
            int first = objects.Count;
            try { build(); }
            finally { building = was; }
            if (!was) foreach (GameObject go in objects.Skip(first).ToList()) if (go.transform.parent == null) Awaken(go);
        }

        internal static void Awaken(GameObject root)
        {
            foreach (MonoBehaviour b in Tree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (b.gameObject.activeInHierarchy && !b.destroyed) Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.m_Enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform c in root.transform.children.ToList())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject root)
        {
            return new HashSet<MonoBehaviour>(Tree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.m_Enabled && b.gameObject.activeInHierarchy));
        }

        internal static void ActivationChanged(GameObject root, HashSet<MonoBehaviour> before)
        {
            if (building) return;
            foreach (MonoBehaviour b in Tree(root).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                bool now = b.m_Enabled && b.gameObject.activeInHierarchy;
                if (now && !before.Contains(b)) Wake(b);
                if (!now && before.Contains(b))
                {
                    if (!b.gameObject.activeInHierarchy) foreach (Coroutine c in coroutines) if (c.owner == b) c.done = true;
                    Send(b, "OnDisable");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(i => i.Name == name);
            return methods[(t, name)] = m;
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator e && b.gameObject.activeInHierarchy) b.StartCoroutine(e);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Runs one frame: scene load, triggers, Start, Update, coroutines, timers, end of frame.</summary>
        public static void Frame()
        {
            // Every frame lasts exactly step times timeScale, so 0.02 seconds at scale 1; Unity's
            // deltaTime varies with real frame time.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            if (pendingScene != null) LoadPending();
            Physics.Step();
            var live = behaviours.Where(b => !b.destroyed && b.m_Enabled && b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && !b.destroyed && b.m_Enabled && b.gameObject.activeInHierarchy) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in live)
                if (b.started && !b.destroyed && b.m_Enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            Resume(false);
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(i);
                if (i.target != null && i.target.gameObject.activeInHierarchy) Send(i.target, i.method);
            }
            foreach (Camera cam in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToList())
                foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList()) Send(b, "OnPostRender");
            Resume(true);
            foreach (var d in destroys.Where(d => d.Key <= Time.time + 1e-4f).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.Value);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.Ready(endOfFrame))
                {
                    try { c.Step(); }
                    catch (Exception e) { c.done = true; Debug.LogException(e); }
                }
            }
        }

        /// <summary>Runs frames for that many simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / step);
            for (int i = 0; i < frames; i++) Frame();
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, "OnDisable");
                if (c is MonoBehaviour b2 && b2.awoken) Send(b2, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go == null) { obj.destroyed = true; return; }
            var tree = Tree(go).ToList();
            var active = ActiveBehaviours(go);
            foreach (GameObject g in tree)
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active.Contains(b)) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component comp in g.components) comp.destroyed = true;
                objects.Remove(g);
                behaviours.RemoveAll(b => b.gameObject == g);
            }
        }

        internal static AsyncOperation LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered"); return new AsyncOperation { isDone = true }; }
            pendingScene = name;
            return pendingOperation = new AsyncOperation();
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
            coroutines.RemoveAll(c => c.owner == null);
            activeScene = name;
            Debug.Log("Scene loaded: " + name);
            Build(scenes[name]);
            pendingOperation.isDone = true;
        }
    }
}
