/*
 * Activates the scene object registered under a given environment name and hides the debug floor
 * when a match is found.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class EnvironmentDatabase
{
    public string Environment;
    public GameObject EnvironmentPrefab;
}

public class SpawnEnvironment : MonoBehaviour
{
    public GameObject DebugFloor;
    public System.Collections.Generic.List<EnvironmentDatabase> EnvironmentDatabases;

    /// <summary>
    /// If no entry matches the name, nothing changes and the debug floor stays visible.
    /// </summary>
    public void SpawnTerrain(string Name)
    {
        GameObject SpawnedEnvironment = FindEnvironment(Name);

        if (SpawnedEnvironment != null)
        {
            SpawnedEnvironment.gameObject.SetActive(true);
            DebugFloor.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Linear search with case-sensitive string equality; the first matching entry wins, and null
    /// is returned if none match. The referenced object itself is returned, not an instance of it.
    /// </summary>
    public GameObject FindEnvironment(string Name)
    {
        foreach(EnvironmentDatabase data in EnvironmentDatabases)
        {
            if(data.Environment == Name)
            {
                return data.EnvironmentPrefab;
            }
        }

        return null;
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
