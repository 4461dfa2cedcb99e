/*
 * Serializable record pairing an item name and quantity with the PlayFab inventory ItemInstance it
 * belongs to.
 */
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using PlayFab.Internal;

[Serializable]
public class PlayerItemSlotsDataPlayFab
{
	public string ItemName;
	public int Quantity;

	public ItemInstance PlayFabInstance;
}
