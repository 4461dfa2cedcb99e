/*
 * Spawns wild monsters for one area into a shared limit kept by NBMonSpawnerManager. Update counts
 * currentTimer down and, each time it reaches zero, resets it to a random span and tries one
 * spawn, which is skipped while the manager's list of existing monsters is at its maximum.
 * SpawnMK1_VillageTrigger instead fills every location at once without checking that limit. Each
 * spawned monster is named after its prefab, parented, given this area's environment, level range
 * and battle data index, has its stats calculated, and is destroyed after a timed lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using Opsive.UltimateCharacterController.Traits;

public class WildNBMonSpawner : MonoBehaviour
{
    public List<GameObject> NBMonPrefabsToSpawn;
    public List<GameObject> NBMonLocations;
    public List<GameObject> ThisSpawnerNBMonList;
    public GameObject Parent;
    public int LevelRange = 3;
    public float posX;
    public float posZ;
    public float Timer;
    private bool IsPlayerNearby;
    public string Environment;
    float currentTimer;
    public int RandomBattleDataIndex;
    // Start is called before the first frame update
    void Start()
    {
        currentTimer = Timer;
    }

    // Update is called once per frame
    public void Update()
    {
        // Timer Function
        if (currentTimer <= 0)
        {
            // Random.Range with floats picks a span from Timer to Timer + 3, e.g. 5 to 8 seconds
            // for Timer 5.
            currentTimer = Random.Range(Timer, Timer + 3);
            SpawnNewNBMon();
        }

        if(currentTimer > 0)
        {
            currentTimer -= Time.deltaTime;
        }

    }

    private void SpawnNewNBMon()
    {
        NBMonSpawnerManager.instance.CheckNullNBMon();

        if (NBMonSpawnerManager.instance.ExistingWildNBMon.Count >= NBMonSpawnerManager.instance.MaximumWildNBMonSpawned)
        {
            return;
        }
        
        // Both lists need at least one entry; integer Random.Range can return any valid index.
        var Prefab = NBMonPrefabsToSpawn[Random.Range(0, NBMonPrefabsToSpawn.Count)];
        var NBMon = Instantiate(Prefab, NBMonLocations[Random.Range(0, NBMonLocations.Count)].transform.position, Quaternion.identity);
        NBMonSpawnerManager.instance.ExistingWildNBMon.Add(NBMon);
        NBMon.name = Prefab.name;
        NBMon.transform.parent = Parent.transform;
        NBMon.GetComponent<TeamManager>().Environment = this.Environment;
        NBMon.GetComponent<NBMonStatsCalculation>().WildNBMonLevelRange = LevelRange; 
        NBMon.GetComponent<NBMonStatsCalculation>().CalculateStats(false);
        NBMon.GetComponent<WildNBMonScript>().RandomBattleDataIndex = RandomBattleDataIndex;
        Destroy(NBMon, NBMonSpawnerManager.instance.NBMonTimeDurability);

    }

    public void SpawnMK1_VillageTrigger(NBMonSpawnerManager Manager)
    {
        foreach (var NBMonLocation in NBMonLocations)
        {
            var Prefab = NBMonPrefabsToSpawn[Random.Range(0, NBMonPrefabsToSpawn.Count)];
            var NBMon = Instantiate(Prefab, NBMonLocation.transform.position, Quaternion.identity);
            Manager.ExistingWildNBMon.Add(NBMon);
            NBMon.name = Prefab.name;
            NBMon.transform.parent = Parent.transform;
            NBMon.GetComponent<TeamManager>().Environment = this.Environment;
            NBMon.GetComponent<NBMonStatsCalculation>().WildNBMonLevelRange = LevelRange;
            NBMon.GetComponent<NBMonStatsCalculation>().CalculateStats(false);
            NBMon.GetComponent<WildNBMonScript>().RandomBattleDataIndex = RandomBattleDataIndex;
            // These get a lifetime between one and two times NBMonTimeDurability, so village
            // monsters do not all vanish together.
            Destroy(NBMon, Random.Range(NBMonSpawnerManager.instance.NBMonTimeDurability, NBMonSpawnerManager.instance.NBMonTimeDurability*2));

        }
    }

    private void CheckNullList()
    {
        // Walking backwards keeps RemoveAt from shifting an unchecked entry into the index just
        // passed.
        for (int i = ThisSpawnerNBMonList.Count - 1; i >= 0; i--)
        {
            if (ThisSpawnerNBMonList[i] == null)
            {
                ThisSpawnerNBMonList.RemoveAt(i);
            }
        }
    }
}
