using BehaviorDesigner.Runtime;
using Pathfinding;
using PolyPerfect.Common;
using UnityEngine;

/// <summary>
/// A bait item that claims the first non-boss wild monster entering its trigger.
/// </summary>
public class WildNBMon_DecoyItem : MonoBehaviour
{
    public GameObject NBmon;


    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("WildNBMon"))
        {
            if (other.gameObject.GetComponent<TeamManager>().isBoss == true)
            {
                return;
            }
            // Only binds when neither the monster nor this bait is already paired, so one bait
            // holds one monster.
            if (other.gameObject.GetComponent<WildNBMonParam>().decoyItem == null && NBmon == null)
            {
                NBmon = other.gameObject;
                NBmon.GetComponent<WildNBMonParam>().decoyItem = this.gameObject;
                // If this bait is not one of the monster's favourite berries, checkDecoyName
                // clears the monster's link again, and the bait stays free for another monster.
                NBmon.GetComponent<WildNBMonParam>().checkDecoyName();
                if (NBmon.GetComponent<WildNBMonParam>().decoyItem == null) NBmon = null;
            }


        }
    }

}
