// Engine stand-in: the frame loop, life cycle, coroutines, deferred destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The host surface: the only members that the real engine lacks. The start program and the tests drive the engine here.
    public static class EngineHost
    {
        public static string PersistentDataPath
        {
            get => Application.persistentDataPath;
            set { Application.persistentDataPath = value; PlayerPrefs.Drop(); }
        }

        public static void Reset()
        {
            foreach (var go in Runtime.gameObjects.ToArray()) Runtime.DestroyNow(go, false);
            Runtime.gameObjects.Clear();
            Runtime.components.Clear();
            Runtime.coroutines.Clear();
            Runtime.destroyQueue.Clear();
            Runtime.pending.Clear();
            Runtime.scenes.Clear();
            Runtime.pendingScene = -1;
            Runtime.activeScene = -1;
            Runtime.frame = 0;
            Input.Clear();
            PlayerPrefs.Drop();
        }

        public static void BuildAssets(Action build)
        {
            Runtime.buildingAssets = true;
            try { build(); } finally { Runtime.buildingAssets = false; }
        }

        public static void RegisterScene(string name, Action build) => Runtime.scenes.Add((name, build));

        public static void LoadFirstScene() => Runtime.Load(0);

        public static void Touch(TouchPhase phase, Vector2 screenPosition) => Input.Feed(phase, screenPosition);

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.deltaTime));
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step() => Runtime.Step();
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool buildingAssets, loading;
        internal static int frame, pendingScene = -1, activeScene = -1;
        static long lastId;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> orders = new Dictionary<Type, int>();

        internal static long NextId() => ++lastId;
        /// <summary>
        /// Game time is the frame count at a fixed 60 frames per second, not measured time as in
        /// Unity. For example, a WaitForSeconds(0.5f) started at frame 12 (0.2 s) sets resumeAt to
        /// 0.7 and resumes at frame 42.
        /// </summary>
        internal static double Now => frame / 60.0;

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            components.Add(c);
            if (c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (loading) { if (!pending.Contains(c)) pending.Add(c); return; }
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!c.enabledSent && (!(c is Behaviour b) || b.enabled))
            {
                c.enabledSent = true;
                Send(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c.enabledSent)
            {
                c.enabledSent = false;
                Send(c, "OnDisable");
            }
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset) return;
            bool now = go.activeInHierarchy;
            if (wasActive == now) return;
            foreach (var g in go.transform.Hierarchy())
            {
                if (now && !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToArray())
                {
                    if (c.destroyed) continue;
                    if (now) Wake(c);
                    else { Sleep(c); if (c is MonoBehaviour mb) StopCoroutines(mb, null); }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject.isAsset || b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(type, name)] = m;
            return m;
        }

        internal static void Send(Component c, string message)
        {
            var m = FindMethod(c.GetType(), message);
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        static int Order(Type t)
        {
            if (!orders.TryGetValue(t, out int o))
                orders[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(false)?.order ?? 0;
            return o;
        }

        static List<Component> Sorted(IEnumerable<Component> list) => list.OrderBy(c => Order(c.GetType())).ThenBy(c => c.id).ToList();

        /// <summary>
        /// Each frame sends only Start and then Update, so FixedUpdate, LateUpdate and Unity's
        /// other per-frame messages are never called here.
        /// </summary>
        internal static void Step()
        {
            frame++;
            Input.BeginFrame();
            var live = Sorted(components.Where(c => c is MonoBehaviour));
            foreach (var c in live)
                if (!c.started && c.awoken && c.IsLive) { c.started = true; Send(c, "Start"); }
            foreach (var c in live)
                if (c.started && c.IsLive) Send(c, "Update");
            foreach (var co in coroutines.ToArray())
                if (!co.finished && !co.stopped && co.waitingOn == null && frame > co.sinceFrame && Now >= co.resumeAt - 1e-6) Advance(co);
            ProcessDestroyQueue();
            if (pendingScene >= 0) Load(pendingScene);
            Input.EndFrame();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (true)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { LogException(e); more = false; }
                if (co.stopped) { coroutines.Remove(co); return; }
                if (!more) { Finish(co); return; }
                co.sinceFrame = frame;
                co.resumeAt = 0;
                co.waitingOn = null;
                switch (co.routine.Current)
                {
                    case WaitForSeconds w:
                        co.resumeAt = Now + w.seconds;
                        return;
                    case Coroutine child when !child.finished:
                        co.waitingOn = child;
                        child.waiters.Add(co);
                        return;
                    case Coroutine _:
                        continue;
                    // Any other yielded value, null included, resumes on the next frame, where
                    // Unity gives WaitForEndOfFrame, WaitForFixedUpdate and WaitUntil their own
                    // timing.
                    default:
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.finished = true;
            coroutines.Remove(co);
            foreach (var parent in co.waiters)
                if (!parent.stopped && !parent.finished) { parent.waitingOn = null; Advance(parent); }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == (object)owner && (methodName == null || co.methodName == methodName))
                {
                    co.stopped = true;
                    coroutines.Remove(co);
                }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void ProcessDestroyQueue()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var obj in batch) DestroyNow(obj, true);
            }
        }

        internal static void DestroyNow(Object obj, bool notify)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.transform.Hierarchy().ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray()) Retire(c, notify);
                go.transform.SetParent(null, false);
                foreach (var g in all) { g.destroyed = true; gameObjects.Remove(g); }
            }
            else if (obj is Component c && !(c is Transform))
            {
                Retire(c, notify);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Retire(Component c, bool notify)
        {
            if (c.destroyed) return;
            if (notify && !c.gameObject.isAsset)
            {
                Sleep(c);
                if (c.awoken) Send(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb) StopCoroutines(mb, null);
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void Load(int index)
        {
            pendingScene = -1;
            foreach (var go in gameObjects.ToArray())
                if (!go.destroyed && !go.isAsset && !go.keptOnLoad && go.transform.parentTransform == null) DestroyNow(go, true);
            activeScene = index;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            var woken = Sorted(pending);
            pending.Clear();
            foreach (var c in woken) Wake(c);
        }
    }
}
