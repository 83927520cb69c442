// Stand-in for Unity's player loop (not Unity's code): the host API (Init, Step, PressKey, RootObjects), lifecycle,
// coroutines, Invoke, deferred Destroy and scene loads, in Unity's frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static string ScenesPath = Path.Combine(AppContext.BaseDirectory, "Scenes");
        public static bool QuitRequested;
        // Physics runs here, after the Start calls and before Update.
        public static event Action BeforeUpdate;
        // Tweens run here, after the coroutines and before LateUpdate.
        public static event Action AfterCoroutines;

        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Component> s_Live = new List<Component>();
        static bool s_LiveDirty, s_InEof;
        static readonly List<Behaviour> s_StartQueue = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_Methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static double s_Time;
        internal static float s_Dt, s_TimeScale = 1f;
        internal static int s_Frame;
        internal static string s_DataPath = Directory.GetCurrentDirectory();
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysNext = new HashSet<KeyCode>();
        internal static string s_PendingScene;
        internal static AsyncOperation s_PendingOp;
        internal static Scene s_Active;
        const double Eps = 1e-6;

        internal sealed class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Rate;
        }

        // ---- host API ----

        public static void Init(int seed, string dataPath)
        {
            foreach (GameObject g in s_Roots.ToArray()) { DestroyNow(g); }
            s_Roots.Clear(); s_Live.Clear(); s_StartQueue.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
            s_Time = 0; s_Dt = 0; s_TimeScale = 1f; s_Frame = 0;
            s_Keys.Clear(); s_KeysNext.Clear();
            s_PendingScene = null; s_PendingOp = null; s_Active = default(Scene);
            QuitRequested = false;
            Resources.ClearCache();
            Random.InitState(seed);
            s_DataPath = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(s_DataPath);
            PlayerPrefs.Reload();
        }

        public static GameObject[] RootObjects() => s_Roots.FindAll(g => !g.m_Destroyed).ToArray();

        public static void PressKey(KeyCode key) { s_KeysNext.Add(key); }

        /// <summary>
        /// Time moves on only by the dt the host passes in, not by the wall clock as in Unity.
        /// </summary>
        public static void Step(float dt)
        {
            s_Frame++;
            // The scaled step is not clamped, unlike Unity, which caps Time.deltaTime at
            // Time.maximumDeltaTime.
            s_Dt = dt * s_TimeScale;
            s_Time += s_Dt;
            s_Keys.Clear(); s_Keys.UnionWith(s_KeysNext); s_KeysNext.Clear();
            if (s_PendingScene != null) { LoadPendingScene(); }
            RunStarts();
            Raise(BeforeUpdate);
            // No FixedUpdate message is ever sent to scripts, unlike Unity, which calls
            // FixedUpdate on each enabled MonoBehaviour; only Update and LateUpdate reach them
            // here.
            ForEachOn("Update");
            RunInvokes();
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && Ready(c)) { Advance(c); }
            }
            Raise(AfterCoroutines);
            ForEachOn("LateUpdate");
            s_InEof = true;
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && c.m_Wait is WaitForEndOfFrame && c.m_EofFrame <= s_Frame) { c.m_Wait = null; Advance(c); }
            }
            s_InEof = false;
            for (int i; (i = s_Destroys.FindIndex(p => p.Value <= s_Time + Eps)) >= 0;)
            {
                Object o = s_Destroys[i].Key;
                s_Destroys.RemoveAt(i);
                DestroyNow(o);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void Raise(Action ev)
        {
            foreach (Action a in ev?.GetInvocationList() ?? new Delegate[0])
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Every component of the scene's objects, in creation order.
        internal static Component[] Live()
        {
            if (s_LiveDirty) { s_Live.RemoveAll(c => c.m_Destroyed); s_LiveDirty = false; }
            return s_Live.ToArray();
        }

        internal static void Register(Component c) { s_Live.Add(c); }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- callbacks and messages (private methods too, found on the class or its bases) ----

        static MethodInfo Method(Type type, string name, bool oneArg)
        {
            if (s_Methods.TryGetValue((type, name, oneArg), out MethodInfo found)) { return found; }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (found == null && m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= (oneArg ? 1 : 0)) { found = m; }
                }
            }
            return s_Methods[(type, name, oneArg)] = found;
        }

        static object Call(Component target, string name, object arg = null, bool oneArg = false)
        {
            MethodInfo m = Method(target.GetType(), name, oneArg);
            try
            {
                return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // Used by BroadcastMessage and InvokeRepeating: no argument or one.
        internal static object CallByName(MonoBehaviour target, string name, object arg, out bool found)
        {
            found = Method(target.GetType(), name, true) != null;
            return Call(target, name, arg, true);
        }

        internal static bool Message(GameObject g, string name, object arg)
        {
            bool any = false;
            if (!g.activeInHierarchy) { return false; }
            foreach (Component c in g.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.m_Destroyed)
                {
                    CallByName(mb, name, arg, out bool found);
                    any |= found;
                }
            }
            return any;
        }

        // ---- lifecycle ----

        // Brings a component in line with its object's activity: Awake once, OnEnable/OnDisable, Start queued.
        internal static void Refresh(Component c)
        {
            GameObject g = c.m_GameObject;
            if (c.m_Destroyed || g == null || !g.m_Scene) { return; }
            if (!c.m_Awoken && g.activeInHierarchy)
            {
                c.m_Awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b)
            {
                bool on = !b.m_Destroyed && g.activeInHierarchy && b.m_Enabled;
                if (on && !b.m_On)
                {
                    b.m_On = true;
                    Call(c, "OnEnable");
                    if (!b.m_Started && !b.m_StartQueued) { b.m_StartQueued = true; s_StartQueue.Add(b); }
                }
                else if (!on && b.m_On)
                {
                    b.m_On = false;
                    Call(c, "OnDisable");
                }
            }
            if (c is MonoBehaviour mb && mb.m_Coroutines.Count > 0 && !g.activeInHierarchy) { mb.StopAllCoroutines(); }
        }

        internal static void RefreshTree(GameObject root)
        {
            foreach (GameObject g in root.Subtree())
            {
                foreach (Component c in g.m_Components.ToArray()) { Refresh(c); }
            }
        }

        // Puts a built or cloned hierarchy into the scene and wakes it if active.
        internal static void Adopt(GameObject root, bool dontDestroy, bool wake)
        {
            foreach (GameObject g in root.Subtree())
            {
                g.m_Scene = true;
                g.m_DontDestroy = dontDestroy;
                s_Live.AddRange(g.m_Components);
            }
            if (root.m_Transform.m_Parent == null) { s_Roots.Add(root); }
            if (wake) { RefreshTree(root); }
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                Behaviour[] q = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (Behaviour b in q)
                {
                    b.m_StartQueued = false;
                    if (b.m_Destroyed || !b.m_On || b.m_Started) { continue; }
                    b.m_Started = true;
                    if (Call(b, "Start") is IEnumerator e && b is MonoBehaviour mb) { StartCoroutine(mb, e); }
                }
            }
        }

        static void ForEachOn(string name)
        {
            // Scripts run in creation order; unlike Unity, Script Execution Order and
            // DefaultExecutionOrder are ignored.
            foreach (Component c in Live())
            {
                if (c is Behaviour b && b.m_On && b.m_Started && !b.m_Destroyed) { Call(c, name); }
            }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) { return null; }
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(e);
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Owner.m_Coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.m_Frame >= s_Frame) { return false; }
            switch (c.m_Wait)
            {
                case WaitForSeconds _: return s_Time + Eps >= c.m_Until;
                case WaitForEndOfFrame _: return false;
                case Coroutine o: return o.m_Done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        // Runs a coroutine to its next yield; a yielded IEnumerator runs nested, at once.
        static void Advance(Coroutine c)
        {
            c.m_Frame = s_Frame;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    Finish(c);
                    return;
                }
                if (c.m_Done) { return; }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count > 0) { continue; }
                    Finish(c);
                    foreach (Coroutine w in s_Coroutines.ToArray())
                    {
                        if (!w.m_Done && w.m_Wait == c) { w.m_Wait = null; Advance(w); }
                    }
                    return;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                if (y is WaitForSeconds ws) { c.m_Until = s_Time + ws.m_Seconds; }
                else if (y is WaitForEndOfFrame) { c.m_EofFrame = s_InEof ? s_Frame + 1 : s_Frame; }
                return;
            }
        }

        // At most one call per frame each; scaled time, as Unity's Invoke.
        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(i) || s_Time + Eps < i.Due) { continue; }
                if (i.Rate > 0) { i.Due = Math.Max(i.Due + i.Rate, s_Time + Eps * 2); }
                else { s_Invokes.Remove(i); }
                CallByName(i.Target, i.Method, null, out bool found);
                if (!found) { Debug.LogError("Trying to Invoke method: " + i.Target.GetType().Name + "." + i.Method + " couldn't be called."); }
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object o, float t)
        {
            if (!Object.Dead(o)) { s_Destroys.Add(new KeyValuePair<Object, double>(o, s_Time + t)); }
        }

        internal static void DestroyNow(Object o)
        {
            if (Object.Dead(o)) { return; }
            if (o is Transform) { Debug.LogError("Can't destroy Transform component of '" + o.name + "'. Destroy the game object instead."); }
            else if (o is Component c)
            {
                Kill(c, false);
                Kill(c, true);
                c.m_GameObject.m_Components.Remove(c);
            }
            else if (o is GameObject g)
            {
                List<GameObject> all = g.Subtree();
                all.ForEach(x => x.m_Dying = true);
                foreach (bool last in new[] { false, true })
                {
                    foreach (GameObject x in all)
                    {
                        foreach (Component xc in x.m_Components.ToArray()) { Kill(xc, last); }
                    }
                }
                Transform t = g.m_Transform;
                if (t.m_Parent != null) { t.m_Parent.m_Children.Remove(t); }
                else { s_Roots.Remove(g); }
                all.ForEach(x => x.m_Destroyed = true);
            }
            else { o.m_Destroyed = true; }
        }

        // First pass: OnDisable, coroutines and invokes stopped; last pass: OnDestroy (if awoken).
        static void Kill(Component c, bool last)
        {
            if (c.m_Destroyed) { return; }
            if (!last)
            {
                if (c is Behaviour b && b.m_On) { b.m_On = false; Call(c, "OnDisable"); }
                if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); s_Invokes.RemoveAll(i => ReferenceEquals(i.Target, mb)); }
                return;
            }
            if (c.m_Awoken) { Call(c, "OnDestroy"); }
            c.m_Destroyed = true;
            s_LiveDirty = true;
        }

        // ---- scenes: the roots not kept by DontDestroyOnLoad go, the new scene's roots are built and woken ----

        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            AsyncOperation op = s_PendingOp;
            s_PendingScene = null;
            s_PendingOp = null;
            foreach (GameObject g in s_Roots.ToArray())
            {
                if (!g.m_DontDestroy) { DestroyNow(g); }
            }
            s_Active = new Scene(name);
            List<GameObject> roots = Prefabs.BuildScene(SceneManager.PathOf(name));
            roots.ForEach(r => Adopt(r, false, false));
            roots.ForEach(RefreshTree);
            if (op != null) { op.isDone = true; }
        }
    }
}
