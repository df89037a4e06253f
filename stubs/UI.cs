// Stand-ins for Unity's UI (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement).
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1;
    }

    /// <summary>
    /// The scene wires onClick to a panel controller's public handler, as Unity's inspector does.
    /// </summary>
    public class Button : Behaviour
    {
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName) => Engine.LoadAtEndOfFrame(sceneName);
    }
}
