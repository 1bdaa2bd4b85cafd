// Stand-in of the Unity engine's scenes (UnityEngine.SceneManagement): scenes by build index, each built by a registered builder. Not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        public int buildIndex => throw new NotImplementedException();
        public string name => throw new NotImplementedException();
        public bool isLoaded => throw new NotImplementedException();
    }

    public static partial class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() => throw new NotImplementedException();
        public static void LoadScene(int sceneBuildIndex) => throw new NotImplementedException();
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => throw new NotImplementedException();

        /// <summary>The host or a test registers what scene <paramref name="buildIndex"/> holds; a load runs the builder.</summary>
        public static void Register(int buildIndex, Action builder) => throw new NotImplementedException();
    }
}
