// A plain stand-in for the Unity engine, written from the scripts' calls: scenes that the host
// registers and builds in code; a load takes effect at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static int active = -1, pending = -1;

        /// <summary>Host only: a scene by name, with the code that builds it; its build index is the order of registering.</summary>
        public static void AddScene(string name, Action build)
        {
            if (!scenes.Any(s => s.name == name)) scenes.Add((name, build));
        }

        public static void LoadScene(string sceneName) => LoadScene(scenes.FindIndex(s => s.name == sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) Debug.LogError("Scene couldn't be loaded: " + sceneBuildIndex);
            else pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene { name = active < 0 ? "" : scenes[active].name, buildIndex = active };

        /// <summary>At the end of a frame: every object not kept is destroyed, then the scene is built and woken.</summary>
        internal static void LoadPending()
        {
            if (pending < 0) return;
            active = pending;
            pending = -1;
            foreach (GameObject go in Engine.Objects().Where(o => o.transform.parent == null && !o.keepOnLoad)) Engine.DestroyNow(go);
            Engine.loadingScene = true;
            try { scenes[active].build(); }
            finally { Engine.loadingScene = false; }
            Engine.AwakeAll();
        }

        internal static void Reset() => active = pending = -1;
    }
}
