using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;

//Save to mock referencemanager
//snippet to save location and save the scene name
public class ThisSceneInfo : MonoBehaviour
{
    /// <summary>
    /// Set on enable, so whichever instance was enabled last is the one that is referenced.
    /// </summary>
    public static ThisSceneInfo instances;

    public List<SpawnLocation> spawnLocations;
    public SpawnLocation firstSpawnLocation;

    private void OnEnable()
    {
        instances = this;
    }

    [System.Serializable]
    public class SpawnLocation
    {
        /// <summary>
        /// The name is the key used to pick a spawn point.
        /// </summary>
        public string name;
        public Transform location;
    }
}
