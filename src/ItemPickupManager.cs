/*
 * Singleton that owns this realm's item and chest pickup databases. On Start it hides the tagged
 * pickup items and chests whose IDs those lists already hold. SaveDataToPlayFab writes both lists
 * as JSON arrays under their key names in one UpdateUserData call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;

public class ItemPickupManager : MonoBehaviour
{
	public static ItemPickupManager instance;

	public ItemPickupDatabase ThisRealmItemPickupDatabase;
	public ItemPickupDatabase ThisRealmChestDatabase;

	private void Awake()
	{
		if(instance != this)
			instance = this;
	}

	void Start()
    {
		// FindGameObjectsWithTag only returns active objects, so this covers what is active when
		// Start runs.
		CheckPickedUpItems();
		CheckChestData();
    }

	public void SaveDataToPlayFab()
    {
		// Both keys are written on every save, so a chest save also rewrites the item list; a list
		// holding 3 and 7 is stored as "[3,7]".
		PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>()
			{
				{ ThisRealmItemPickupDatabase.PlayFabKeyValueName, JsonConvert.SerializeObject(ThisRealmItemPickupDatabase.PickedItemObjectIDs) },
				{ ThisRealmChestDatabase.PlayFabKeyValueName, JsonConvert.SerializeObject(ThisRealmChestDatabase.PickedItemObjectIDs) }
			}
		},
		(UpdateUserDataResult result) =>
		{
			Debug.Log("Updating " + ThisRealmItemPickupDatabase.PlayFabKeyValueName + " Database done inside PlayFab!");
		},
		(PlayFabError error) =>
		{
			Debug.LogError(error.GenerateErrorReport());
		});		
    }

	private void CheckChestData()
	{
		var ChestData_Objects = GameObject.FindGameObjectsWithTag("ChestData");
		foreach (GameObject chestData in ChestData_Objects)
		{
			var ThisChestObject = chestData.GetComponent<ChestData>();
			if (ThisChestObject != null)
			{
				// Test chests are never hidden, whatever the list holds.
				if (!ThisChestObject.TestChest)
				{
					if (ThisRealmChestDatabase.PickedItemObjectIDs.Contains(ThisChestObject.ChestID))
					{
						chestData.SetActive(false);
					}
				}
			}
		}
	}
	private void CheckPickedUpItems()
	{
		var PickupObjects = GameObject.FindGameObjectsWithTag("PickupItem");
		foreach (GameObject pickupObject in PickupObjects)
		{
			var PickupData = pickupObject.GetComponent<ItemPickupData>();
			// Every object tagged "PickupItem" must carry ItemPickupData, since the component is
			// used without a null check.
			if (PickupData.IsFixed)
			{
				if (ThisRealmItemPickupDatabase.PickedItemObjectIDs.Contains(PickupData.ItemPickupID))
				{
					// The flag is set so that, if the object is shown again, its Update does not
					// request another grant.
					PickupData.AlreadyPickedUp = true;
					pickupObject.SetActive(false);
				}
			}
		}
	}
}
