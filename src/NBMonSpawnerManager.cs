/*
 * Keeps a singleton that, on scene start, collects every tagged spawner and clears out wild NBMon
 * already present on layer 26. It then asks each spawner to spawn again, so creatures are replaced
 * rather than accumulated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class NBMonSpawnerManager : MonoBehaviour
{
    public List<WildNBMonSpawner> WildNBMonSpawners;   
    public List<GameObject> ExistingWildNBMon;
    
    public int MaximumWildNBMonSpawned = 20;
    public float NBMonTimeDurability = 30.0f;

    public static NBMonSpawnerManager instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        WildNBMonSpawners.Clear();
        foreach (GameObject spawnerObject in GameObject.FindGameObjectsWithTag("NBMonSpawners"))
        {
            WildNBMonSpawners.Add(spawnerObject.GetComponent<WildNBMonSpawner>());
        }

        TriggerNBMonSpawnAfterEnteringVillage();
    }

    public void TriggerNBMonSpawnAfterEnteringVillage()
    {
        GameObject[] spawnedWildNBMon = GameObject.FindGameObjectsWithTag("WildNBMon");
        foreach (GameObject wildNBMon in spawnedWildNBMon)
        {
            // Only layer-26 objects are tracked; tagged objects on other layers are left alone.
            if (wildNBMon.layer == 26)
            {
                ExistingWildNBMon.Add(wildNBMon);
            }
        }

        // Entries for creatures already destroyed are pruned first; their layer cannot be read.
        CheckNullNBMon();
        // Iterates backwards so removing entry i does not shift entries not yet visited; Destroy
        // takes effect at frame end, but the entries leave the list immediately.
        for (int i = ExistingWildNBMon.Count - 1; i >= 0; i--)
        {
            if (ExistingWildNBMon[i].layer == 26)
            {
                Destroy(ExistingWildNBMon[i].gameObject);
                ExistingWildNBMon.Remove(ExistingWildNBMon[i]);
            }
        }

        // Each spawner receives this manager as it spawns.
        foreach (WildNBMonSpawner spawner in WildNBMonSpawners)
        {
            spawner.SpawnMK1_VillageTrigger(this);
        }
    }

    public void CheckNullNBMon()
    {
        for (int i = ExistingWildNBMon.Count - 1; i >= 0; i--)
        {
            // Unity's == null is also true for destroyed objects, so this drops those entries as
            // well.
            if (ExistingWildNBMon[i] == null)
            {
                ExistingWildNBMon.Remove(ExistingWildNBMon[i]);
            }
        }
    }

}
