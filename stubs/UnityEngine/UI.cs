// Stand-in for Unity's UI components (UnityEngine.UI): they hold what the scripts set and draw
// nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Swaps to the registered layout at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.loadScene(sceneName);
        }
    }
}
