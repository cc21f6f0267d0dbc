// Stand-in for the game engine (assembly UnityEngine): objects, components and the transform
// hierarchy, doing the plain thing the engine does. No rendering, no physics beyond trigger overlap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models objects, components and the transform tree on the lists in EngineLoop. Objects
    /// register with EngineLoop when they are created. Adding a component, SetActive, enabled and
    /// SetParent take a snapshot of the active behaviours first, so that EngineLoop can send Awake,
    /// OnEnable or OnDisable for the difference. Destroyed objects compare equal to null, and
    /// Cloner copies a tree while EngineLoop holds back messages, then wakes the copy. Coroutine
    /// keeps a stack of nested enumerators, and EngineLoop resumes it when Ready holds.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string m_Name;
        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)Cloner.Clone(original, null);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            EngineLoop.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array, while Unity
        /// returns the active game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool m_Active = true, keep, inScene;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws on a tag that is not defined.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true)
        {
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            EngineLoop.Register(this);
            if (withTransform) Attach(new Transform());
        }

        public Transform transform { get; internal set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && !destroyed && (transform.parent == null ? inScene : transform.parent.gameObject.activeInHierarchy); }
        }
        public bool CompareTag(string t) { return tag == t; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var before = EngineLoop.ActiveBehaviours(this);
            m_Active = value;
            EngineLoop.ActivationChanged(this, before);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                if (transform != null)
                {
                    components.Remove(transform);
                    t.CopyFrom(transform);
                }
                transform = t;
                components.Insert(0, t);
            }
            else components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineLoop.Added(c);
            return c;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        /// <summary>
        /// Inactive children are searched too, while Unity's GetComponentInChildren without
        /// includeInactive skips them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null && !own.Equals(null)) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null && !found.Equals(null)) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Only the object's own name is compared, while Unity's GameObject.Find also treats a name
        /// containing '/' as a path.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineLoop.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>Calls the named method on every script of this object, as the engine's messages do.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = b.GetType().GetMethods(EngineLoop.All).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (value == null ? 0 : 1))
                    ?? b.GetType().GetMethods(EngineLoop.All).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == 1);
                if (m == null) continue;
                found = true;
                try
                {
                    object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
                    if (result is IEnumerator e) b.StartCoroutine(e);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                var before = EngineLoop.ActiveBehaviours(gameObject);
                m_Enabled = value;
                EngineLoop.ActivationChanged(gameObject, before);
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            try { c.Step(); }
            catch (Exception e) { c.done = true; Debug.LogException(e); }
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in EngineLoop.coroutines) if (c.Holds(routine)) c.done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.coroutines) if (c.owner == this) c.done = true; }

        /// <summary>
        /// A method that does not exist is skipped silently when the timer fires, while Unity logs
        /// an error for it.
        /// </summary>
        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Invocation { time = Time.time + time, target = this, method = methodName }); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform m_Parent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        internal virtual void CopyFrom(Transform t)
        {
            m_Parent = t.m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(t)] = this;
            children = t.children;
            foreach (Transform c in children) c.m_Parent = this;
            localPosition = t.localPosition; localScale = t.localScale; rotation = t.rotation;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            var before = EngineLoop.ActiveBehaviours(gameObject);
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
            EngineLoop.ActivationChanged(gameObject, before);
        }
        internal void SetParentRaw(Transform p) { m_Parent = p; if (p != null) p.children.Add(this); }

        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }

        /// <summary>Finds a child by name, or by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// World position is the sum of the local positions up the tree; parent rotation and scale
        /// are ignored, while Unity applies both.
        /// </summary>
        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        /// <summary>
        /// Position is always zero and size is taken only from sizeDelta, while Unity's rect takes
        /// anchors and pivot into account.
        /// </summary>
        public Rect rect { get { return new Rect(0f, 0f, sizeDelta.x, sizeDelta.y); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal bool done;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal bool Holds(IEnumerator e) { return stack.Contains(e); }

        /// <summary>Whether what the routine waits on is over, so that it goes on this frame.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame == Time.frameCount) return false;
            if (waiting is WaitForSeconds w) return Time.time >= w.until - 1e-4f;
            if (waiting is Coroutine c) return c.done;
            if (waiting is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Step()
        {
            frame = Time.frameCount;
            while (!done && stack.Count > 0)
            {
                if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested) { stack.Push(nested); continue; }
                if (yielded is WaitForSeconds w) w.until = Time.time + w.seconds;
                waiting = yielded;
                return;
            }
            done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Copies objects as the engine's Instantiate does, pointing references inside the copy at the copy.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                GameObject source = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>();
                bool building = EngineLoop.building;
                EngineLoop.building = true;
                GameObject copy = Copy(source, parent, map);
                copy.name = source.name + "(Clone)";
                copy.m_Active = source.m_Active;
                foreach (var pair in map.ToList())
                    if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
                EngineLoop.building = building;
                if (!building) EngineLoop.Awaken(copy);
                return original is GameObject ? copy : (Object)map[original];
            }
            return original.CloneObject();
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, m_Active = source.m_Active };
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = (Component)c.CloneObject();
                if (copy is Transform t)
                {
                    t.children = new List<Transform>();
                    go.Attach(t);
                    t.SetParentRaw(parent);
                }
                else go.Attach(copy);
                if (copy is MonoBehaviour m) { m.awoken = false; m.started = false; }
                map[c] = copy;
                EngineLoop.Added(copy);
            }
            foreach (Transform child in source.transform.children.ToList())
                Copy(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Value(f.GetValue(target), map));
        }

        static object Value(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : v;
            Type t = v.GetType();
            if (t.IsArray && !t.GetElementType().IsPrimitive)
            {
                Array a = (Array)((Array)v).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Value(a.GetValue(i), map), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(Value(item, map));
                return list;
            }
            if (t.IsClass && t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Value(f.GetValue(copy), map));
                return copy;
            }
            return v;
        }
    }
}
