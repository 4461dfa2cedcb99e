/*
 * When a collider tagged "Player Collider" leaves this trigger, tells the referenced NBMon's
 * WildNBMonScript to destroy it; entering the trigger does nothing.
 */
using UnityEngine;


public class DestroyObjectWhenPlayerExit : MonoBehaviour
{
    public GameObject ThisNBMonGameObject;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player Collider"))
        {
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player Collider"))
        {
            ThisNBMonGameObject.GetComponent<WildNBMonScript>().DestroyThisObject();
        }
    }
}
