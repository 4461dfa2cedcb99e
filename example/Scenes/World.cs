// The world scene (MiniIsland): scene loading and the objects kept across loads.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void MiniIsland()
        {
            Add<DontDestroyThisGameObject>("GameManager", d => d.TagName = "GameManager").tag = "GameManager";
            var devCube = Obj("DevCube");
            Add<DisableDevelopingObject>("DevTools", d => d.DevObjectWantsToBeRemoved = new System.Collections.Generic.List<GameObject> { devCube });
            Add<LoadScene>("Portal", l => l.sceneId = LoadScene.SceneId.TurnBased);
            WildArea();
            ItemsAndQuests();
        }

        // Parts of the world scene built in their own files.
        static partial void WildArea();
        static partial void ItemsAndQuests();
    }
}
