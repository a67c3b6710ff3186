// Stand-in for the engine's (Unity's) UI and scene parts: Text, Image and Scrollbar, and
// SceneManager with Scene. UI parts keep their values and draw nothing. LoadScene takes effect at
// the end of the frame: Engine destroys every object not kept by DontDestroyOnLoad, makes the named
// scene active and raises sceneLoaded, where the host builds that scene. Not the engine.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>Raised when a loaded scene has become active: the host builds its objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        internal static void Clear() => sceneLoaded = null;
    }
}
