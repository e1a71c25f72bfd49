// A stand-in for the Unity engine: scene loading and the UI components the scripts use.
namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        // the scene is built at the end of the frame
        public static void LoadScene(string sceneName) { Engine.sceneToLoad = sceneName; }
    }
}

namespace UnityEngine.UI {
    public class Text : Component {
        public string text;
    }

    public class Image : Component {
        public Color color;
    }
}
