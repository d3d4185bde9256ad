// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the loaded scene's objects go at
// the end of the frame, and the host builds the named scene (Engine.Frame).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
