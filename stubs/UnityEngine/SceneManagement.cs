// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the builder registered with
// Host under the name runs in a later frame, then the operation completes.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Host.QueueLoad(sceneName);
    }
}
