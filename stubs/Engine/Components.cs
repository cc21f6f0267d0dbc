// Stand-in for the game engine's built-in components (animation, audio, camera, renderers,
// particles, trigger colliders), scenes, analytics and the audio mixer. Nothing is drawn or heard:
// each keeps the state that scripts set and read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public string state { get; private set; } = string.Empty;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void Play(string stateName) { state = stateName; }
        internal override Object CloneObject()
        {
            Animator a = (Animator)base.CloneObject();
            typeof(Animator).GetField("parameters", EngineLoop.All).SetValue(a, new Dictionary<string, object>(parameters));
            return a;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public float orthographicSize = 5f;
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return EngineLoop.objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        /// <summary>Orthographic view along z: the camera's position is the viewport's centre (0.5, 0.5).</summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2f * orthographicSize) + 0.5f, p.z - c.z);
        }
    }

    public class Projector : Behaviour
    {
        public float orthographicSize;
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
        internal override Object CloneObject()
        {
            Material m = (Material)base.CloneObject();
            m.floats = new Dictionary<string, float>(floats);
            return m;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }
    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    /// <summary>A trigger volume: a box of that size around the object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Triggers by default here, whereas a Unity collider's isTrigger starts false.
        /// </summary>
        public bool isTrigger = true;
        public Vector3 size = Vector3.one;
        internal bool Overlaps(Collider o)
        {
            Vector3 d = transform.position - o.transform.position;
            // Compares the sizes as given, ignoring the objects' scale and rotation; in Unity a
            // box collider's bounds follow its transform's scale and rotation.
            return Math.Abs(d.x) * 2f < size.x + o.size.x && Math.Abs(d.y) * 2f < size.y + o.size.y && Math.Abs(d.z) * 2f < size.z + o.size.z;
        }
    }
    public class BoxCollider : Collider { }

    /// <summary>Each frame, overlapping active colliders get OnTriggerEnter, OnTriggerStay and OnTriggerExit.</summary>
    static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            var all = EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            foreach (var p in now) Tell(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Tell(p, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider a, Collider b) p, string message)
        {
            foreach (MonoBehaviour m in p.a.gameObject.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList()) EngineLoop.Send(m, message, p.b);
            foreach (MonoBehaviour m in p.b.gameObject.components.OfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).ToList()) EngineLoop.Send(m, message, p.a);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        /// <summary>
        /// Accepts and stores any name and always returns true, unlike Unity, which returns false
        /// for a parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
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
        /// <summary>Next frame: destroys what DontDestroyOnLoad does not keep, then builds the named scene.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineLoop.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = EngineLoop.activeScene }; }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Analytics events are printed.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // eventData is ignored and only the event name is printed; nothing is sent as Unity
            // does.
            Console.WriteLine("Analytics: " + customEventName);
        }
        public static void SetUserBirthYear(int birthYear) { Console.WriteLine("Analytics: birth year " + birthYear); }
    }
}

// The scripts import this namespace but use nothing of it; a type is needed for the namespace to exist.
namespace UnityEngine.Networking { internal static class Marker { } }
