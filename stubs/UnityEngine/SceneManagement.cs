// Stand-in for the Unity engine's scene management and analytics (UnityEngine.SceneManagement,
// UnityEngine.Analytics). No scene files: a load raises sceneLoaded and the host builds the
// scene's objects; an analytics event is printed as a line. See README.md.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex) { this.buildIndex = buildIndex; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static int activeScene;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene(activeScene);
        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Debug.Log("Analytics " + customEventName);
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics " + customEventName + " " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
    }
}
