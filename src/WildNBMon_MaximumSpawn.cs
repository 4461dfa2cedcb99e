/*
 * Holds one integer limit; values serialized under MaxmimumSpawn still load into it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WildNBMon_MaximumSpawn : MonoBehaviour
{
    [FormerlySerializedAs("MaxmimumSpawn")]
    public int MaximumSpawn;
}
