// Stand-in of the Unity engine's scenes (UnityEngine.SceneManagement): scenes by build index, each built by a registered builder. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        readonly int index;
        readonly bool valid, dontDestroyOnLoad;

        internal Scene(int buildIndex) : this(buildIndex, buildIndex >= 0, false) { }

        Scene(int buildIndex, bool valid, bool dontDestroyOnLoad)
        {
            index = buildIndex;
            this.valid = valid;
            this.dontDestroyOnLoad = dontDestroyOnLoad;
        }

        internal static Scene DontDestroyOnLoadScene => new Scene(-1, true, true);

        public int buildIndex => valid ? index : -1;
        /// <summary>
        /// The name is "Scene" plus the build index in this stub, while Unity gives the name of the
        /// scene's file.
        /// </summary>
        public string name => dontDestroyOnLoad ? "DontDestroyOnLoad" : valid ? "Scene" + index : null;
        /// <summary>
        /// Only the active scene counts as loaded here; in Unity, a scene loaded additively also
        /// reports true.
        /// </summary>
        public bool isLoaded => dontDestroyOnLoad || valid && index == SceneManager.activeIndex;
    }

    public static partial class SceneManager
    {
        internal static int activeIndex = -1;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static int pendingLoad = -1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => new Scene(activeIndex);

        /// <summary>Loads the scene at the end of the current (or next) frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Known(sceneBuildIndex)) pendingLoad = sceneBuildIndex;
        }

        /// <summary>Progress rises to 0.9 over three frames; the load happens at the end of a frame once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Known(sceneBuildIndex)) return null;
            var operation = new AsyncOperation { sceneIndex = sceneBuildIndex };
            loading.Add(operation);
            return operation;
        }

        /// <summary>The host or a test registers what scene <paramref name="buildIndex"/> holds; a load runs the builder.</summary>
        public static void Register(int buildIndex, Action builder) => builders[buildIndex] = builder;

        static bool Known(int index)
        {
            if (builders.ContainsKey(index)) return true;
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered (SceneManager.Register).");
            return false;
        }

        internal static void EndOfFrame()
        {
            foreach (AsyncOperation operation in loading.ToArray())
            {
                if (operation.progressValue < 0.9f) operation.progressValue = Math.Min(0.9f, operation.progressValue + 0.3f);
                if (operation.progressValue < 0.9f || !operation.allowSceneActivation) continue;
                loading.Remove(operation);
                Load(operation.sceneIndex);
                operation.progressValue = 1f;
                operation.done = true;
            }
            if (pendingLoad < 0) return;
            int index = pendingLoad;
            pendingLoad = -1;
            Load(index);
        }

        /// <summary>Destroys every root object outside DontDestroyOnLoad (prefabs stay), builds the scene, raises sceneLoaded.</summary>
        static void Load(int index)
        {
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad && !go.isPrefab) EngineLoop.DestroyNow(go);
            }
            activeIndex = index;
            try
            {
                builders[index]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(GetActiveScene(), LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Reset()
        {
            activeIndex = -1;
            pendingLoad = -1;
            builders.Clear();
            loading.Clear();
            sceneLoaded = null;
        }
    }
}
