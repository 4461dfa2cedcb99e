// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, ScriptableObject). Objects live in EngineHost's scene registry; the
// messages, coroutines and destruction run through EngineHost as Unity's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
            => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Cloner.Clone(original, parent, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineHost.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is marked through its root, whereas Unity only honours DontDestroyOnLoad
            // for root GameObjects or components on them and warns otherwise.
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
            => (T)EngineHost.FindObjects(typeof(T), includeInactive).FirstOrDefault();
        public static Object FindObjectOfType(Type type) => EngineHost.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
            => EngineHost.FindObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        /// <summary>As in Unity, the array is made of the type asked for, so it casts to that array type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = EngineHost.FindObjects(type, false).ToArray();
            var array = (Object[])Array.CreateInstance(type, found.Length);
            found.CopyTo(array, 0);
            return array;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool inScene;
        internal bool dontDestroyOnLoad;
        internal string sceneName;
        Transform transformRef;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && components.Contains(typeof(RectTransform));
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.gameObjectRef = this;
            this.components.Add(transformRef);
            EngineHost.Register(this);
            if (components != null)
                foreach (var type in components)
                    if (type != typeof(RectTransform) && type != typeof(Transform)) AddComponent(type);
        }

        public Transform transform => transformRef;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here, and FindGameObjectsWithTag gives an empty array
        /// for an unknown one. Unity instead throws when a tag not defined in the project is set or
        /// searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        int layerValue;
        // As in Unity, a destroyed object's layer cannot be read.
        public int layer { get => destroyed ? throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.") : layerValue; set => layerValue = value; }
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => inScene && !destroyed && ActiveUpwards();
        public Scene scene => new Scene(transform.root.gameObject.dontDestroyOnLoad ? "DontDestroyOnLoad" : transform.root.gameObject.sceneName);

        internal bool ActiveUpwards()
        {
            for (var t = transformRef; t != null; t = t.parentRef)
                if (!t.gameObjectRef.activeSelfFlag) return false;
            return true;
        }

        internal void ReplaceTransform(Transform t)
        {
            t.CopyFrom(transformRef);
            components[0] = t;
            t.gameObjectRef = this;
            transformRef = t;
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (before != after) EngineHost.HierarchyActiveChanged(this, after);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transformRef is RectTransform)) ReplaceTransform(new RectTransform());
                return transformRef;
            }
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObjectRef = this;
            components.Add(component);
            EngineHost.ComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public Component GetComponentInChildren(Type type) => (Component)GetComponentsInChildren(type, false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        internal IEnumerable<object> GetComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && inScene) yield break;
            foreach (var c in components.ToArray())
                if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            foreach (var child in transformRef.children.ToArray())
                foreach (var c in child.gameObjectRef.GetComponentsInChildren(type, includeInactive))
                    yield return c;
        }

        public T GetComponentInParent<T>()
        {
            // Inactive parents are searched too in this stub, while Unity's GetComponentInParent
            // without includeInactive skips components on inactive GameObjects.
            for (var t = transformRef; t != null; t = t.parentRef)
            {
                var c = t.gameObjectRef.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInParent<T>()
        {
            var list = new List<T>();
            for (var t = transformRef; t != null; t = t.parentRef) list.AddRange(t.gameObjectRef.GetComponents<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            for (var t = transformRef; t != null; t = t.parentRef)
                received |= EngineHost.SendMessageTo(t.gameObjectRef, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is not used, so a message with no receiver logs nothing here.
            // Unity logs an error for that case under RequireReceiver.
            foreach (var go in transformRef.SelfAndDescendants().Select(t => t.gameObjectRef).ToList())
                EngineHost.SendMessageTo(go, methodName, value);
        }

        public static GameObject Find(string name) => EngineHost.FindByPath(name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag)
            => EngineHost.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef?.transform;
        public override string name { get => gameObjectRef?.name; set { if (gameObjectRef != null) gameObjectRef.name = value; } }
        public string tag { get => gameObjectRef.tag; set => gameObjectRef.tag = value; }

        public bool CompareTag(string tag) => gameObjectRef.CompareTag(tag);
        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRef.GetComponent(type);
        public Component GetComponent(string type) => gameObjectRef.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObjectRef.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>() => gameObjectRef.GetComponentsInParent<T>();
        public void SendMessage(string methodName) => gameObjectRef.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectRef.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
            => gameObjectRef.SendMessageUpwards(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => gameObjectRef.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                EngineHost.EnabledChanged(this);
            }
        }
        internal void SetEnabledSilently(bool value) => enabledFlag = value;
        public bool isActiveAndEnabled => enabledFlag && gameObjectRef != null && gameObjectRef.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabledCalled;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<EngineHost.PendingInvoke> invokes = new List<EngineHost.PendingInvoke>();

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = EngineHost.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            var coroutine = StartCoroutine(routine);
            coroutine.methodName = methodName;
            return coroutine;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in coroutines.ToArray()) if (c.Root == routine) c.Stop();
        }
        public void StopCoroutine(string methodName)
        {
            foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (var c in coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time) => invokes.Add(new EngineHost.PendingInvoke(methodName, Time.time + time));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            EngineHost.CallMessage(so, "Awake");
            EngineHost.CallMessage(so, "OnEnable");
            return so;
        }
    }

    /// <summary>Unity's error for a destroyed object that is still used.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
