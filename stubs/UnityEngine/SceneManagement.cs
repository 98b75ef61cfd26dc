// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene clears what is not DontDestroyOnLoad at the end of the frame and rebuilds through PlayerLoop.SceneBuilder.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal string sceneName;
        internal int index;
        internal bool valid;

        public string name { get { return sceneName; } }
        public int buildIndex { get { return index; } }
        public bool isLoaded { get { return valid; } }
        public string path { get { return "Assets/Scenes/" + sceneName + ".unity"; } }
        public int rootCount { get { return PlayerLoop.roots.Count(r => !r.dontDestroyOnLoad && !r.destroyed); } }

        public bool IsValid()
        {
            return valid;
        }

        public GameObject[] GetRootGameObjects()
        {
            return PlayerLoop.roots.Where(r => !r.dontDestroyOnLoad && !r.destroyed).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.index == b.index && a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object other) { return other is Scene && this == (Scene)other; }
        public override int GetHashCode() { return index; }
    }

    public static class SceneManager
    {
        const string FirstSceneName = "Main";
        static Scene active = new Scene { sceneName = FirstSceneName, index = 0, valid = true };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Always 1 in this stub, while Unity gives the number of loaded scenes; the next property
        /// is also fixed at 1, unlike Unity, which counts the scenes in build settings.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return 1; } }

        public static Scene GetActiveScene()
        {
            return active;
        }

        /// <summary>
        /// Changes nothing in this stub and gives true only for the scene already active, unlike
        /// Unity, which makes a loaded scene active.
        /// </summary>
        public static bool SetActiveScene(Scene scene)
        {
            return scene == active;
        }

        /// <summary>
        /// The index is ignored in this stub, unlike Unity, which throws for an index out of range.
        /// </summary>
        public static Scene GetSceneAt(int index)
        {
            return active;
        }

        public static Scene GetSceneByName(string name)
        {
            return name == active.name ? active : default(Scene);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            return buildIndex == active.buildIndex ? active : default(Scene);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex == 0 ? FirstSceneName : "Scene" + sceneBuildIndex, sceneBuildIndex, null);
        }

        public static void LoadScene(string sceneName)
        {
            Request(sceneName, sceneName == FirstSceneName ? 0 : active.sceneName == sceneName ? active.index : 0, null);
        }

        /// <summary>
        /// The mode is ignored in this stub, so Additive also replaces the scene, unlike Unity.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneBuildIndex == 0 ? FirstSceneName : "Scene" + sceneBuildIndex, sceneBuildIndex, op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneName, sceneName == FirstSceneName ? 0 : active.index, op);
            return op;
        }

        /// <summary>
        /// Completes at once and unloads nothing in this stub, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static void Request(string name, int index, AsyncOperation op)
        {
            PlayerLoop.pendingScene = true;
            PlayerLoop.pendingSceneName = name;
            PlayerLoop.pendingSceneIndex = index;
            if (PlayerLoop.pendingSceneOp != null && op != null)
            {
                PlayerLoop.pendingSceneOp.Complete();
            }
            PlayerLoop.pendingSceneOp = op ?? PlayerLoop.pendingSceneOp;
        }

        internal static void SetActive(string name, int index)
        {
            Scene old = active;
            if (old.valid)
            {
                UnityAction<Scene> u = sceneUnloaded;
                if (u != null && name != null)
                {
                    u(old);
                }
            }
            active = new Scene { sceneName = name ?? FirstSceneName, index = index, valid = true };
            if (name != null)
            {
                UnityAction<Scene, Scene> c = activeSceneChanged;
                if (c != null)
                {
                    c(old, active);
                }
            }
        }

        internal static void RaiseLoaded()
        {
            UnityAction<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null)
            {
                h(active, LoadSceneMode.Single);
            }
        }
    }
}
