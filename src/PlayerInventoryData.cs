/*
 * Keeps the player's inventory as four slot lists, one per item category, plus the two currencies
 * RES and REC and a capped energy pool. Adding, removing and checking items first resolve the name
 * against the InventoryItems catalogue to learn its category, then use FindThisItemSlotForBattle
 * to find an existing slot in that category's list. Currency and energy changes are all-or-nothing
 * and, when applied, refresh the CoinShardEnergyUI singleton with a feedback effect for the
 * changed value. FindThisItemSlot is the lookup driven by the UI's shown item tab rather than by
 * the catalogue.
 */
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class PlayerInventoryData : MonoBehaviour
{
    /// <summary>
    /// Each list holds at most one slot per item name as long as items enter through
    /// AddItemIntoInventorySlot, which merges into an existing slot before it would append.
    /// </summary>
    public List<PlayerItemSlotsData> ItemSlots;
    public List<PlayerItemSlotsData> CaptureItemSlots;
    public List<PlayerItemSlotsData> ArtifactSlots;
    public List<PlayerItemSlotsData> KeyItemSlots;
    /// <summary>
    /// These are public serialized fields, so the starting values written here are replaced by
    /// whatever the Inspector holds.
    /// </summary>
    [Header("Player Realm Shards")]
    public int RES = 10400;
    public int REC = 2000;
    public int energy = 100;
    public int maxEnergy = 100;
    /// <summary>
    /// Picks the slot list from the catalogue category of the item. CatalogueItem is dereferenced, so a
    /// name missing from ItemDataBase throws rather than returning null.
    /// </summary>
    public PlayerItemSlotsData FindThisItemSlotForBattle(string ItemName, InventoryItems ItemDatabase)
    {
        Items CatalogueItem = ItemDatabase.FindItemFromDataBase(ItemName);
        var ItemCategory = CatalogueItem.Type;

        // Only the list matching the catalogue category is searched; a slot filed in another list
        // under the same name is not found here.
        if (ItemCategory == ItemCategory.Usable)
        {
            foreach (var item in ItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ItemCategory == ItemCategory.Capture)
        {
            foreach (var item in CaptureItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ItemCategory == ItemCategory.Key)
        {
            foreach (var item in KeyItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ItemCategory == ItemCategory.Artifacts)
        {
            foreach (var item in ArtifactSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A positive value always adds. A negative value is applied only if REC stays at or above zero.
    /// For example, with REC 2000, -2000 succeeds but -2001 does nothing. Zero does nothing.
    /// </summary>
    public void ChangeREC(int value)
    {
        if (value > 0)
        {
            REC += value;
            // The UI refreshes only when the balance actually changed; a refused or zero change
            // leaves it untouched.
            CoinShardEnergyUpdateUI("REC");
            return;
        }
        if (value < 0)
        {
            if (REC >= (value * -1))
            {
                REC += value;
                CoinShardEnergyUpdateUI("REC");
            }
        }

    }

    /// <summary>
    /// Same rule as ChangeREC. A spend that would leave RES below zero is ignored whole, not
    /// clamped.
    /// </summary>
    public void ChangeRES(int value)
    {
        if (value > 0)
        {
            RES += value;
            CoinShardEnergyUpdateUI("RES");
            return;
        }
        if (value < 0)
        {
            if (RES >= (value * -1))
            {
                RES += value;
                CoinShardEnergyUpdateUI("RES");
            }
        }

    }

    /// <summary>
    /// A gain is applied only if the total stays at or under maxEnergy. At 95 of 100, +5 works but
    /// +6 does nothing at all. A loss must leave energy at or above zero.
    /// </summary>
    public void ChangeEnergy(int value)
    {
        if (value > 0)
        {
            if ((value + energy) <= maxEnergy)
            {
                energy += value;
                CoinShardEnergyUpdateUI("Energy");
                return;
            }
        }
        if (value < 0)
        {
            if (energy >= (value * -1))
            {
                energy += value;
                CoinShardEnergyUpdateUI("Energy");
                return;
            }
        }

    }

    /// <summary>
    /// Calls UpdateUI whenever the singleton exists, then plays the matching feedback for "RES",
    /// "REC" or "Energy"; any other string only refreshes, and with no CoinShardEnergyUI instance
    /// nothing happens.
    /// </summary>
    public void CoinShardEnergyUpdateUI(string type)
    {
        if (CoinShardEnergyUI.instances != null)
        {
            CoinShardEnergyUI coinShard = CoinShardEnergyUI.instances;
            coinShard.UpdateUI();

            if (type == "RES")
            {

                coinShard.PlayRESFeedback();
                return;
            }
            if (type == "REC")
            {
                coinShard.PlayRECFeedback();
                return;
            }
            if (type == "Energy")
            {
                coinShard.PlayEnergyFeedback();
                return;
            }
        }
    }

    #region Inventory ItemSlot
    /// <summary>
    /// Merges into an existing slot when one is found, capping its quantity at 99: a slot of 95
    /// given 10 ends at 99. Otherwise the passed ItemData object itself becomes the new slot in its
    /// category's list, and its Quantity is not capped there. A category outside the four lists
    /// adds nothing.
    /// </summary>
    public void AddItemIntoInventorySlot(PlayerItemSlotsData ItemData, InventoryItems ItemDatabase)
    {
        Items CatalogueItem = ItemDatabase.FindItemFromDataBase(ItemData.ItemName);
        var ItemCategory = CatalogueItem.Type;
        var ItemSlot = FindThisItemSlotForBattle(ItemData.ItemName, ItemDatabase);
        if (ItemSlot != null)
        {
            ItemSlot.Quantity += ItemData.Quantity;
            if(ItemSlot.Quantity > 99)
            {
                ItemSlot.Quantity = 99;
            }
        }

        // Every branch below also needs ItemSlot to be null, so a merged item is never appended a
        // second time.
        if (ItemCategory == ItemCategory.Usable && ItemSlot == null)
        {
            ItemSlots.Add(ItemData);
            return;
        }

        if (ItemCategory == ItemCategory.Capture && ItemSlot == null)
        {

            CaptureItemSlots.Add(ItemData);
            return;
        }

        if (ItemCategory == ItemCategory.Artifacts && ItemSlot == null)
        {
            ArtifactSlots.Add(ItemData);
            return;
        }

        if (ItemCategory == ItemCategory.Key && ItemSlot == null)
        {
            KeyItemSlots.Add(ItemData);
            return;
        }
    }

    /// <summary>
    /// Returns true when no slot exists or the slot's quantity is 0, false otherwise. Like the
    /// other methods it looks up the catalogue entry first, so an unknown name throws before any
    /// slot is checked.
    /// </summary>
    public bool IsItemNullOrZero(PlayerItemSlotsData ItemData, InventoryItems ItemDatabase)
    {
        Items CatalogueItem = ItemDatabase.FindItemFromDataBase(ItemData.ItemName);
        var ItemCategory = CatalogueItem.Type;
        var ItemSlot = FindThisItemSlotForBattle(ItemData.ItemName, ItemDatabase);
        if (ItemSlot != null)
        {
            if (ItemSlot.Quantity == 0)
            {
                return true;
            }
            else return false;

        }
        else return true;
    }


    /// <summary>
    /// An existing slot is decremented and floored at 0: 3 - 5 gives 0. A slot at zero quantity is
    /// removed from its list.
    /// </summary>
    public void RemoveItemFromInventorySlot(PlayerItemSlotsData ItemData, InventoryItems ItemDatabase)
    {
        Items CatalogueItem = ItemDatabase.FindItemFromDataBase(ItemData.ItemName);
        var ItemCategory = CatalogueItem.Type;
        var ItemSlot = FindThisItemSlotForBattle(ItemData.ItemName, ItemDatabase);
        // With no matching slot nothing is subtracted and no list changes.
        if(ItemSlot != null)
        {
            ItemSlot.Quantity -= ItemData.Quantity;
            if (ItemSlot.Quantity < 0)
            {
                ItemSlot.Quantity = 0;
            }
        }
        
        // Remove deletes the same object FindThisItemSlotForBattle returned, so only that slot
        // leaves the list.
        if (ItemCategory == ItemCategory.Usable && ItemSlot != null && ItemSlot.Quantity == 0)
        {
            ItemSlots.Remove(ItemSlot);
            return;
        }

        if (ItemCategory == ItemCategory.Capture && ItemSlot != null && ItemSlot.Quantity == 0)
        {
            CaptureItemSlots.Remove(ItemSlot);
            return;
        }

        if (ItemCategory == ItemCategory.Artifacts && ItemSlot != null && ItemSlot.Quantity == 0)
        {
            ArtifactSlots.Remove(ItemSlot);
            return;
        }
        if (ItemCategory == ItemCategory.Key && ItemSlot != null && ItemSlot.Quantity == 0)
        {
            KeyItemSlots.Remove(ItemSlot);
            return;
        }
    }

    /// <summary>
    /// Chooses the list from the UI tab, not from the catalogue: Consumable maps to ItemSlots,
    /// Capture to CaptureItemSlots, KeyItem to KeyItemSlots and Artifacts to ArtifactSlots. It
    /// needs no catalogue entry, so a name unknown to InventoryItems simply gives null, as does a
    /// name missing from the tab's list or any other tab type.
    /// </summary>
    public PlayerItemSlotsData FindThisItemSlot(string ItemName, NBMonUICanvas_Manager.CurrentShownItemType ShownItemType)
    {
        if (ShownItemType == NBMonUICanvas_Manager.CurrentShownItemType.Consumable)
        {
            foreach (var item in ItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ShownItemType == NBMonUICanvas_Manager.CurrentShownItemType.Capture)
        {
            foreach (var item in CaptureItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ShownItemType == NBMonUICanvas_Manager.CurrentShownItemType.KeyItem)
        {
            foreach (var item in KeyItemSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        if (ShownItemType == NBMonUICanvas_Manager.CurrentShownItemType.Artifacts)
        {
            foreach (var item in ArtifactSlots)
            {
                if (ItemName == item.ItemName)
                {
                    return item;
                }
            }
        }

        return null;
    }
    #endregion
}
