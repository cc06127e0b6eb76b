// Stand-in for the Unity player itself: the host's API (scene loader, frame loop, reset) and the engine's bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- the host's side ----
        /// <summary>Set by the host: builds the named scene's roots and components.</summary>
        public static Action<string> SceneLoader;
        /// <summary>Who the platform SDK's login signs in; with null it never answers.</summary>
        public static string SignInUser;
        /// <summary>Debug.Log output on stderr.</summary>
        public static bool Verbose;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Method names of the calls made on the Android bridge, in order.</summary>
        public static List<string> AndroidCalls = new List<string>();
        /// <summary>The last exception thrown by game code inside a message, coroutine or invoke.</summary>
        public static Exception LastException;

        static string assetsPath;
        /// <summary>Application.dataPath: the repo's Assets folder.</summary>
        public static string AssetsPath
        {
            get { return assetsPath ?? (assetsPath = FindAssets()); }
        }

        /// <summary>Sets Application.loadedLevelName and calls SceneLoader now.</summary>
        public static void LoadFirstScene(string name)
        {
            Application.loadedLevelName = name;
            LevelIndex(name);
            SceneLoader?.Invoke(name);
        }

        /// <summary>A WWW in flight or a level load pending.</summary>
        public static bool Busy
        {
            get { lock (wwws) { wwws.RemoveAll(w => w.isDone); return wwws.Count > 0 || LevelDue; } }
        }

        /// <summary>"A/B/C" from the scene roots, active or not; creates nothing; null if missing.</summary>
        public static GameObject FindStrict(string path)
        {
            var segs = (path ?? "").Split('/').Where(s => s.Length > 0).ToArray();
            if (segs.Length == 0) return null;
            string rest = string.Join("/", segs.Skip(1));
            return Best(roots.Where(r => !r.isDestroyed && r.name == segs[0]).Select(r => r.tr.FindStrict(rest)?.go).Where(g => g != null));
        }

        /// <summary>The scene roots, DontDestroyOnLoad ones included (prefab assets are not in the scene).</summary>
        public static List<GameObject> Roots() { return roots.Where(r => !r.isDestroyed).ToList(); }

        /// <summary>The player quits: OnApplicationQuit goes to every behaviour, as Unity sends it.</summary>
        public static void Quit()
        {
            foreach (var b in behaviours.ToList())
                if (!b.isDestroyed) Message(b, "OnApplicationQuit");
        }

        /// <summary>
        /// The host's scene holds all of this object's components: GetComponent of a missing one
        /// answers null here instead of adding it.
        /// </summary>
        public static void Complete(GameObject go) { go.complete = true; }

        /// <summary>Input.GetKeyDown(key) is true during the next frame.</summary>
        public static void KeyDown(KeyCode key) { Input.queued.Add(key); }

        /// <summary>Drops every object (no messages), coroutines, invokes, PlayerPrefs, Time, pending loads, input.</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToList()) foreach (var g in r.SelfAndDescendants()) { g.isDestroyed = true; foreach (var c in g.comps) c.isDestroyed = true; }
            roots.Clear(); behaviours.Clear(); bodies.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); nextFrame.Clear();
            lock (wwws) wwws.Clear();
            pendingLevel = null; pendingOp = null; levels.Clear();
            PlayerPrefs.DeleteAll(); Time.Reset(); Input.Reset(); Resources.Reset();
            AndroidCalls.Clear(); QuitRequested = false; LastException = null;
            Application.loadedLevelName = string.Empty;
        }

        /// <summary>One frame: time, Start, FixedUpdate, physics, Update, LateUpdate, coroutines, invokes, destroys, level load.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            var later = nextFrame.ToList(); nextFrame.Clear();
            foreach (var a in later) Guard(a);

            var list = behaviours.ToList();
            foreach (var b in list)
                if (Runs(b) && !b.started)
                {
                    b.started = true;
                    if (CallMethod(b, "Start", null, false, out _) is IEnumerator e) StartCoroutine(b, e);
                }
            // FixedUpdate and the physics step run exactly once per frame here, stepped by that
            // frame's deltaTime; Unity runs them on a fixed timestep, which can be zero or several
            // times in one frame.
            foreach (var b in list) if (Runs(b) && b.started) Message(b, "FixedUpdate");
            foreach (var rb in bodies.ToList()) if (!rb.isDestroyed && rb.go.activeInHierarchy) rb.Step(Time.deltaTime);
            foreach (var b in list) if (Runs(b) && b.started) Message(b, "Update");
            foreach (var b in list) if (Runs(b) && b.started) Message(b, "LateUpdate");

            // Coroutines resume here after LateUpdate; in Unity's frame order, yield null and
            // WaitForSeconds resume after Update and before LateUpdate.
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!Object.Alive(c.owner)) { c.Stop(); continue; }
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (var inv in invokes.Where(i => i.time <= Time.time + Epsilon).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (!Object.Alive(inv.owner)) { invokes.Remove(inv); continue; }
                if (inv.rate > 0) inv.time = Math.Max(inv.time + inv.rate, Time.time - 0.0001f); else invokes.Remove(inv);
                // A method name with no match is skipped silently here, because CallMethod just
                // reports found as false; Unity logs an error for an Invoke it cannot call.
                CallMethod(inv.owner, inv.method, null, false, out _);
            }

            RunDestroys();
            if (LevelDue) SwapLevel();
            behaviours.RemoveAll(b => b.isDestroyed);
            bodies.RemoveAll(b => b.isDestroyed);
            Input.EndFrame();
        }

        // ---- bookkeeping ----
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<WWW> wwws = new List<WWW>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<string> levels = new List<string>();
        static string pendingLevel;
        static AsyncOperation pendingOp;
        /// <summary>A load is pending and may go ahead: LoadLevelAsync's waits while allowSceneActivation is false.</summary>
        static bool LevelDue { get { return pendingLevel != null && (pendingOp == null || pendingOp.allowSceneActivation); } }
        internal static GameObject constructingFor;
        static readonly List<Component> filling = new List<Component>();
        static readonly Type[] artTypes = { typeof(Material), typeof(Texture), typeof(Texture2D), typeof(Shader), typeof(AudioClip), typeof(Mesh), typeof(PhysicMaterial), typeof(AnimationClip) };

        const float Epsilon = 1e-4f; // float time sums: 3 x 0.1 s reaches a 0.3 s timer

        internal sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; }

        internal static void Later(Action a) { nextFrame.Add(a); }

        static bool Runs(MonoBehaviour b) { return !b.isDestroyed && b.enabledFlag && b.awoken && b.go != null && b.go.activeInHierarchy; }

        internal static int LevelIndex(string name)
        {
            int i = levels.IndexOf(name);
            if (i < 0) { levels.Add(name); i = levels.Count - 1; }
            return i;
        }

        internal static AsyncOperation RequestLevel(string name)
        {
            pendingLevel = name;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        static void SwapLevel()
        {
            string name = pendingLevel; var op = pendingOp;
            pendingLevel = null; pendingOp = null;
            foreach (var r in roots.ToList()) if (!r.keepOnLoad) DestroyGameObject(r);
            Application.loadedLevelName = name;
            int index = LevelIndex(name);
            Guard(() => SceneLoader?.Invoke(name));
            foreach (var b in behaviours.ToList())
                if (!b.isDestroyed && b.go.activeInHierarchy) CallMethod(b, "OnLevelWasLoaded", index, true, out _);
            if (op != null) op.doneFlag = true;
        }

        internal static GameObject Best(IEnumerable<GameObject> found)
        {
            GameObject first = null;
            foreach (var g in found)
            {
                if (g.activeInHierarchy) return g;
                if (first == null) first = g;
            }
            return first;
        }

        /// <summary>GameObject.Find's lookup: a name anywhere, or a path from a root (or from any object so named).</summary>
        internal static GameObject FindInScene(string path)
        {
            bool rootOnly = path.StartsWith("/");
            var segs = path.Split('/').Where(s => s.Length > 0).ToArray();
            if (segs.Length == 0) return null;
            string rest = string.Join("/", segs.Skip(1));
            var all = Roots();
            var hit = Best(all.Where(r => r.name == segs[0]).Select(r => r.tr.FindStrict(rest)?.go).Where(g => g != null));
            if (hit != null || rootOnly) return hit;
            // This fallback, like the Best call above, can return an inactive object when no
            // active one matches; Unity's GameObject.Find returns active objects only.
            return Best(all.SelectMany(r => r.SelfAndDescendants()).Where(g => g.name == segs[0]).Select(g => g.tr.FindStrict(rest)?.go).Where(g => g != null));
        }

        static string FindAssets()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return Path.Combine(d.FullName, "Assets").Replace('\\', '/');
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = null;
                try { t = asm.GetType(name, false) ?? asm.GetTypes().FirstOrDefault(x => x.Name == name); } catch { }
                if (t != null) return t;
            }
            return null;
        }

        // ---- components and activation ----
        internal static bool CanAdd(Type t)
        {
            return t != null && t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(Component).IsAssignableFrom(t)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        internal static Component NewComponent(Type type, GameObject g)
        {
            var prev = constructingFor;
            constructingFor = g;
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) { throw e.InnerException ?? e; }
            finally { constructingFor = prev; }
            c.go = g;
            g.comps.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Rigidbody rb) bodies.Add(rb);
            return c;
        }

        /// <summary>
        /// AddComponent for the scene loader: setFields runs before the blank-field rule and before Awake, the way a
        /// scene file's values are in place before Awake.
        /// </summary>
        public static T AddComponent<T>(GameObject g, Action<T> setFields) where T : Component
        {
            return (T)AddComponent(g, typeof(T), c => setFields?.Invoke((T)c));
        }

        internal static Component AddComponent(GameObject g, Type type, Action<Component> setFields = null)
        {
            if (g == null || g.isDestroyed) return null;
            if (type == typeof(Transform)) return g.tr;
            if (!CanAdd(type)) throw new ArgumentException("AddComponent: " + type + " is not a concrete component type");
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && g.Existing(req.m_Type0) == null && CanAdd(req.m_Type0)) AddComponent(g, req.m_Type0);
            var c = NewComponent(type, g);
            setFields?.Invoke(c);
            Fill(c);
            Sync(g, c);
            return c;
        }

        /// <summary>What a scene file would have held: null engine-object fields get blank children, null lists/arrays empty ones.</summary>
        static void Fill(Component c)
        {
            if (filling.Count >= 3) return;
            filling.Add(c);
            try
            {
                for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsInitOnly) continue;
                        if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(HideInInspector), false)) continue;
                        if (f.GetValue(c) != null) continue;
                        Type ft = f.FieldType;
                        if (ft == typeof(GameObject)) f.SetValue(c, GameObject.Create(f.Name, c.go.tr));
                        else if (ft == typeof(Transform)) f.SetValue(c, GameObject.Create(f.Name, c.go.tr).tr);
                        else if (CanAdd(ft))
                        {
                            // a back-reference to a component being filled points at it rather than at a new copy
                            var owner = filling.LastOrDefault(o => ft.IsInstanceOfType(o));
                            f.SetValue(c, owner ?? AddComponent(GameObject.Create(f.Name, c.go.tr), ft));
                        }
                        else if (artTypes.Contains(ft)) f.SetValue(c, Resources.Placeholder(ft, f.Name)); // a blank Material, Texture2D...
                        else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    }
            }
            finally { filling.RemoveAt(filling.Count - 1); }
        }

        /// <summary>Brings Awake/OnEnable/OnDisable in line with the active state of g's subtree (or of one component).</summary>
        internal static void Sync(GameObject g, Component only = null)
        {
            foreach (var o in only != null ? new[] { g } : g.SelfAndDescendants())
            {
                if (o.isDestroyed) continue;
                foreach (var c in only != null ? new List<Component> { only } : o.comps.ToList())
                {
                    if (c.isDestroyed) continue;
                    if (!c.awoken && o.activeInHierarchy)
                    {
                        c.awoken = true;
                        if (c is MonoBehaviour) Message(c, "Awake");
                    }
                    if (c is Behaviour b && !c.isDestroyed)
                    {
                        bool want = b.enabledFlag && b.awoken && o.activeInHierarchy;
                        if (want != b.enabledState)
                        {
                            b.enabledState = want;
                            if (c is MonoBehaviour) Message(c, want ? "OnEnable" : "OnDisable");
                        }
                    }
                }
                if (!o.activeInHierarchy)
                    foreach (var c in o.comps) if (c is MonoBehaviour mb && mb.coroutines.Count > 0) mb.StopAllCoroutines();
            }
        }

        // ---- destroying ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            for (int round = 0; round < 10; round++)
            {
                var due = pendingDestroy.Where(p => p.Value <= Time.time + Epsilon).ToList();
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => due.Contains(p));
                foreach (var p in due)
                {
                    if (p.Key is GameObject g) DestroyGameObject(g);
                    else if (p.Key is Component c) DestroyComponent(c);
                }
            }
        }

        internal static void DestroyGameObject(GameObject g)
        {
            if (g.isDestroyed) return;
            var all = g.SelfAndDescendants().ToList();
            foreach (var o in all)
                foreach (var c in o.comps.ToList())
                    if (c is Behaviour b && b.enabledState) { b.enabledState = false; if (c is MonoBehaviour) Message(c, "OnDisable"); }
            foreach (var o in all)
                foreach (var c in o.comps.ToList())
                    if (c is MonoBehaviour && c.awoken && !c.isDestroyed) Message(c, "OnDestroy");
            if (g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr); else roots.Remove(g);
            foreach (var o in all)
            {
                o.isDestroyed = true;
                foreach (var c in o.comps) Drop(c);
            }
        }

        internal static void DestroyComponent(Component c)
        {
            // Destroying a Transform is a silent no-op here; Unity refuses it and logs an error.
            if (c.isDestroyed || c is Transform) return;
            if (c is Behaviour b && b.enabledState) { b.enabledState = false; if (c is MonoBehaviour) Message(c, "OnDisable"); }
            if (c is MonoBehaviour && c.awoken) Message(c, "OnDestroy");
            c.go.comps.Remove(c);
            Drop(c);
        }

        static void Drop(Component c)
        {
            c.isDestroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The most derived methods of that name taking none or one parameter, any visibility.</summary>
        static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != null && found.Length == 0; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters).ToArray();
            return methods[(type, name)] = found;
        }

        static void Message(Component c, string name) { CallMethod(c, name, null, false, out _); }

        /// <summary>Calls a message method (any visibility, none or one parameter); exceptions are reported, not thrown.</summary>
        internal static object CallMethod(Component target, string name, object arg, bool hasArg, out bool found)
        {
            var all = FindMethods(target.GetType(), name);
            found = all.Length > 0;
            if (!found) return null;
            // with a value: the one-parameter method that takes it, else the parameterless one
            var mi = hasArg
                ? all.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                  ?? all.FirstOrDefault(m => m.GetParameters().Length == 0) ?? all[0]
                : all.FirstOrDefault(m => m.GetParameters().Length == 0) ?? all[0];
            var ps = mi.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                object v = arg;
                if (v != null && !pt.IsInstanceOfType(v)) { try { v = Convert.ChangeType(v, pt); } catch { } }
                if (v == null && pt.IsValueType) v = Activator.CreateInstance(pt);
                args = new[] { v };
            }
            try { return mi.Invoke(target, args); }
            catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
            catch (ArgumentException e) { ReportException(e); }
            return null;
        }

        internal static void Send(GameObject g, string name, object value, bool hasValue)
        {
            if (g == null || g.isDestroyed || !g.activeInHierarchy) return;
            bool any = false;
            foreach (var c in g.comps.ToList())
                if (c is MonoBehaviour && !c.isDestroyed) { CallMethod(c, name, value, hasValue, out bool f); any |= f; }
            // A message that no component receives is printed only when Verbose is set; Unity's
            // default SendMessageOptions.RequireReceiver logs an error.
            if (!any && Verbose) Console.Error.WriteLine("SendMessage " + name + " has no receiver on " + g.name);
        }

        internal static void ReportException(Exception e)
        {
            LastException = e;
            var lines = (e.StackTrace ?? "").Split('\n').Select(l => l.TrimEnd())
                .Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_")).Take(5);
            Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", lines));
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { ReportException(e.InnerException ?? e); }
            catch (Exception e) { ReportException(e); }
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("StartCoroutine: routine is null");
            if (owner.isDestroyed || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (Time.frameCount < c.resumeFrame || Time.time + Epsilon < c.resumeTime) return;
                if (c.waitFor != null)
                {
                    if (!(c.waitFor is WWW w ? w.isDone : c.waitFor is AsyncOperation op ? op.isDone : c.waitFor is Coroutine cc ? cc.done : true)) return;
                    c.waitFor = null;
                }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { ReportException(e); c.Stop(); return; }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.Stop();
                    // whoever waits on this coroutine goes on at once, as in Unity
                    foreach (var w in coroutines.Where(x => x.waitFor == c && !x.done).ToList()) { w.resumeFrame = 0; Step(w); }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds ws) c.resumeTime = Time.time + ws.seconds;
                else if (y is WWW || y is AsyncOperation || y is Coroutine) c.waitFor = y;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, rate = rate });
        }
    }
}
