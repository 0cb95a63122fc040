// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are empty (the host builds their
// objects); loading one, at the end of the frame, destroys what is not DontDestroyOnLoad, makes it the
// active scene and raises sceneLoaded. Build indices are given to scene names in the order first seen.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<string> names = new List<string>();
        static Scene active = Make("");
        static Scene? pending;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Load(Make(sceneName)); }

        public static void LoadScene(int sceneBuildIndex)
        {
            Load(sceneBuildIndex < names.Count ? Make(names[sceneBuildIndex]) : new Scene { name = "", buildIndex = sceneBuildIndex });
        }

        static Scene Make(string sceneName)
        {
            if (!names.Contains(sceneName)) names.Add(sceneName);
            return new Scene { name = sceneName, buildIndex = names.IndexOf(sceneName) };
        }

        static void Load(Scene scene)
        {
            pending = scene;
            if (!Engine.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            Scene scene = pending.Value;
            pending = null;
            foreach (GameObject go in Engine.SceneObjects().Where(o => o.transform.parent == null && !o.dontDestroyOnLoad))
                Engine.DestroyNow(go);
            active = scene;
            if (sceneLoaded == null) return;
            foreach (UnityEngine.Events.UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Reset()
        {
            names.Clear();
            active = Make("");
            pending = null;
            sceneLoaded = null;
        }
    }
}
