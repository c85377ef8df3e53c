// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes by build index; the host fills each scene on sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        internal Scene(int buildIndex)
        {
            this.buildIndex = buildIndex;
        }

        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        private static int active;
        internal static int pending = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The load happens at the end of the frame: every root object not kept by DontDestroyOnLoad goes, then sceneLoaded.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (pending < 0)
            {
                pending = sceneBuildIndex;
            }
        }

        internal static void FinishPendingLoad()
        {
            if (pending < 0)
            {
                return;
            }
            active = pending;
            pending = -1;
            foreach (GameObject root in EngineLoop.Roots)
            {
                if (!root.dontDestroyOnLoad)
                {
                    EngineLoop.DestroyNow(root);
                }
            }
            Action<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (Action<Scene, LoadSceneMode> h in handlers.GetInvocationList())
                {
                    EngineLoop.Guard(() => h(new Scene(active), LoadSceneMode.Single));
                }
            }
        }

        internal static void Reset()
        {
            active = 0;
            pending = -1;
            sceneLoaded = null;
        }
    }
}
