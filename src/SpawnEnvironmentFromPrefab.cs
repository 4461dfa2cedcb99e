/*
 * Optionally instantiates the environment prefab as a child, then rescans the A* pathfinding
 * graphs.
 */
using UnityEngine;

public class SpawnEnvironmentFromPrefab : MonoBehaviour
{
    public GameObject EnvironmentPrefab;
    public bool DoInstantiatePrefab;

    private void Start()
    {
        if (DoInstantiatePrefab == true)
        {
            Instantiate(EnvironmentPrefab).transform.parent = gameObject.transform;
        }

        // Runs after the instantiation, so the scan includes the spawned geometry.
        AstarPath.active.Scan();
    }
}
