// Stand-in for the Unity engine: scene loading. A load takes effect at the end of the frame; the
// scenes themselves are made by the code that the host registers for their names.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.sceneName };
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
    }
}
