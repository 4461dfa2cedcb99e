/*
 * Marks a wild area and the encounter parties that BattleTrigger draws from, and sets triggerSneak
 * while an object tagged Player Collider is inside its trigger.
 */
using System.Collections.Generic;
using UnityEngine;

public class WildAreaTriggerInfo : MonoBehaviour
{
    public string nameLocation;
    public GameObject EnemyInformation;
    public List<TeamManager> WildNBMonEncounterParties;
    public bool triggerSneak = false;


    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player Collider"))
        {
            triggerSneak = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player Collider"))
        {
            triggerSneak = false;
        }
    }
}
