// Stand-in for the Unity engine's player loop (not the game): the lifecycle calls by reflection
// (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), a frame loop with a fixed step, Invoke,
// coroutines and the destroy queue. Tests and the host drive it through Frame, Run and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float Step = 1f / 30f;

        internal static readonly List<GameObject> objects = new List<GameObject>();        // scene objects
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(); // awoken ones
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float rate;
            public bool cancelled;
        }

        /// <summary>One frame: time steps on, scene loads advance, Start/Update, invokes,
        /// coroutines, tweens, then the objects destroyed in the frame go.</summary>
        public static void Frame()
        {
            Time.now += Step;
            SceneManagement.SceneManager.Update();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                IEnumerator routine = Call(b, "Start") as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunInvokes();
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done) continue;
                if (!r.owner.gameObject.activeInHierarchy) { r.done = true; continue; }
                if (r.Ready) Resume(r);
            }
            routines.RemoveAll(r => r.done);
            DG.Tweening.DOTween.Update(Step);
            while (destroyQueue.Count > 0)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        /// <summary>Runs the frames of that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Step - 1e-3);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Forgets everything at once (no OnDisable/OnDestroy calls): every object, also
        /// DontDestroyOnLoad ones, invokes, coroutines, tweens, time, scene ("Login"), the loaded
        /// PlayerPrefs and Resources, the quit request.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.components) c.m_destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            DG.Tweening.DOTween.KillAll();
            Time.now = 0;
            Time.levelLoadTime = 0;
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Forget();
            Resources.Forget();
            Application.quitRequested = false;
        }

        // ---- lifecycle ----

        static MethodInfo Find(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[key] = m;
            return m;
        }

        /// <summary>Calls the most derived method of that name, if any; an exception is logged and
        /// the loop goes on, as in Unity.</summary>
        internal static object Call(Object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.m_destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) behaviours.Add(mb);
                Call(b, "Awake");
            }
            if (b.isActiveAndEnabled) Call(b, "OnEnable");
        }

        static void Sleep(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || !b.awoken) return;
            if (b.enabled) Call(b, "OnDisable");
            if (b is MonoBehaviour) StopCoroutines((MonoBehaviour)b);
        }

        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.children.ToArray()) Collect(t.gameObject, list);
        }

        internal static void WakeTree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root, list);
            foreach (GameObject go in list)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (go.activeInHierarchy) Wake(c);
        }

        /// <summary>The object's activeInHierarchy flipped: wake or put to sleep it and its
        /// children whose own flags allow it.</summary>
        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            if (nowActive) { WakeTree(root); return; }
            SleepTree(root);
        }

        static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Sleep(c);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.activeFlag) SleepTree(t.gameObject);
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = o as Component;
                // Here a Transform is only marked destroyed, so it compares equal to null while
                // its object remains. Unity instead refuses to destroy a Transform and logs an
                // error.
                if (c == null || c is Transform) { o.m_destroyed = true; return; }
                if (c.gameObject.activeInHierarchy) Sleep(c);
                Finish(c);
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) SleepTree(go);
            List<GameObject> list = new List<GameObject>();
            Collect(go, list);
            foreach (GameObject g in list)
            {
                foreach (Component c in g.components.ToArray()) Finish(c);
                g.m_destroyed = true;
                objects.Remove(g);
            }
            if (go.transform.m_parent != null) go.transform.m_parent.children.Remove(go.transform);
        }

        static void Finish(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken) Call(b, "OnDestroy");
            c.m_destroyed = true;
            if (b is MonoBehaviour)
            {
                behaviours.Remove((MonoBehaviour)b);
                CancelInvoke((MonoBehaviour)b, null);
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.now + delay, rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            foreach (Invocation i in invokes)
                if (i.target == (object)target && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour target)
        {
            return invokes.Exists(i => !i.cancelled && i.target == (object)target);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
                while (!i.cancelled && i.due <= Time.now + 1e-4)
                {
                    if (i.rate < 0) i.cancelled = true;
                    else i.due += Math.Max(i.rate, Step);
                    Call(i.target, i.method);
                }
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { owner = owner, routine = routine };
            routines.Add(r);
            Resume(r);
            return r;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine r in routines)
                if (r.owner == (object)owner) r.done = true;
        }

        /// <summary>Runs the coroutine to its next yield and notes the scene load it waits for.</summary>
        static void Resume(Coroutine r)
        {
            bool moved;
            try { moved = r.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); r.done = true; return; }
            // Only an AsyncOperation is waited for here. Any other yielded value, such as
            // WaitForSeconds, resumes on the next frame, whereas Unity's WaitForSeconds waits the
            // given time.
            if (moved) r.waitOp = r.routine.Current as AsyncOperation;
            else r.done = true;
        }
    }

    public static class Time
    {
        internal static double now;
        internal static double levelLoadTime;

        /// <summary>
        /// In this stub, deltaTime is always the fixed Step of 1/30 second, and each Frame moves
        /// time by exactly that. In Unity, deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return EngineLoop.Step; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoadTime); } }
    }
}
