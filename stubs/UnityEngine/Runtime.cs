// The stand-in engine's player loop: the scene's objects, the script lifecycle, coroutines,
// Instantiate and Destroy, scene loading and the frame clock. Host-facing, so outside Unity's
// namespaces; the host (stubs/Player) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Runtime
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<UnityEngine.Object> destroyQueue = new List<UnityEngine.Object>();
        static List<MonoBehaviour> batch;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds one frame lasts.</summary>
        public const float FrameTime = 1f / 30f;
        public static int Frame { get; private set; }
        public static float ScaledTime, UnscaledTime, DeltaTime = FrameTime;
        /// <summary>Builds the named scene's objects (the host's scene table).</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Gives a Resources prefab its tag and scripts (the host's asset table).</summary>
        public static Action<string, GameObject> PrefabBuilder;
        public static string ActiveScene = "";
        public static string PendingScene;
        public static AsyncOperation PendingOperation;
        /// <summary>Where the log goes; the host points it at its output.</summary>
        public static TextWriter Out = Console.Out;
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static string DataPath, ContentPath = AppContext.BaseDirectory;
        /// <summary>What SystemInfo.operatingSystem reports: the Android phone, unless a test says otherwise.</summary>
        public const string Android = "Android OS 9 / API-28 (PPR1.180610.011)";
        public static string OperatingSystem = Android;

        /// <summary>Forgets every object and static engine state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (var r in Roots) DoDestroy(r);
            roots.Clear(); coroutines.Clear(); destroyQueue.Clear(); batch = null;
            Frame = 0; ScaledTime = UnscaledTime = 0; DeltaTime = FrameTime; Time.timeScale = 1;
            ActiveScene = ""; PendingScene = null; PendingOperation = null; QuitRequested = false; OperatingSystem = Android;
            Errors.Clear(); Input.Reset(); Resources.Reset(); PlayerPrefs.Reset(); GUI.Drawn.Clear();
        }

        /// <summary>A prefab: outside the scene, no lifecycle, missing children made on lookup.</summary>
        public static GameObject NewAsset(string name) { return new GameObject(name, true) { autoChildren = true }; }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }
        public static IEnumerable<GameObject> AllObjects() { return Roots.SelectMany(r => r.Self_and_descendants()).Where(g => !g.destroyed); }

        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            IEnumerable<GameObject> starts = rooted ? Roots : AllObjects();
            foreach (var start in starts.Where(g => g.name == parts[0] && g.activeInHierarchy).ToList())
            {
                Transform t = start.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.gameObject.name == parts[i] && c.gameObject.activeSelf && !c.gameObject.destroyed);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---------------------------------------------------------------- lifecycle
        internal static void MarkAsset(GameObject go, bool asset)
        {
            foreach (var g in go.Self_and_descendants()) g.isAsset = asset;
        }

        /// <summary>Calls the lifecycle method of that name where the script has one.</summary>
        public static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return null;
            try { return m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static void Invoke(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            mb.gameObject.activated = true;
            Call(mb, "Awake");
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || c.gameObject.isAsset) return;
            if (batch != null) batch.Add(mb);
            else if (c.gameObject.activeInHierarchy) Awake(mb);
        }

        /// <summary>Objects made inside a batch get Awake only when it ends, as a loaded scene's do.</summary>
        public static void BeginBatch() { if (batch == null) batch = new List<MonoBehaviour>(); }
        public static void EndBatch()
        {
            var list = batch; batch = null;
            if (list == null) return;
            foreach (var mb in list) if (mb.gameObject.activeInHierarchy) Awake(mb);
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            if (go.isAsset) return;
            foreach (var g in go.Self_and_descendants().ToList())
            {
                if (g != go && !g.activeSelf) continue;
                if (!now) foreach (var animator in g.components.OfType<Animator>()) animator.ResetParameters();
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (batch != null && batch.Contains(mb)) continue;
                    if (now) { if (!mb.awoken) Awake(mb); else if (mb.enabled) Call(mb, "OnEnable"); }
                    else if (mb.awoken && mb.enabled) { Call(mb, "OnDisable"); StopCoroutines(mb, c => true); }
                }
            }
        }

        // ---------------------------------------------------------------- destroy / instantiate
        internal static void Destroy(UnityEngine.Object obj, bool immediate)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (immediate) DoDestroy(obj);
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DoDestroy(UnityEngine.Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var g in go.Self_and_descendants().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c, false);
                    g.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool remove)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
            {
                if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
                StopCoroutines(mb, x => true);
            }
            c.destroyed = true;
            if (remove && !(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static UnityEngine.Object Instantiate(UnityEngine.Object original, Transform parent)
        {
            if (original is GameObject go) return CopyTree(go, parent);
            if (original is Component comp)
            {
                var copy = CopyTree(comp.gameObject, parent);
                int index = comp.gameObject.components.IndexOf(comp);
                return copy.components[index];
            }
            var clone = original.ShallowCopy();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CopyTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            bool outer = batch == null;
            BeginBatch();
            var copy = CopyObject(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is MonoBehaviour src) CopyFields(src, (MonoBehaviour)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (outer) EndBatch();
            return copy;
        }

        static GameObject CopyObject(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag; go.layer = src.layer; go.autoChildren = src.autoChildren;
            var st = (RectTransform)src.transform; var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta; dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot;
            if (!src.activeSelf) go.SetActive(false);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc;
                if (c.GetType().Assembly == typeof(UnityEngine.Object).Assembly)
                {
                    nc = (Component)c.ShallowCopy();
                    nc.gameObject = go;
                    nc.OnCopied();
                    go.components.Add(nc);
                }
                else
                {
                    nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    nc.gameObject = go; nc.name = go.name;
                    ((Behaviour)nc).enabled = ((Behaviour)c).enabled;
                    go.components.Add(nc);
                }
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                var cc = CopyObject(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            foreach (var c in go.components) ComponentAdded(c);
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields.</summary>
        static void CopyFields(MonoBehaviour src, MonoBehaviour dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    object v = f.GetValue(src);
                    if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    // References inside the copied tree are remapped, but other values are
                    // assigned as they are, so a clone shares lists, arrays and serializable class
                    // instances with its source, unlike Unity, which gives the clone its own
                    // copies.
                    f.SetValue(dst, v);
                }
        }

        /// <summary>True for an engine or SDK component, which GetComponent adds where there is none.</summary>
        internal static bool AutoComponent(Type type)
        {
            // Unity's GetComponent returns null where the object has no such component.
            return type.Assembly == typeof(UnityEngine.Object).Assembly && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform) && type != typeof(RectTransform);
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { Owner = owner, Root = routine, MethodName = methodName };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToList()) { co.Done = true; coroutines.Remove(co); }
        }

        internal static IEnumerator DelayedInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            yield return new WaitForSeconds(time);
            do { Invoke(mb, method, null); if (repeat >= 0) yield return new WaitForSeconds(repeat); } while (repeat >= 0);
        }

        static void Advance(Coroutine co)
        {
            while (co.Stack.Count > 0 && !co.Done)
            {
                var top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.Stack.Clear(); break; }
                if (!more) { co.Stack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator nested && !(cur is WaitForSecondsRealtime)) { co.Stack.Push(nested); continue; }
                co.Wait = cur;
                co.WaitFrame = Frame;
                if (cur is WaitForSeconds ws) co.ResumeAt = ScaledTime + ws.seconds;
                else if (cur is WaitForSecondsRealtime wr) co.ResumeAt = UnscaledTime + wr.waitTime;
                return;
            }
            co.Done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (co.WaitFrame >= Frame) return false;
            if (w is WaitForSeconds) return ScaledTime >= co.ResumeAt - 1e-5f;
            if (w is WaitForSecondsRealtime) return UnscaledTime >= co.ResumeAt - 1e-5f;
            if (w is Coroutine c) return c.Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.Done || !coroutines.Contains(co)) continue;
                if (co.Owner == null || !co.Owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        // ---------------------------------------------------------------- frames and scenes
        /// <summary>Loads a scene now: the roots not kept are destroyed, then the host builds it.</summary>
        public static void LoadScene(string name)
        {
            foreach (var r in Roots.Where(r => !r.keep).ToList()) DoDestroy(r);
            ActiveScene = name;
            BeginBatch();
            SceneBuilder?.Invoke(name);
            EndBatch();
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled && !b.destroyed).ToList();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Each frame adds a fixed FrameTime, scaled by Time.timeScale, to game time, whereas
            // Unity measures deltaTime from the real length of each frame.
            Frame++;
            DeltaTime = FrameTime * Time.timeScale;
            ScaledTime += DeltaTime;
            UnscaledTime += FrameTime;
            foreach (var b in Live())
                if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (var b in Live()) if (b.started) Call(b, "Update");
            RunCoroutines(false);
            foreach (var b in Live()) if (b.started) Call(b, "LateUpdate");
            GUI.Drawn.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice per frame, for
            // the layout and the repaint event.
            foreach (var b in Live()) if (b.started) Call(b, "OnGUI");
            RunCoroutines(true);
            foreach (var o in destroyQueue.ToList()) DoDestroy(o);
            destroyQueue.Clear();
            AsyncOperation loading = null;
            if (PendingOperation != null)
            {
                // An async load reaches 0.9 on the first frame here and, once activation is
                // allowed, finishes at the end of that same frame; Unity's takes as many frames as
                // loading needs.
                PendingOperation.progress = 0.9f;
                if (PendingOperation.allowSceneActivation) { loading = PendingOperation; PendingOperation = null; PendingScene = loading.sceneName; }
            }
            if (PendingScene != null)
            {
                string name = PendingScene; PendingScene = null;
                if (loading != null && loading.additive) { BeginBatch(); SceneBuilder?.Invoke(name); EndBatch(); }
                else LoadScene(name);
                if (loading != null) { loading.progress = 1f; loading.isDone = true; loading.InvokeCompleted(); }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Log(string line) { Out?.WriteLine(line); }
    }
}
