// LoadingScreen: the scene LoadScene.LoadWithLoadingScreen loads beside the current one; its
// LoadingScreenManager loads the next scene.
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void LoadingScreen() => Add<LoadingScreenManager>("Loading Screen Manager");
    }
}
