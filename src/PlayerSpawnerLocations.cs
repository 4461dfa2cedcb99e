/*
 * Keeps one listed player spawner active, chosen by the ID in spawnData. Awake registers the
 * instance and applies the stored ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSpawnerLocations : MonoBehaviour
{
    public static PlayerSpawnerLocations instance;
    public SpawnDataRelated spawnData;
    public List<GameObject> OpsivePlayerSpawner;

    void Awake()
    {
        instance = this;
        UpdateSpawner(spawnData.SpawnerID);
    }

    public void UpdateSpawner(int spawnerID)
    {
        foreach (GameObject child in OpsivePlayerSpawner)
        {
            child.gameObject.SetActive(false);
        }

        // An ID past the end is clamped to the last index and written back. For example, 5 with
        // three spawners becomes 2.
        if (spawnerID > OpsivePlayerSpawner.Count - 1)
        {
            spawnerID = OpsivePlayerSpawner.Count - 1;
        }

        spawnData.SpawnerID = spawnerID;
        OpsivePlayerSpawner[spawnerID].gameObject.SetActive(true);
    }
}
