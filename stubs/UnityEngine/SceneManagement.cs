// Stand-in for Unity's scene loading (UnityEngine.SceneManagement) and for the Unity.VisualScripting
// namespace, which the project names (ExcessCatAI) but takes nothing from.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host loads the scenes itself; none is in the build settings, so, as in Unity for
        /// a scene missing from them, the load fails with an error.</summary>
        public static void LoadScene(string sceneName) =>
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
    }
}

namespace Unity.VisualScripting
{
    internal static class NamespaceMarker { }
}
