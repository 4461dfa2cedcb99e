/*
 * Keeps a static reference to the latest enabled instance and offers helpers to spawn a prefab
 * under a parent and to destroy every child of a parent.
 */
using UnityEngine;

public class UtilityCanvas : MonoBehaviour
{
    public static UtilityCanvas instances;

    void OnEnable() {
        // The last instance enabled wins.
        instances = this;
    }

    /// <summary>
    /// Spawns a canvas prefab under the given parent.
    /// </summary>
    public GameObject SpawnCanvas(GameObject spawnPrefab, GameObject parentLocation) {
        var GO = Instantiate(spawnPrefab, parentLocation.transform);
        GO.transform.SetParent(parentLocation.transform);
        return GO;
    }

    public void EmptyCanvas(GameObject parentLocation) {
        for (int i = parentLocation.transform.childCount - 1; i >= 0; i--) {
            Destroy(parentLocation.transform.GetChild(i).gameObject);
        }
    }

}
