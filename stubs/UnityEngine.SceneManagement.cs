// Stand-in for UnityEngine.SceneManagement (not the engine): a scene is a builder that the start
// registers; loading it destroys every object not kept by DontDestroyOnLoad and builds it again.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Not in Unity's API: the builders of the scenes, by name.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>Loads at the end of the current frame, as the engine does.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Engine.DestroyTree(root, true);
            Engine.Load(builders[name]);
        }
    }
}
