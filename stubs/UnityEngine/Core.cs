// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform, coroutines, and the frame loop (Engine) that the host,
// a test or the example, steps. It is not the engine: there is no rendering, sound or asset loading,
// only what the game's scripts call and rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model with a frame loop that the host drives. A GameObject keeps its
    /// components in a list whose first entry is its Transform, and Engine keeps the list of scene
    /// objects. Each Step runs Awake and Start, then Update, advances coroutines, and carries out
    /// the destroys that Object.Destroy queued. Unlike Unity, transforms carry no rotation, and the
    /// loop sends no OnEnable, OnDisable, FixedUpdate or LateUpdate.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal double destroyAt = double.PositiveInfinity;

        public string name { get; set; }

        /// <summary>Destroys a GameObject (with its children, whose behaviours get OnDestroy) or a
        /// component after t seconds of scaled time; where a destroy is already pending, the earlier
        /// time wins.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!obj) return;
            obj.destroyAt = Math.Min(obj.destroyAt, Time.timeValue + t);
            Engine.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Engine.CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) Engine.CopyFields(c, (Component)pair.Value, map);
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        /// <summary>
        /// The rotation argument is ignored because transforms hold no rotation in this stub; Unity
        /// also sets the copy's rotation from it.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject ?? ((Component)(object)copy).gameObject).transform.position = position;
            return copy;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject o in Engine.objects)
                if (o.activeInHierarchy) found.AddRange(o.GetComponents<T>());
            return found.ToArray();
        }

        /// <summary>A destroyed object equals null and tests false, as in the engine.</summary>
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool inScene;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
            inScene = true;
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // In this stub, deactivating only ends the coroutines, and activating while a step
            // runs only brings Awake; Unity also sends OnDisable or OnEnable to the object's
            // behaviours.
            if (active == value) return;
            active = value;
            if (!value) Engine.EndCoroutines(this);
            else if (Engine.running) Engine.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the types that RequireComponent names first; a RectTransform takes the place
        /// of the plain Transform, as in the engine.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type t in required.types)
                    if (Array.Find(GetComponents<Component>(), t.IsInstanceOfType) == null) AddComponent(t);
            var component = (Component)Activator.CreateInstance(type, true);
            if (component is Transform rect)
            {
                Transform old = transform;
                rect.localPosition = old.localPosition;
                rect.localScale = old.localScale;
                rect.parentT = old.parentT;
                rect.children.AddRange(old.children);
                foreach (Transform child in rect.children) child.parentT = rect;
                if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
                rect.go = this;
                components[0] = rect;
                return rect;
            }
            // As the engine's serializer does, serialized arrays start empty, not null.
            for (Type t = type; t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.FieldType.IsArray && f.GetValue(component) == null)
                        f.SetValue(component, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            Attach(component);
            return component;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        /// <summary>Finds an active object of the scene by name.</summary>
        public static GameObject Find(string name) => Engine.FindActive(o => o.name == name);

        /// <summary>
        /// A tag that matches no active object gives null. Unity gives null only for a tag that is
        /// defined, and throws for a tag that is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.FindActive(o => o.tag == tag);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;
        /// <summary>
        /// In this stub this is a plain flag; in Unity, changing it on an active object also sends
        /// OnEnable or OnDisable to the behaviour.
        /// </summary>
        public virtual bool enabled { get => enabledValue; set => enabledValue = value; }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        internal Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        /// <summary>World position: children follow their parent's position and scale.</summary>
        public Vector3 position
        {
            // The parent's rotation plays no part here, unlike Unity, where a child's offset is
            // also rotated by its parents.
            get => parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set => localPosition = parentT == null ? value : Vector3.Unscale(value - parentT.position, parentT.lossyScale);
        }

        /// <summary>Setting the parent keeps the world position and scale.</summary>
        public Transform parent
        {
            get => parentT;
            set
            {
                Vector3 worldPosition = position, worldScale = lossyScale;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                localScale = value == null ? worldScale : Vector3.Unscale(worldScale, value.lossyScale);
                position = worldPosition;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position += translation;
    }

    /// <summary>UI transform; the anchored position is the local position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Begin((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null), methodName);

        /// <summary>Stops the coroutines that were started by this name.</summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            var c = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(c);
            c.Advance();
            return c;
        }
    }

    public class YieldInstruction { }

    /// <summary>Runs to its next yield each time its wait is over: null waits a frame,
    /// WaitForSeconds scaled time, WaitForSecondsRealtime unscaled time.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal string methodName;
        internal bool done, realtime;
        internal int resumeFrame;
        internal double resumeAt;

        internal bool Ready => Time.frameCount >= resumeFrame && (realtime ? Time.unscaledTimeValue : Time.timeValue) >= resumeAt;

        internal void Advance()
        {
            if (!routine.MoveNext()) { done = true; return; }
            // Any yielded value other than the two wait types waits only one frame here, a yielded
            // Coroutine included; Unity waits for a yielded Coroutine to finish.
            resumeFrame = Time.frameCount + 1;
            realtime = routine.Current is WaitForSecondsRealtime;
            if (routine.Current is WaitForSeconds wait) resumeAt = Time.timeValue + wait.seconds;
            else if (routine.Current is WaitForSecondsRealtime realtimeWait) resumeAt = Time.unscaledTimeValue + realtimeWait.seconds;
            else resumeAt = 0;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// The host's side of the engine: a test or the example builds a scene's objects, then steps the
    /// frame loop. Each step: Awake for new active behaviours, Start before their first Update,
    /// physics and contacts, Update, coroutines, pending destroys, then a requested scene load.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        internal static bool running;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Starts afresh: no objects, time at 0, no input or PlayerPrefs, and the given save
        /// folder and active scene. The game's own statics are left as they are.</summary>
        public static void Reset(string persistentDataPath, string sceneName = "")
        {
            foreach (GameObject o in objects) o.destroyed = true;
            objects.Clear();
            pendingDestroy.Clear();
            Physics2D.contacts.Clear();
            Physics2D.collisions.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.values.Clear();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            Application.persistentDataPath = persistentDataPath;
            SceneManagement.SceneManager.Reset(sceneName);
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset: it gets no
        /// messages and is not found, but its copies are part of the scene.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            prefab.inScene = false;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children) Prefab(child.gameObject);
            return prefab;
        }

        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Step(deltaTime);
        }

        public static void Step(float deltaTime = 1f / 60f)
        {
            running = true;
            Time.Advance(deltaTime);
            foreach (GameObject o in objects.ToArray()) AwakeTree(o);
            // Behaviours made during this step wait for the next one, as they have not started.
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours)
                if (b.awoken && !b.started && b.enabled && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            Physics2D.Simulate(Time.deltaTime);
            // Only Start and Update are sent to live behaviours in this loop; Unity also calls
            // FixedUpdate and LateUpdate each frame.
            foreach (MonoBehaviour b in behaviours)
                if (b.started && b.enabled && Live(b)) Send(b, "Update");
            foreach (MonoBehaviour b in behaviours)
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && c.Ready && Live(b)) c.Advance();
            foreach (MonoBehaviour b in behaviours) b.coroutines.RemoveAll(c => c.done);
            foreach (Object o in new List<Object>(pendingDestroy))
                if (o.destroyAt <= Time.timeValue) DestroyNow(o);
            pendingDestroy.RemoveWhere(o => o.destroyed);
            SceneManagement.SceneManager.FinishLoad();
            Input.EndFrame();
            running = false;
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
                foreach (Component c in o.components.ToArray())
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        /// <summary>Calls Awake once on each behaviour of an active object in the scene.</summary>
        internal static void AwakeTree(GameObject o)
        {
            if (!o.inScene || !o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (Transform child in o.transform.children.ToArray()) AwakeTree(child.gameObject);
        }

        internal static void EndCoroutines(GameObject o)
        {
            foreach (Component c in o.components)
                if (c is MonoBehaviour b)
                {
                    foreach (Coroutine co in b.coroutines) co.done = true;
                    b.coroutines.Clear();
                }
            foreach (Transform child in o.transform.children) EndCoroutines(child.gameObject);
        }

        internal static GameObject FindActive(Predicate<GameObject> match) =>
            objects.Find(o => !o.destroyed && o.activeInHierarchy && match(o));

        /// <summary>Sends a message to every behaviour of the object that declares it.</summary>
        internal static void SendToAll(GameObject o, string message, object argument)
        {
            foreach (Component c in o.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Send(b, message, argument);
        }

        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo m = FindMethod(b.GetType(), message, argument == null ? 0 : 1);
            try
            {
                m?.Invoke(b, argument == null ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount) found = m;
            return methods[(type, name)] = found;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            obj.destroyed = true;
            // A component that is destroyed on its own is only removed from its object in this
            // stub; Unity also sends OnDestroy to a MonoBehaviour destroyed this way, once its
            // object has been active.
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var o = (GameObject)obj;
            foreach (Component component in o.components.ToArray())
                if (component is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            EndCoroutines(o);
            foreach (Transform child in o.transform.children.ToArray()) DestroyNow(child.gameObject);
            o.transform.parentT?.children.Remove(o.transform);
            foreach (Component component in o.components) component.destroyed = true;
            objects.Remove(o);
        }

        /// <summary>Ends every object of the current scene.</summary>
        internal static void Unload()
        {
            foreach (GameObject o in objects.ToArray())
                if (o.transform.parentT == null) DestroyNow(o);
            pendingDestroy.Clear();
        }

        internal static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
            if (original.transform is RectTransform) copy.AddComponent<RectTransform>();
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.parentT = parent;
                parent.children.Add(copy.transform);
            }
            foreach (Component c in original.components)
                if (!(c is Transform))
                {
                    var component = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.Attach(component);
                    map[c] = component;
                }
            foreach (Transform child in original.transform.children) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Copies the serialized fields, as the engine does: all of its own components'
        /// state, and the public and [SerializeField] fields of the game's scripts. References to
        /// objects inside the copied tree point into the copy.</summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Engine).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(engineField || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (!(value is Array array)) return value;
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map), i);
            return copy;
        }
    }
}
