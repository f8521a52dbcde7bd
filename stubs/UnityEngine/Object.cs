// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour):
// not Unity's code, a small replacement that behaves as the engine does where the game rests on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal bool destroyed;
        /// <summary>
        /// Ids count up from 1 for every object made here, whether scene object or asset, while
        /// Unity gives objects created at run time negative instance ids.
        /// </summary>
        [NonSerialized] readonly int id = ++nextId;
        [NonSerialized] internal bool dontDestroyOnLoad;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object o) { Destroy(o, 0f); }
        public static void Destroy(Object o, float t)
        {
            if (IsNull(o)) return;
            World.destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));
        }
        /// <summary>
        /// Objects made while World.assetMode was set are destroyed here like any other object,
        /// while Unity refuses to destroy assets unless allowDestroyingAssets is passed.
        /// </summary>
        public static void DestroyImmediate(Object o) { if (!IsNull(o)) o.DestroyNow(); }
        internal virtual void DestroyNow() { destroyed = true; }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate(original, null); }
        public static Object Instantiate(Object original) { return Instantiate(original, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static Object Instantiate(Object original, Transform parent)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // The copy is shallow, so arrays, lists and nested objects stay shared with the
                // original, while Unity's Instantiate copies the serialized data into new
                // instances.
                var copy = (Object)original.MemberwiseClone();
                typeof(Object).GetField("id", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(copy, ++nextId);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = srcGo.CloneShell(map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) Serialization.CopyFields(c, (Component)pair.Value, map);
            clone.name = srcGo.name + "(Clone)";
            if (parent != null) clone.transform.SetParentRaw(parent);
            else World.AddRoot(clone);
            clone.RefreshActive();
            return (Object)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (var go in World.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool isAsset;
        [NonSerialized] bool lastActive;
        bool active = true;
        /// <summary>
        /// Any int is accepted, while Unity's layer setter rejects values outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is stored unchecked, while Unity throws when a tag that is not defined in the
        /// project is assigned.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = World.assetMode;
            bool rect = types.Contains(typeof(RectTransform));
            AttachNew(rect ? new RectTransform() : new Transform());
            if (!isAsset) World.AddRoot(this);
            lastActive = activeInHierarchy;
            foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }
        GameObject(bool shell) { }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            RefreshActive();
        }

        internal void RefreshActive()
        {
            if (isAsset || destroyed) return;
            bool now = activeInHierarchy;
            if (now != lastActive)
            {
                lastActive = now;
                foreach (var c in components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (now) c.Activate();
                    else if (c is MonoBehaviour mb) { mb.Deactivate(); Coroutines.StopAll(mb); }
                    else c.Deactivate();
                }
            }
            foreach (var child in transform.children.ToArray()) child.gameObject.RefreshActive();
        }

        internal void AttachNew(Component c)
        {
            c.gameObject = this;
            if (c is Transform && components.Count > 0)
            {
                var old = transform;
                var t = (Transform)c;
                t.CopyFrom(old);
                components[0] = c;
                t.parentTransform = old.parentTransform;
                if (t.parentTransform != null) t.parentTransform.children[t.parentTransform.children.IndexOf(old)] = t;
                foreach (var child in old.children) { child.parentTransform = t; t.children.Add(child); }
            }
            else components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // Only m_Type0 of each RequireComponent is honoured here, while Unity also adds the
            // second and third types the attribute can name.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            if (type == typeof(RectTransform) && transform is RectTransform) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Serialization.Init(c);
            AttachNew(c);
            if (!isAsset && activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return transform.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return transform.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { transform.GetComponentsInChildren(includeInactive, result); }
        /// <summary>
        /// This property only stores the value, while in Unity flags such as DontSave and
        /// HideInHierarchy change how the object is saved and shown in the editor.
        /// </summary>
        public HideFlags hideFlags { get; set; }
        /// <summary>
        /// Every scene object, including one passed to DontDestroyOnLoad, reports the active
        /// scene's name, and rootCount counts all roots together, while Unity moves such objects
        /// into a separate scene named DontDestroyOnLoad.
        /// </summary>
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene { name = isAsset ? "" : SceneManagement.SceneManager.activeScene, rootCount = isAsset ? 0 : World.roots.Count }; } }
        public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

        public static GameObject Find(string name)
        {
            // The whole name is compared literally, while Unity treats a name containing '/' as a
            // path and walks down the hierarchy along it.
            return World.AllSceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        internal GameObject CloneShell(Dictionary<object, object> map)
        {
            var go = new GameObject(true) { name = name, layer = layer, tag = tag, active = active, isAsset = World.assetMode };
            map[this] = go;
            foreach (var c in components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            go.transform.CopyFrom(transform);
            foreach (var child in transform.children)
                child.gameObject.CloneShell(map).transform.SetParentRaw(go.transform);
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToArray()) child.gameObject.DestroyNow();
            bool wasActive = activeInHierarchy && !isAsset;
            foreach (var c in components.ToArray())
            {
                if (wasActive) c.Deactivate();
                c.Destroyed();
            }
            destroyed = true;
            transform.SetParentRaw(null);
            World.roots.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            GetComponentsInChildren(includeInactive, result);
            return result.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { result.Clear(); Collect(transform, includeInactive, result); }
        static void Collect<T>(Transform t, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            result.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children) Collect(child, includeInactive, result);
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) result.AddRange(t.gameObject.GetComponents<T>());
            return result.ToArray();
        }

        [NonSerialized] internal bool awoken, enabledCalled, started;
        internal virtual bool IsEnabled { get { return true; } }
        internal void Activate()
        {
            if (!awoken) { awoken = true; Messages.Send(this, "Awake"); }
            if (IsEnabled && !enabledCalled && !destroyed && gameObject.activeInHierarchy) { enabledCalled = true; Messages.Send(this, "OnEnable"); }
        }
        internal void Deactivate()
        {
            if (enabledCalled) { enabledCalled = false; Messages.Send(this, "OnDisable"); }
        }
        internal void Destroyed()
        {
            if (awoken) Messages.Send(this, "OnDestroy");
            destroyed = true;
            if (this is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb); }
        }
        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform destroys its whole GameObject here, while Unity refuses to
            // destroy a Transform and logs an error instead.
            if (this is Transform) { gameObject.DestroyNow(); return; }
            if (gameObject.activeInHierarchy && !gameObject.isAsset) Deactivate();
            Destroyed();
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        internal override bool IsEnabled { get { return m_Enabled; } }
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject.isAsset || !gameObject.activeInHierarchy) return;
                if (value) Activate(); else Deactivate();
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public static void print(object message) { Debug.Log(message); }
        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (cache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethod);
            if (m == null && argCount == 1) m = Find(type, name, 0);
            return cache[key] = m;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            if (c.destroyed && name != "OnDestroy") return;
            var m = Find(c.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try { if (m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator routine && name == "Start") ((MonoBehaviour)c).StartCoroutine(routine); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool assetMode;

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !roots.Contains(go)) roots.Add(go); }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>();
            foreach (var r in roots.ToArray().Reverse()) stack.Push(r.transform);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.gameObject.destroyed) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToArray()).ToList();
        }

        internal static void ProcessDestroys(bool all)
        {
            var due = destroyQueue.Where(p => all || p.Value <= Time.time).ToList();
            foreach (var p in due) { destroyQueue.Remove(p); Object.DestroyImmediate(p.Key); }
        }
    }
}

namespace UnityEngine
{
    static class Serialization
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsLiteral &&
                        (t.Assembly == engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly))
                        yield return f;
        }

        /// Fills null serialized fields as Unity's serializer does: "" for strings, empty arrays and lists, new serializable objects.
        internal static void Init(object target)
        {
            for (var t = target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.GetValue(target) != null || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsAbstract && !typeof(Delegate).IsAssignableFrom(ft) && (ft.IsDefined(typeof(SerializableAttribute)) || ft.Assembly == engine || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        && ft.GetConstructor(Type.EmptyTypes) != null) f.SetValue(target, Activator.CreateInstance(ft));
                }
        }

        /// Copies the serialized fields of a component into its clone, pointing references into the cloned hierarchy at the clones.
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType()))
            {
                object v = f.GetValue(from);
                if (v is Delegate || v is IDictionary || v != null && !v.GetType().IsValueType && !(v is string) && !(v is Object) && !(v is IList) &&
                    v.GetType().Assembly != engine && !v.GetType().IsDefined(typeof(SerializableAttribute))) continue;
                if (f.IsInitOnly && !(v is Object) && v != null && !f.FieldType.IsValueType) CopyInto(v, f.GetValue(to), map);
                else f.SetValue(to, Copy(v, map));
            }
        }

        static void CopyInto(object from, object to, Dictionary<object, object> map)
        {
            if (from is IList src && to is IList dst && !to.GetType().IsArray) { dst.Clear(); foreach (var x in src) { var c = Copy(x, map); if (c != null || !(x is Delegate)) dst.Add(c); } }
            else if (to != null && !(from is IDictionary)) CopyFields(from, to, map);
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            if (v is Delegate) return null;
            if (v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                return arr;
            }
            var type = v.GetType();
            if (!(v is IList) && type.Assembly != engine && !type.IsDefined(typeof(SerializableAttribute))) return null;
            if (type.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null) return v;
            object copy = Activator.CreateInstance(type, true);
            CopyInto(v, copy, map);
            return copy;
        }
    }
}
