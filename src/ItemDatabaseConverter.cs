/*
 * On start, turns each entry of the item database's PlayFab list into a PlayFab admin CatalogItem.
 * It sends them all in one UpdateCatalogItems call to the named catalog version without making
 * that version the default. Item IDs come from each entry's position in the source list, padded to
 * six digits. Game-specific stats go into CustomData as JSON. Success and failure are only logged.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using UnityEngine;
using PlayFab;
using PlayFab.AdminModels;

public class ItemDatabaseConverter : MonoBehaviour
{
	public string CatalogVersionName = "InventoryTest";
	public InventoryItems ItemDatabase;
	public List<CatalogItem> ItemThatWantToBeSent;
    void Start()
    {
		AddNewCatalogItemToList();
    }

	private void AddNewCatalogItemToList()
	{
		// Count goes up for null entries too, so IDs stay tied to list position; if entry 2 is
		// null, the next item still gets "000003".
		int Count = 0;
		foreach (ItemsPlayFab element in ItemDatabase.ItemDataBasePlayFab)
		{
			var CatalogedItem = ConvertItemToCatalogItem(element, Count);
			if (CatalogedItem != null)
			{
				// Items are appended to whatever the list already holds, including entries set in
				// the inspector.
				ItemThatWantToBeSent.Add(CatalogedItem);
			}
			Count++;
		}

		// One request is sent after the loop, carrying the whole list.
		SaveCatalog();
	}

	private void SaveCatalog()
	{
		// Admin API calls are authorised with the title's developer secret key rather than a
		// player login.
		PlayFabAdminAPI.UpdateCatalogItems(new UpdateCatalogItemsRequest()
		{ 
			Catalog = ItemThatWantToBeSent, 
			CatalogVersion = CatalogVersionName, 
			SetAsDefaultCatalog = false, 
		},
		OnCatalogUpdated, OnCatalogUpdatedFailed);
	}

	void OnCatalogUpdated(UpdateCatalogItemsResult result)
	{
		Debug.Log(string.Format("Convertion Success: {0}", result));
	}

	void OnCatalogUpdatedFailed(PlayFabError error)
	{
		Debug.LogError(string.Format("Error: {0}", error));
	}

	private CatalogItem ConvertItemToCatalogItem(ItemsPlayFab IndividualItemThatWantsToBeConverted, int Digit)
	{

		CatalogItem Item = new CatalogItem();
		if (IndividualItemThatWantsToBeConverted != null)
		{
			// The "000000" format pads to six digits, so 7 becomes "000007"; positions above
			// 999999 get more digits.
			Item.ItemId = Digit.ToString("000000");
			Item.DisplayName = IndividualItemThatWantsToBeConverted.Name;
			Item.Description = IndividualItemThatWantsToBeConverted.Information;
			Item.ItemClass = IndividualItemThatWantsToBeConverted.Type.ToString();
			Item.IsTradable = false;
			Item.IsStackable = true;
			// On a freshly made CatalogItem, Consumable is always null, so this always creates a
			// new info object.
			Item.Consumable = Item.Consumable ?? new CatalogItemConsumableInfo();
			// A usage count of 1 means each granted instance is used up after one use.
			Item.Consumable.UsageCount = 1;
			Item.VirtualCurrencyPrices = null;
			Item.RealCurrencyPrices = null;

			// A fresh ItemsPlayFab gets only the fields copied below, so any other field is
			// serialized at its default value.
			ItemsPlayFab itmP = new ItemsPlayFab();
			itmP.Name = IndividualItemThatWantsToBeConverted.Name;
			itmP.Type = IndividualItemThatWantsToBeConverted.Type;
			itmP.Information = IndividualItemThatWantsToBeConverted.Information;

			itmP.ConsumableType = IndividualItemThatWantsToBeConverted.ConsumableType;

			itmP.HPRecovery = IndividualItemThatWantsToBeConverted.HPRecovery;
			itmP.HPRecovery_Percentage = IndividualItemThatWantsToBeConverted.HPRecovery_Percentage;
			itmP.EnergyRecover = IndividualItemThatWantsToBeConverted.EnergyRecover;
			itmP.EnergyRecover_Percentage = IndividualItemThatWantsToBeConverted.EnergyRecover_Percentage;

			itmP.AddStatusEffectDescription = IndividualItemThatWantsToBeConverted.AddStatusEffectDescription;
			itmP.AddStatusEffects = IndividualItemThatWantsToBeConverted.AddStatusEffects;
			itmP.RemovesStatusEffects = IndividualItemThatWantsToBeConverted.RemovesStatusEffects;

			itmP.CaptureItemType = IndividualItemThatWantsToBeConverted.CaptureItemType;
			itmP.CaptureRate = IndividualItemThatWantsToBeConverted.CaptureRate;

			itmP.ArtifactTier = IndividualItemThatWantsToBeConverted.ArtifactTier;
			itmP.ArtifactType = IndividualItemThatWantsToBeConverted.ArtifactType;
			itmP.ArtifactEffect = IndividualItemThatWantsToBeConverted.ArtifactEffect;

			// JsonUtility writes the serializable fields of the copy as the item's CustomData
			// string.
			Item.CustomData = JsonUtility.ToJson(itmP);
			Debug.Log(Item.CustomData);
		}
		else
		{
			// A null entry yields null, and the caller leaves it out of the upload.
			Item = null;
		}
		

		return Item;
	}
}
