/*
 * Watches its child object, and when the child goes inactive it treats the item as picked up,
 * once. It then asks the cloud function "PickItem" to grant one of this item. On success it
 * reloads the player's item data, destroys itself after a second if set to, records fixed pickups
 * in the realm database and saves it, and shows a popup.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;

public class ItemPickupData : MonoBehaviour
{
	[Header("Components")]
	public GameObject ChildObject;
	public bool AlreadyPickedUp;

	[Header("PlayFab Item's Credential")]
	public string PlayFabItemInstanceID;

	[Header("Fixed Pickup Item")]
	public bool IsFixed;
	public int ItemPickupID;

	[Header("Destroy Item On Pickup")]
	public bool destroyItem;

	public void Update()
	{
		if (!ChildObject.activeInHierarchy && !AlreadyPickedUp)
		{
			// The flag is set before the request so Update does not send another one while the
			// first is still pending.
			AlreadyPickedUp = true;
			CheckItemState();
		}
	}

	public void OnRespawn()
	{
		AlreadyPickedUp = false;
	}

	/// <summary>
	/// The saved ID and the popup wait for the cloud grant to succeed; a failed grant puts the
	/// pickup back, so the item can be picked up again.
	/// </summary>
	public void CheckItemState()
	{
		PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
		{
			Entity = new PlayFab.CloudScriptModels.EntityKey()
			{
				Id = PlayFabSettings.staticPlayer.EntityId,
				Type = PlayFabSettings.staticPlayer.EntityType,
			},
			FunctionName = "PickItem",
			FunctionParameter = new Dictionary<string, object>()
				{
					{ "itemID", PlayFabItemInstanceID },
					{ "itemQuantity", 1 },
				 },
			GeneratePlayStreamEvent = false,
		}, (ExecuteFunctionResult result) =>
		{
			Debug.Log(string.Format("{0}, {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));

			LoadNewScene_NBMonUICanvas.instance.LoadPlayerItemData(null);
			if (destroyItem)
            {
				Destroy(gameObject, 1.0f);
            }
			
			if (IsFixed)
			{
				ItemPickupManager.instance.ThisRealmItemPickupDatabase.PickedItemObjectIDs.Add(ItemPickupID);
				ItemPickupManager.instance.SaveDataToPlayFab();
			}
			// PlayFabItemInstanceID must be a decimal integer that indexes ItemDataBase; int.Parse
			// throws on anything else.
			var ItemFromDataBase = ItemPickupCanvas.instance.ItemDatabase.ItemDataBase[int.Parse(PlayFabItemInstanceID)];
			ItemPickupCanvas.instance.SpawnItemPickupUI(ItemFromDataBase.Name, 1);
		}, (PlayFabError error) =>
		{
			Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
			ChildObject.SetActive(true);
			OnRespawn();
		});

		// The prompt closes as soon as the request is sent, without waiting for its result.
		ItemPickupCanvas.instance.CloseInteractCanvas();
	}
}
