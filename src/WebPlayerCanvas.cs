/*
 * On each enable, finds the object tagged PlayerCarry and caches its PlayerCarry component; both
 * spawn methods are empty.
 */
using UnityEngine;

public class WebPlayerCanvas : MonoBehaviour
{
    public PlayerCarry playerCarry;

    public void OnEnable()
    {
        playerCarry = GameObject.FindGameObjectWithTag("PlayerCarry").GetComponent<PlayerCarry>();
    }

    public void SpawnTeam()
    {

    }

    public void SpawnInventory()
    {

    }
}
