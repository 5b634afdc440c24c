// Stand-in for the Unity engine: scenes registered by the host, loaded at the next frame, synchronously or over a few frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.roots.Where(g => !g.keep).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active = "", pending;
        static AsyncOperation loading;

        /// <summary>The host registers each scene with the method that builds it.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            // An unregistered name throws here; Unity instead logs an error and loads nothing.
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return loading = new AsyncOperation();
        }

        internal static void Tick()
        {
            if (pending == null) return;
            if (loading != null && loading.progress < 0.9f) { loading.progress += 0.3f; return; }
            foreach (var root in Engine.roots.Where(g => !g.keep).ToList()) Engine.DestroyNow(root);
            active = pending;
            pending = null;
            Engine.Build(builders[active]);
            if (loading != null) { loading.progress = 1; loading.isDone = true; loading = null; }
        }

        internal static void ResetState()
        {
            builders.Clear();
            active = "";
            pending = null;
            loading = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
