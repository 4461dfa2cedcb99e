/*
 * Holds a public canSpawn flag; nothing in this class reads or changes it.
 */
using UnityEngine;

public class CheckCanSpawn : MonoBehaviour
{
    public bool canSpawn;
}
