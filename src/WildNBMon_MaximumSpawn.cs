using UnityEngine;

/// <summary>
/// Read elsewhere as the cap on monsters a spawner may hold.
/// </summary>
public class WildNBMon_MaximumSpawn : MonoBehaviour
{
    public int MaxmimumSpawn;
}
