// The scene list, as the game's build settings would order it.
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Clears SceneKit's assets before registering, so each call starts from an empty asset set
        /// and then maps every scene name to its builder.
        /// </summary>
        public static void RegisterAll()
        {
            SceneKit.ClearAssets();
            EngineHost.RegisterScene("Login", Login);
            EngineHost.RegisterScene("HomeScreen", HomeScreen);
            EngineHost.RegisterScene("LoginTest", LoginTest);
            EngineHost.RegisterScene("DevLogin", DevLogin);
            EngineHost.RegisterScene("EarthPortal", EarthPortal);
            EngineHost.RegisterScene("MiniIsland", MiniIsland);
            EngineHost.RegisterScene("SelnoRia", SelnoRia);
            EngineHost.RegisterScene("TurnBased", TurnBased);
            EngineHost.RegisterScene("NBMonBreedingScene", NBMonBreedingScene);
            EngineHost.RegisterScene("WebBreeding", WebBreeding);
            EngineHost.RegisterScene("LocalSave", LocalSave);
            EngineHost.RegisterScene("DevTools", DevTools);
            // The menu scene built in NBMonMenu.cs.
            EngineHost.RegisterScene("NBMonUICanvas", NBMonUICanvas);
            EngineHost.RegisterScene("EffectsTest", EffectsTest);
            EngineHost.RegisterScene("WorldTest", WorldTest);
            EngineHost.RegisterScene("TurnBasedOnline", TurnBasedOnline);
            // Maps a second name to the same TurnBased builder, so "TurnBased" and "TurnBased -
            // Copy" build identical scenes.
            EngineHost.RegisterScene("TurnBased - Copy", TurnBased);
            EngineHost.RegisterScene("LoadingScreen", LoadingScreen);
        }
    }
}
