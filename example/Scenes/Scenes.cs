// The scene list, as the game's build settings would order it.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        public static void RegisterAll()
        {
            SceneKit.ClearAssets();
            EngineHost.RegisterScene("Login", Login);
            EngineHost.RegisterScene("MiniIsland", MiniIsland);
            EngineHost.RegisterScene("TurnBased", TurnBased);
            EngineHost.RegisterScene("TurnBased - Copy", TurnBasedCopy);
        }
    }
}
