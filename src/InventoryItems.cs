/*
 * Holds the item and artifact catalogues as a scene-wide instance and answers name lookups against
 * them. On Awake it rebuilds the two PlayFab-typed lists from the catalogues, wraps them in an
 * InventoryItemsPlayFabLists object and, when a PlayFabDatabaseSender object is in the scene,
 * hands that sender the JSON text. Each lookup scans its list in order, so a duplicate name
 * resolves to its first entry.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using System;

public class InventoryItems : MonoBehaviour
{
    public List<Items> ItemDataBase;
    public List<ItemsPlayFab> ItemDataBasePlayFab;
    public static InventoryItems instance;
    public List<Items> ArtifactDatabase;
    public List<ItemsPlayFab> ArtifactDataBasePlayFab;
    public InventoryItemsPlayFabLists inventoryItemsPlayFabLists;

    void Awake()
    {
        instance = this;
        // Clearing first keeps the exported lists to exactly the current catalogue entries,
        // whatever the Inspector had stored in them.
        ArtifactDataBasePlayFab.Clear();
        ItemDataBasePlayFab.Clear();
        InventoryItemsPlayFabLists playFabLists = new InventoryItemsPlayFabLists();

        foreach (var item in ArtifactDatabase)
        {
            ArtifactDataBasePlayFab.Add(item);
        }

        foreach (var item in ItemDataBase)
        {
            ItemDataBasePlayFab.Add(item);
        }
        playFabLists.ArtifactDataBasePlayFab = ArtifactDataBasePlayFab;
        playFabLists.ItemDataBasePlayFab = ItemDataBasePlayFab;
        // Without a PlayFabDatabaseSender object the JSON is built but not stored anywhere.
        if (GameObject.Find("PlayFabDatabaseSender"))
        {
            GameObject.Find("PlayFabDatabaseSender").GetComponent<PlayFabDatabaseSender>().itemDatabase = JsonUtility.ToJson(playFabLists);
        }
    }

    public Items FindItemFromDataBase(string ItemName)
    {
        foreach (var Item in ItemDataBase)
        {
            if (Item.Name == ItemName)
            {
                return Item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the position in ItemDataBase, not a stored id, and -1 when no entry has that name.
    /// </summary>
    public int FindItemIDFromDataBase(string ItemName)
    {
        for(int i = 0; i < ItemDataBase.Count; i++)
        {
            if (ItemDataBase[i].Name == ItemName)
            {
                return i;
            }
        }
        return -1;
    }

    public Items FindArtifactFromDataBase(string ItemName)
    {
        foreach (var Item in ArtifactDatabase)
        {
            if (Item.Name == ItemName)
            {
                return Item;
            }
        }
        return null;
    }

    public class InventoryItemsPlayFabLists
    {
        public List<ItemsPlayFab> ItemDataBasePlayFab;
        public List<ItemsPlayFab> ArtifactDataBasePlayFab;
    }
}

[Serializable]
public class PlayerItemSlotsData
{
    public string ItemName;
    public int Quantity;
    public ItemInstance PlayFabInstance;
}
