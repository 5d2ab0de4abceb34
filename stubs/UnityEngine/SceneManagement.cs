// Stand-in for the Unity engine's scene manager: the host registers the code that builds each build index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static Scene active;
        internal static int? pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>Takes effect after the current frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => active;

        internal static void Build(int buildIndex)
        {
            pending = null;
            active = new Scene { buildIndex = buildIndex };
            // An unregistered index throws here; Unity logs an error and loads nothing.
            builders[buildIndex]();
        }

        internal static void Loaded() => sceneLoaded?.Invoke(active, LoadSceneMode.Single);

        internal static void Reset()
        {
            pending = null;
            sceneLoaded = null;
        }
    }
}
