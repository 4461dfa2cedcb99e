/*
 * Lets the player lock onto one wild monster: while no target is held, pressing G inside a trigger
 * tagged WildNBMon stores that collider's grandparent object as TargetNBMon, and RemoveTargetNBMon
 * clears it so another can be chosen.
 */
using PlayFab;
using PlayFab.CloudScriptModels;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

public class PlayerParamForNBMon : MonoBehaviour
{
    [Header("Player NBMon Components")]
    public GameObject PlayerNBMon_Model;
    public GameObject TargetNBMon;

    void OnTriggerEnter(Collider other)
    {
    }

    void OnTriggerStay(Collider other)
    {
        if (TargetNBMon != null)
        {
            return;
        }
        if (other.gameObject.CompareTag("WildNBMon"))
        {
            if (Input.GetKeyDown(KeyCode.G))
            {
                TargetNBMon = other.gameObject.transform.parent.gameObject.transform.parent.gameObject;
            }
        }
    }

    public void RemoveTargetNBMon()
    {
        TargetNBMon = null; 
    }
}
