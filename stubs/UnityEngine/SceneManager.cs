// Stand-in for the Unity engine (not Unity's code): the build list of scenes, each one built by
// the host's code, loaded at the end of a frame or over a few frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }

        public GameObject[] GetRootGameObjects() => Engine.objects.Where(g => g.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        private static int active = -1, pending = -1;
        private static AsyncOperation loadingAsync;

        /// <summary>Host side: the next scene of the build list, with the code that builds it.</summary>
        public static void AddToBuildList(string name, Action build) => buildList.Add((name, build));

        public static Scene GetActiveScene() =>
            new Scene { buildIndex = active, name = active < 0 ? "" : buildList[active].name };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
                Debug.LogError("Scene with build index " + sceneBuildIndex + " is not in the build list");
            else pending = sceneBuildIndex;
        }

        /// <summary>Names match without regard to case.</summary>
        public static void LoadScene(string sceneName) =>
            LoadScene(buildList.FindIndex(s => string.Equals(s.name, sceneName, StringComparison.OrdinalIgnoreCase)));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            loadingAsync = new AsyncOperation();
            pending = sceneBuildIndex;
            return loadingAsync;
        }

        internal static void Reset()
        {
            buildList.Clear();
            active = pending = -1;
            loadingAsync = null;
        }

        /// <summary>At the end of a frame: an asynchronous load moves on, a pending load happens.</summary>
        internal static void EndFrame()
        {
            if (pending < 0) return;
            if (loadingAsync != null && loadingAsync.progress < 0.9f)
            {
                loadingAsync.progress = Mathf.Min(0.9f, loadingAsync.progress + 0.3f);
                return;
            }
            int index = pending;
            pending = -1;
            Engine.Unload();
            active = index;
            Engine.Output("Scene: " + buildList[index].name);
            buildList[index].build();
            Engine.WakeLoaded();
            if (loadingAsync != null) loadingAsync.isDone = true;
            loadingAsync = null;
        }
    }
}
