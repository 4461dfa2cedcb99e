/*
 * Shows the pickup prompt when a "Player Collider" enters this trigger and closes it on exit. The
 * canvas counter keeps overlapping triggers balanced.
 */
using UnityEngine;

public class ItemPickupOnDisable : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
		if (other.gameObject.CompareTag("Player Collider"))
		{
			ItemPickupCanvas.instance.OpenInteractCanvas(ItemPickupCanvas.ObjectType.PickupItem);
		}
	}

	public void OnTriggerExit(Collider other)
	{
		if (other.gameObject.CompareTag("Player Collider"))
		{
			ItemPickupCanvas.instance.CloseInteractCanvas();
		}		
	}
}
