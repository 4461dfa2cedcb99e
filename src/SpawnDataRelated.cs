/*
 * Holds a spawner ID, the last realm location, and a saved position and rotation.
 */
using UnityEngine;

public class SpawnDataRelated : MonoBehaviour
{
    public int SpawnerID;
    public string CurrentRealmLastLocation;
    public Vector3 lastTransformPosition;
    public Quaternion lastTransformRotation;
}
