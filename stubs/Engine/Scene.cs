// Stand-in for the Unity engine's scene management (not the game). Scenes hold no objects of
// their own: loading one destroys the roots not kept by DontDestroyOnLoad, makes it the active
// scene and raises sceneLoaded; the game reacts to the scene's name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name { get { return m_name; } }
    }

    public static class SceneManager
    {
        static string active = "Login";
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene(active); }

        /// <summary>progress climbs to 0.9 over three frames; the scene is activated in the first
        /// frame after that in which allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            loads.Add(op);
            return op;
        }

        internal static void Update()
        {
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = System.Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (!op.allowSceneActivation) continue;
                loads.Remove(op);
                Activate(op.sceneName);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        static void Activate(string sceneName)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (!go.m_destroyed && go.transform.parent == null && !go.keepOnLoad) EngineLoop.DestroyNow(go);
            active = sceneName;
            Time.levelLoadTime = Time.now;
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(new Scene(sceneName), LoadSceneMode.Single); }
                catch (System.Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset()
        {
            active = "Login";
            loads.Clear();
            sceneLoaded = null;
        }
    }
}
