// Stand-in for UnityEngine.SceneManagement: additive loads that complete on a later frame; unloading destroys the scene's objects.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string _name;

        internal Scene(string name) { _name = name; }

        public string name => _name;
        public bool isLoaded => _name != null && SceneManager.loaded.Contains(_name);
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        internal const string MainScene = "MainScene";
        internal static readonly List<string> loaded = new List<string> { MainScene };
        internal static string activeSceneName = MainScene;

        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene(activeSceneName);

        public static Scene GetSceneByName(string name) => loaded.Contains(name) ? new Scene(name) : default;

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded)
                return false;
            activeSceneName = scene.name;
            return true;
        }

        /// <summary>The scene's content is not written here: the loaded scene starts empty.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) =>
            new AsyncOperation(() =>
            {
                // The mode is ignored: Single adds the scene and keeps every other scene loaded,
                // unlike Unity, where Single unloads all other scenes.
                if (!loaded.Contains(sceneName))
                    loaded.Add(sceneName);
            });

        public static AsyncOperation UnloadSceneAsync(string sceneName) =>
            new AsyncOperation(() =>
            {
                foreach (var go in Host.objects.ToArray())
                    if (go.transform.parent == null && go._scene == sceneName)
                        Host.DestroyNow(go);
                loaded.Remove(sceneName);
                if (activeSceneName == sceneName)
                    activeSceneName = loaded[0];
                sceneUnloaded?.Invoke(new Scene(sceneName));
            });

        internal static void Reset()
        {
            loaded.Clear();
            loaded.Add(MainScene);
            activeSceneName = MainScene;
            sceneUnloaded = null;
        }
    }
}
