// Stand-in for Unity's player loop. The host program (the example, the tests) registers a builder
// per scene, loads the first scene and runs frames; this class keeps the live objects and sends the
// messages in Unity's order: Awake/OnEnable on activation, Start before the first Update, Update,
// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then the destroyed objects go.
// An exception thrown by a message is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal sealed class PendingInvoke
        {
            public readonly string method;
            public readonly float due;
            public PendingInvoke(string method, float due) { this.method = method; this.due = due; }
        }

        sealed class SceneEntry { public string name; public Action build; }

        /// <summary>Time of one frame before Time.timeScale, in seconds.</summary>
        public const float FrameStep = 0.02f;

        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly List<(Collider a, Collider b)> contacts = new List<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pendingLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        static readonly List<string> loadedScenes = new List<string>();
        static int building;
        static string buildingScene;

        /// <summary>Raised once a frame, after the coroutines and before LateUpdate; tweens and other
        /// asset stand-ins advance here.</summary>
        public static event Action Ticked;

        internal static string ActiveScene { get; private set; } = "";
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;

        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add(new SceneEntry { name = name, build = build });
        }

        /// <summary>Destroys every object and clears time, input, scenes' state and pending work, so a
        /// test starts from an empty player.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go.transform.parentRef == null) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            pendingLoads.Clear();
            loadedScenes.Clear();
            Ticked = null;
            SceneManager.ClearHandlers();
            Time.ResetClock();
            Input.ResetState();
            ActiveScene = "";
        }

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadFirstScene(string name) => DoLoad(name, LoadSceneMode.Single);

        /// <summary>Builds a scene's objects without waking them; the builder calls this for objects
        /// that are made while it runs (used for prefab assets and objects built in a helper).</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                t.gameObjectRef.inScene = false;
                objects.Remove(t.gameObjectRef);
            }
            return go;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

        public static void RunFrame()
        {
            if (pendingLoads.Count > 0)
            {
                // A held load does not block the loads queued after it here; in Unity, loads
                // queued behind an operation whose allowSceneActivation is false wait for it.
                var loads = pendingLoads.Where(l => l.op == null || l.op.allowSceneActivation).ToList();
                pendingLoads.RemoveAll(loads.Contains);
                foreach (var load in loads)
                {
                    DoLoad(load.name, load.mode);
                    load.op?.Complete();
                }
            }
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate runs exactly once a frame here. Unity runs it zero or more times a
            // frame, once for each fixed step that the elapsed time covers.
            foreach (var mb in LiveBehaviours()) if (Runs(mb)) CallMessage(mb, "FixedUpdate");
            foreach (var pair in contacts.ToArray())
            {
                if (!pair.a || !pair.b || !pair.a.gameObject.activeInHierarchy || !pair.b.gameObject.activeInHierarchy) { contacts.Remove(pair); continue; }
                SendContact(pair.a.gameObject, "OnTriggerStay", pair.b);
                SendContact(pair.b.gameObject, "OnTriggerStay", pair.a);
            }
            foreach (var mb in LiveBehaviours()) if (Runs(mb)) CallMessage(mb, "Update");
            foreach (var mb in LiveBehaviours()) RunInvokes(mb);
            StepCoroutines(false);
            Ticked?.Invoke();
            foreach (var mb in LiveBehaviours()) if (Runs(mb)) CallMessage(mb, "LateUpdate");
            GUI.Drawn.Clear();
            // OnGUI runs once a frame here; Unity calls it several times a frame, once for each
            // GUI event, such as layout and repaint.
            foreach (var mb in LiveBehaviours()) if (Runs(mb)) CallMessage(mb, "OnGUI");
            StepCoroutines(true);
            FlushDestroyed();
            Input.EndFrame();
        }

        static bool Runs(MonoBehaviour mb) => mb.started && mb.isActiveAndEnabled && !mb.destroyed;

        static void RunStarts()
        {
            foreach (var mb in LiveBehaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
        }

        internal static IEnumerable<GameObject> LiveObjects() => objects.Where(o => !o.destroyed).ToArray();

        static MonoBehaviour[] LiveBehaviours()
            => objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            go.sceneName = building > 0 ? buildingScene : ActiveScene;
            objects.Add(go);
        }

        internal static void AdoptIntoScene(GameObject go)
        {
            foreach (var t in go.transform.SelfAndDescendants())
            {
                var g = t.gameObjectRef;
                if (g.inScene) continue;
                g.inScene = true;
                objects.Add(g);
            }
        }

        internal static void ClonePlaced(GameObject root)
        {
            var parent = root.transform.parentRef;
            if (parent != null && !parent.gameObject.inScene) return;
            foreach (var t in root.transform.SelfAndDescendants()) t.gameObjectRef.sceneName = parent?.root.gameObject.sceneName ?? (building > 0 ? buildingScene : ActiveScene);
            AdoptIntoScene(root);
            if (building == 0) WakeHierarchy(root);
        }

        internal static void ComponentAdded(Component c)
        {
            if (building > 0 || !(c is MonoBehaviour mb)) return;
            if (mb.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabledCalled = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.onEnabledCalled) return;
            mb.onEnabledCalled = false;
            CallMessage(mb, "OnDisable");
        }

        /// <summary>Wakes every object of a freshly built or cloned hierarchy that is active.</summary>
        internal static void WakeHierarchy(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants().ToList())
            {
                var go = t.gameObjectRef;
                if (!go.activeInHierarchy) continue;
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) if (!mb.destroyed) Wake(mb);
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            if (!go.inScene || building > 0) return;
            foreach (var t in go.transform.SelfAndDescendants().ToList())
            {
                var g = t.gameObjectRef;
                if (active && !g.activeInHierarchy) continue;
                if (!active && !g.activeSelf && g != go) continue;
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed) continue;
                    if (active) Wake(mb);
                    else
                    {
                        Sleep(mb);
                        mb.StopAllCoroutines();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || building > 0 || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            methodCache[(type, name)] = m;
            return m;
        }

        internal static bool CallMessage(Object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null) return false;
            var parameters = method.GetParameters();
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
                if (args[i] != null && !parameters[i].ParameterType.IsInstanceOfType(args[i])) return false;
            try
            {
                var result = method.Invoke(target, args.Length == 0 ? null : args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                received |= value == null ? CallMessage(mb, name) || CallMessage(mb, name, new object[] { null }) : CallMessage(mb, name, value);
            return received;
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.invokes.Count == 0 || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            foreach (var invoke in mb.invokes.ToArray())
            {
                if (invoke.due > Time.time) continue;
                mb.invokes.Remove(invoke);
                CallMessage(mb, invoke.method);
            }
        }

        // ---- triggers (the host reports contacts; physics does not run) ----

        /// <summary>Two colliders touch: trigger messages when either is a trigger, else collision
        /// messages, sent to both sides as in Unity.</summary>
        public static void Enter(Collider a, Collider b)
        {
            // No Rigidbody is required here. In Unity, trigger and collision messages are sent
            // only when at least one of the two colliders has a Rigidbody.
            if (!a.isTrigger && !b.isTrigger)
            {
                SendContact(a.gameObject, "OnCollisionEnter", new Collision(b));
                SendContact(b.gameObject, "OnCollisionEnter", new Collision(a));
                return;
            }
            if (!contacts.Contains((a, b))) contacts.Add((a, b));
            SendContact(a.gameObject, "OnTriggerEnter", b);
            SendContact(b.gameObject, "OnTriggerEnter", a);
        }

        public static void Exit(Collider a, Collider b)
        {
            contacts.Remove((a, b));
            contacts.Remove((b, a));
            // Only trigger messages are sent here, even for two non-trigger colliders, whose
            // parting Unity reports as OnCollisionExit. OnCollisionStay is never sent in this
            // stub.
            SendContact(a.gameObject, "OnTriggerExit", b);
            SendContact(b.gameObject, "OnTriggerExit", a);
        }

        static void SendContact(GameObject go, string message, object other)
        {
            var body = go.GetComponentInParent<Rigidbody>();
            var receivers = body != null && body.gameObject != go ? new[] { go, body.gameObject } : new[] { go };
            foreach (var receiver in receivers)
                foreach (var mb in receiver.components.OfType<MonoBehaviour>().ToList())
                    // As in Unity, a contact message may be written without its parameter.
                    if (mb.gameObject.activeInHierarchy && !mb.destroyed && !CallMessage(mb, message, other)) CallMessage(mb, message);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                coroutine.Stop();
                return coroutine;
            }
            owner.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var mb in LiveBehaviours())
                foreach (var c in mb.coroutines.ToArray())
                    if (!c.done && c.Ready(endOfFrame)) c.Step();
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        static void FlushDestroyed()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.due > Time.time + 0.0001f) continue;
                destroyQueue.Remove(entry);
                if (!Object.IsNull(entry.obj)) DestroyNow(entry.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                    foreach (var c in go.components.ToArray()) DestroyComponent(c);
                    go.transform.parentRef?.children.Remove(go.transform);
                    go.destroyed = true;
                    objects.Remove(go);
                    contacts.RemoveAll(p => p.a.gameObject == go || p.b.gameObject == go);
                    break;
                case Transform t:
                    DestroyNow(t.gameObject);
                    break;
                case Component c:
                    DestroyComponent(c);
                    c.gameObject.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.gameObject.inScene)
                {
                    Sleep(mb);
                    mb.StopAllCoroutines();
                    if (mb.awoken) CallMessage(mb, "OnDestroy");
                }
                mb.invokes.Clear();
            }
            c.destroyed = true;
        }

        // ---- scenes ----

        internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op)
            => pendingLoads.Add((name, mode, op));

        static void DoLoad(string name, LoadSceneMode mode)
        {
            var entry = scenes.FirstOrDefault(s => s.name == name);
            // As in Unity, a scene that isn't in the list is not loaded: the loaded scenes stay as
            // they are and no sceneLoaded is raised.
            if (entry == null)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in objects.Where(o => o.transform.parentRef == null && !o.dontDestroyOnLoad).ToArray())
                    DestroyNow(go);
                contacts.Clear();
                loadedScenes.Clear();
                ActiveScene = name;
            }
            loadedScenes.Add(name);
            int before = objects.Count;
            building++;
            buildingScene = name;
            try
            {
                entry.build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                building--;
            }
            foreach (var go in objects.Skip(before).ToList())
                foreach (var c in go.components.OfType<MonoBehaviour>()) Cloner.FillSerializedDefaults(c);
            var built = objects.Skip(before).Where(o => o.transform.parentRef == null).ToList();
            foreach (var root in built) if (!root.destroyed) WakeHierarchy(root);
            SceneManager.RaiseLoaded(new Scene(name), mode);
        }

        /// <summary>Unloads a loaded scene's objects; those kept by DontDestroyOnLoad stay, and, as in
        /// Unity, the last loaded scene is not unloaded.</summary>
        internal static void Unload(string name)
        {
            if (loadedScenes.Count == 1 && loadedScenes[0] == name)
            {
                Debug.LogError("Unloading the last loaded scene " + name + "(build index: " + SceneIndex(name) + "), is not supported. Please use SceneManager.LoadScene() to switch to another scene.");
                return;
            }
            if (!loadedScenes.Remove(name)) return;
            foreach (var go in objects.Where(o => o.transform.parentRef == null && o.sceneName == name && !o.dontDestroyOnLoad).ToArray())
                DestroyNow(go);
        }

        // ---- finding ----

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed && (includeInactive || !(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        internal static GameObject FindByPath(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var go in LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parentRef;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!rooted || t.parentRef == null)) return go;
            }
            return null;
        }

        /// <summary>Finds an object by its path from a root ("Canvas/LoginButton"), inactive ones too,
        /// as the host addresses objects.</summary>
        public static GameObject FindAny(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var root in LiveObjects().Where(o => o.transform.parentRef == null && o.name == parts[0]))
            {
                var found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null) return found.gameObject;
            }
            return null;
        }
    }
}
