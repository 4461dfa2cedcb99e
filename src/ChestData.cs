/*
 * A chest opens once, when its animator's "Open" bool turns true. Opening records the chest ID in
 * the realm's chest database, saves it to PlayFab, closes the interact prompt and drops the
 * contents one by one before hiding the chest. While it is unopened, player trigger enter and exit
 * show and hide the prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChestData : MonoBehaviour
{
	[Header("Main Components")]
	public Animator ChestAnimator;
	public bool ChestOpened;

	[Header("Chest Data ID")]
	public bool TestChest;
	public int ChestID;

	[Header("Chest Content")]
	public List<GameObject> ChestContents;

	private void Update()
	{
		if (ChestAnimator.GetBool("Open") && !ChestOpened)
		{
			// The flag is set before OpenChest so later frames, where "Open" is still true, do not
			// open the chest again.
			ChestOpened = true;
			OpenChest();
		}
	}

	public void OpenChest()
	{
		StartCoroutine(InstantiateContent());
		ItemPickupManager.instance.ThisRealmChestDatabase.PickedItemObjectIDs.Add(ChestID);
		ItemPickupManager.instance.SaveDataToPlayFab();

		ItemPickupCanvas.instance.CloseInteractCanvas();
	}

	IEnumerator InstantiateContent()
	{
		// Turning off the box collider stops trigger callbacks while the loot spawns.
		gameObject.GetComponent<BoxCollider>().enabled = false;

		foreach (GameObject item in ChestContents)
		{
			var Loot = Instantiate(item, transform.position, Quaternion.identity);
			Loot.AddComponent<Rigidbody>();
			// Items come out 0.1 s apart and get their launch effect after that delay; three items
			// take 0.3 s, plus the 1 s wait, so the chest hides about 1.3 s after opening.
			yield return new WaitForSeconds(0.1f);
			Loot.AddComponent<ChestLootEffect>();
		}

		yield return new WaitForSeconds(1.0f);

		gameObject.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (!ChestOpened)
		{
			if (other.gameObject.CompareTag("Player Collider"))
			{
				ItemPickupCanvas.instance.OpenInteractCanvas(ItemPickupCanvas.ObjectType.Chest);
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Closing runs even after opening; the canvas counter never drops below zero.
		if (other.gameObject.CompareTag("Player Collider"))
		{
			ItemPickupCanvas.instance.CloseInteractCanvas();
		}
	}
}
