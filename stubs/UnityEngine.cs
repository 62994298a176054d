// Stand-in for the UnityEngine engine (not the engine): the object model that the game's scripts use,
// with the engine's messages found by name and run frame by frame through Engine.Frame. It draws
// nothing and detects no collisions: the caller reports contacts with Engine.Touch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (!a || !b) ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Returns only the name; Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Marks the root of any object as kept; Unity only accepts root GameObjects or their
        /// components and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is GameObject g ? g.transform : ((Component)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        /// <summary>Clones the object's GameObject with its components and children; references inside
        /// the copied hierarchy point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in Engine.Fields(c.GetType()))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (v is Object[] arr)
                    {
                        var copied = (Object[])arr.Clone();
                        for (int i = 0; i < copied.Length; i++)
                            if (copied[i] is Object e && map.TryGetValue(e, out Object m)) copied[i] = m;
                        f.SetValue(c, copied);
                    }
                }
            Engine.Activated(copy, false);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            if (parent != null) go.transform.Attach(parent);
            foreach (Component c in source.components.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones included, and
                // reference-typed values such as lists end up shared with the original. Unity
                // copies only serialized fields, so other fields start from their initializers.
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform) Clone(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Components on active objects only.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = Engine.objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool asset;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.Activated(this, was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Engine.loading) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// Includes components on inactive children; Unity's parameterless overload leaves out
        /// inactive GameObjects.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>(components.OfType<T>());
            foreach (Transform child in transform) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list.ToArray();
        }

    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        internal virtual Component Copy() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Engine.SetEnabled(mb, value);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        internal override Component Copy()
        {
            var c = (MonoBehaviour)base.Copy();
            c.awoken = c.started = c.onEnabled = false;
            return c;
        }

        /// <summary>
        /// Writes straight to the console, where Unity logs through Debug.Log.
        /// </summary>
        public static void print(object message) { Console.WriteLine(message); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Pending { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke() { Engine.invokes.RemoveAll(p => p.target == this); }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(p => p.target == this && p.method == methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;

        public Vector3 position
        {
            // Only adds offsets up the parent chain, with no rotation or scale, where Unity
            // applies the parents' full transform.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent { get { return _parent; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = null;
            if (newParent != null) Attach(newParent);
            if (worldPositionStays) position = world;
            Engine.Activated(gameObject, was);
        }

        internal void Attach(Transform newParent)
        {
            _parent = newParent;
            newParent._children.Add(this);
        }

        internal void Detach()
        {
            if (_parent != null) _parent._children.Remove(this);
        }

        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int index) { return _children[index]; }
        public IEnumerator GetEnumerator() { return _children.ToList().GetEnumerator(); }
    }

    /// <summary>Not part of Unity's API: the stand-in's loop, which the start and the tests drive.</summary>
    public static class Engine
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Collider2D[]> triggerContacts = new List<Collider2D[]>();
        internal static bool loading;
        static float _fixedTime;
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        /// <summary>Every GameObject that is active in the scene.</summary>
        public static IEnumerable<GameObject> ActiveObjects { get { return objects.Where(g => g.activeInHierarchy).ToList(); } }

        /// <summary>Makes an object (and its children) an asset: it takes no part in the scene until
        /// it is instantiated.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.asset = true;
        }

        /// <summary>Objects made inside build get their Awake and OnEnable only once it returns, as
        /// objects of a loaded scene do.</summary>
        public static void Load(Action build)
        {
            int first = objects.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        Wake(mb);
        }

        /// <summary>Destroys every object and clears the clock, for a new launch.</summary>
        public static void Reset()
        {
            foreach (GameObject root in objects.Where(g => g.transform.parent == null).ToList()) DestroyTree(root, true);
            objects.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            triggerContacts.Clear();
            Physics2D.ignored.Clear();
            Time.time = 0;
            _fixedTime = 0;
            SceneManagement.SceneManager.pending = null;
        }

        /// <summary>One frame: Start, fixed steps, Update, invokes, animators, LateUpdate, destroys,
        /// then a pending scene load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.time += deltaTime;
            List<MonoBehaviour> toStart;
            while ((toStart = Behaviours(false).Where(b => !b.started).ToList()).Count > 0)
                foreach (MonoBehaviour b in toStart)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            while (_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                _fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep();
            }
            Time.deltaTime = deltaTime;
            Broadcast("Update");
            foreach (Pending p in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToList())
            {
                if (!invokes.Contains(p)) continue;
                if (p.repeat >= 0) p.due += Math.Max(p.repeat, deltaTime);
                else invokes.Remove(p);
                if (p.target) Send(p.target, p.method);
            }
            foreach (Animator a in Components<Animator>().Where(a => a.enabled))
                a.Advance(deltaTime);
            Broadcast("LateUpdate");
            FlushDestroys();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Runs frames at 60 a second for the given game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 60); i++) Frame(1f / 60f);
        }

        /// <summary>The contact that a physics engine would report between a mover and another
        /// object: trigger messages when the other's collider is a trigger, else collision messages
        /// with the nearest point of the other's bounds. A landing puts the mover on top of the other and
        /// makes its body rest there until it moves up.</summary>
        public static void Touch(GameObject mover, GameObject other, bool landing)
        {
            Collider2D a = mover.GetComponent<Collider2D>(), b = other.GetComponent<Collider2D>();
            if (b.isTrigger)
            {
                triggerContacts.Add(new[] { a, b });
                SendAll(other, "OnTriggerEnter2D", a);
                SendAll(mover, "OnTriggerEnter2D", b);
                return;
            }
            if (Physics2D.ignored.Contains((a, b)) || !a.enabled || !b.enabled) return;
            Rigidbody2D body = mover.GetComponent<Rigidbody2D>();
            if (landing && body != null)
            {
                body.RestOn(b);
                mover.transform.position = mover.transform.position + new Vector3(0, b.bounds.max.y - a.bounds.min.y, 0);
            }
            Vector2 point = b.bounds.ClosestPoint(a.bounds.center);
            SendAll(mover, "OnCollisionEnter2D", new Collision2D(b, point));
            SendAll(other, "OnCollisionEnter2D", new Collision2D(a, point));
        }

        /// <summary>Sends a message with an optional argument to every active script, as the engine
        /// does for application events.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours(true))
                if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, message, args);
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled) Send(b, message, arg);
        }

        static void PhysicsStep()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody2D body in Components<Rigidbody2D>())
            {
                Vector2 v = body.velocity + (Physics2D.gravity * body.gravityScale + body.force * (1f / body.mass)) * dt;
                body.force = Vector2.zero;
                Collider2D own = body.GetComponent<Collider2D>();
                if (body.restingOn != null && (v.y > 0 || !body.restingOn.enabled || (own != null && !own.enabled)))
                    body.restingOn = null;
                if (body.restingOn != null)
                {
                    v.y = 0;
                    SendAll(body.gameObject, "OnCollisionStay2D", new Collision2D(body.restingOn, body.transform.position));
                }
                body.velocity = v;
                body.transform.position = body.transform.position + (Vector3)(v * dt);
            }
            foreach (Collider2D[] pair in triggerContacts.ToList())
                if (!pair[0] || !pair[1] || !pair[0].bounds.Intersects(pair[1].bounds))
                {
                    triggerContacts.Remove(pair);
                    if (pair[0]) SendAll(pair[0].gameObject, "OnTriggerExit2D", pair[1]);
                    if (pair[1]) SendAll(pair[1].gameObject, "OnTriggerExit2D", pair[0]);
                }
        }

        static IEnumerable<T> Components<T>()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
        }

        static List<MonoBehaviour> Behaviours(bool started)
        {
            return Components<MonoBehaviour>().Where(b => b.enabled && b.awoken && (!started || b.started)).ToList();
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy) SetEnabled(mb, true);
        }

        internal static void SetEnabled(MonoBehaviour mb, bool on)
        {
            if (mb.onEnabled == on) return;
            mb.onEnabled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Runs Awake/OnEnable or OnDisable through a hierarchy whose activity changed.</summary>
        internal static void Activated(GameObject go, bool wasActive)
        {
            if (loading || go.activeInHierarchy == wasActive) return;
            bool now = go.activeInHierarchy;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (now) Wake(mb);
                else if (mb.onEnabled) SetEnabled(mb, false);
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Activated(child.gameObject, wasActive);
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o is GameObject go) DestroyTree(go, true);
                else if (o is Component c && c)
                {
                    if (c is MonoBehaviour mb) Retire(mb);
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
        }

        internal static void DestroyTree(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform) DestroyTree(child.gameObject, false);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Retire(mb);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            if (detach) go.transform.Detach();
            objects.Remove(go);
        }

        static void Retire(MonoBehaviour mb)
        {
            if (mb.onEnabled) SetEnabled(mb, false);
            invokes.RemoveAll(p => p.target == mb);
            if (mb.awoken) Send(mb, "OnDestroy");
            mb.destroyed = true;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.Name.StartsWith("<gameObject>")) yield return f;
        }

        /// <summary>Calls a script's method by name, private ones and those of base classes too.</summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message;
            if (!_methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                _methods[key] = method;
            }
            if (method == null) return;
            // Rethrows the script's exception, which stops the rest of the frame; Unity logs an
            // exception thrown in a message method and carries on with the other scripts.
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }
}
