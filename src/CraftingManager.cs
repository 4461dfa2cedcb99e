/*
 * Builds a clickable recipe list once from the crafting database, and shows the chosen recipe with
 * its required materials, tinting missing ones red and enabling the craft button only when every
 * material is present. Crafting rechecks the inventory. If a PlayFab entity is logged in, it then
 * grants the item through a cloud function and consumes each material afterwards. Offline, it adds
 * and removes items in the local PlayerInventoryData. The panels, ItemDatabase and
 * PlayerInventoryData are shared by every step.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using System;
using Random = UnityEngine.Random;

public class CraftingManager : MonoBehaviour
{
    
        [Header("Crafting System Object")]
        public GameObject CraftingSystem;

        [Header("Components")]
        public GameObject CraftItemPrefab;
        public CraftingItemDatabase CraftingDatabase;
        public GameObject CraftingListPanel;
        public GameObject CurrentItemPanel;
        public GameObject ListOfRequiredItems;
         
        public GameObject RequiredItemPrefab;

        [Header("Item Database")]
        public InventoryItems ItemDatabase;

        [Header("Player's Inventory")]
        public PlayerInventoryData PlayerInventoryData;

        [Header("Only Refresh Once")]
        public bool RefreshOnce;

        [Header("Button")]
        public Button CraftButton;
        
        
        public static CraftingManager instance;
        /// <summary>
        /// Each Awake makes this object the static instance, so the last one to wake wins.
        /// </summary>
        private void Awake()
        {
            
            
            if (instance != this)
            {
                instance = this;
            }
        }


        private void Start()
        {
            
            // Unassigned references are looked up by exact scene object name; if Crafting System
            // is not found, the menu is never built.
            if (CraftingListPanel == null)
            {
                CraftingListPanel = GameObject.Find("Crafting List Panel");
            }

            if (CurrentItemPanel == null)
            {
                CurrentItemPanel = GameObject.Find("Current Item Panel");
            }

            if (CraftingSystem == null)
            {
                CraftingSystem = GameObject.Find("Crafting System");
            }

            // The menu is built while the object is still active and then hidden; InstantiateMenu
            // needs CraftingListPanel to be set by this point.
            if (CraftingSystem != null)
            {
                InstantiateMenu();
                CraftingSystem.gameObject.SetActive(false);
            }

            
        }

        /// <summary>
        /// Destroy is deferred to the end of the frame, so childCount stays the same during the
        /// loop and every child is removed. RefreshOnce is not reset here, so a later
        /// InstantiateMenu call still returns early.
        /// </summary>
        public void ClearList() 
        {
            if (CraftingListPanel.transform.childCount > 0)
            {
                for (int i = 0; i < CraftingListPanel.transform.childCount; i++)
                {
                    Destroy(CraftingListPanel.transform.GetChild(i).gameObject);
                }
            }
        }

        public void InstantiateMenu()
        {
                
                // Guards against building the list twice, which would duplicate every recipe
                // button.
                if (RefreshOnce == true)
                {
                    return;
                }

                RefreshOnce = true;

                for (int i = 0; i < CraftingDatabase.Recipes.Count; i++)
                {

                    GameObject newItem = Instantiate(CraftItemPrefab);
                    // Assigning transform.parent keeps the world transform, so the scale is reset
                    // to 1 just after.
                    newItem.transform.parent = CraftingListPanel.transform;
                    newItem.transform.localScale = new Vector3(1, 1, 1);
                    
                    TMP_Text MainText = newItem.transform.Find("Main Text").GetComponent<TMP_Text>();
                    MainText.text = CraftingDatabase.Recipes[i].CraftedItemName;
                    
                    TMP_Text SubText = newItem.transform.Find("Sub Text").GetComponent<TMP_Text>();
                    SubText.text = CraftingDatabase.Recipes[i].CraftedItemQuantity.ToString();

                    Image ItemImage = newItem.transform.Find("Item Image").GetComponent<Image>();
                    // The icon is looked up by the crafted item's name, so recipe names must match
                    // item database names.
                    ItemImage.sprite = ItemDatabase.FindItemFromDataBase(CraftingDatabase.Recipes[i].CraftedItemName).Icon;

                    var materials = CraftingDatabase.Recipes[i].ListOfMaterials;
                    

                    // Each iteration captures its own locals, so every button passes its own
                    // recipe. The texts are read when the button is clicked.
                    newItem.GetComponent<Button>().onClick.AddListener(() => ChangeCurrentRecipe(MainText.text, SubText.text, ItemImage.sprite, materials));

                }

                
        }

        /// <summary>
        /// Fills the current item panel, rebuilds the required-material rows, and sets the craft
        /// button's state and its single listener.
        /// </summary>
        public void ChangeCurrentRecipe(string MainText, string SubText, Sprite CurrentItemSprite, List<ListOfMaterials> listOfMaterials)
        {
            Image CurrentItemImage = CurrentItemPanel.transform.Find("Current Item Image").GetComponent<Image>();
            CurrentItemImage.sprite = CurrentItemSprite;

            TMP_Text CurrentItemMainText = CurrentItemPanel.transform.Find("Current Item Main Text").GetComponent<TMP_Text>();
            CurrentItemMainText.text = MainText;

            TMP_Text CurrentItemSubText = CurrentItemPanel.transform.Find("Current Item Sub Text").GetComponent<TMP_Text>();
            CurrentItemSubText.text = SubText;

            // Rows from the previously shown recipe are removed before the new ones are added.
            foreach (Transform child in ListOfRequiredItems.transform)
            {
                Destroy(child.gameObject);
            }

            // Instantiate List of items needed
            bool haveAllMaterials = true;
            for (int i = 0; i < listOfMaterials.Count; i++)
            {
                GameObject newItem = Instantiate(RequiredItemPrefab);
                newItem.transform.SetParent(ListOfRequiredItems.transform, false);
                newItem.transform.localScale = new Vector3(1, 1, 1);

                TMP_Text ItemName = newItem.transform.Find("Required Item Name").GetComponent<TMP_Text>();
                ItemName.text = listOfMaterials[i].ItemNeededToCraft;


                TMP_Text ItemQuantity = newItem.transform.Find("Required Item Quantity").GetComponent<TMP_Text>();
                ItemQuantity.text = listOfMaterials[i].TheQuantityOfItemNeededToCraft.ToString();

                Image ItemImage = newItem.transform.Find("Required Item Image").GetComponent<Image>();
                ItemImage.sprite = ItemDatabase.FindItemFromDataBase(listOfMaterials[i].ItemNeededToCraft).Icon;

                bool haveThisMaterial = false;

                // A material counts as present only if one single slot, in ItemSlots or
                // CaptureItemSlots, has its name and at least the required quantity. Quantities in
                // different slots are not added up: if 5 are needed and two slots hold 3 each, the
                // row turns red.
                foreach (var item in PlayerInventoryData.ItemSlots)
                {
                    if (item.ItemName == listOfMaterials[i].ItemNeededToCraft && item.Quantity >= listOfMaterials[i].TheQuantityOfItemNeededToCraft)
                    {
                        haveThisMaterial = true;
                    }
                }

                foreach (var item in PlayerInventoryData.CaptureItemSlots)
                {
                    if (item.ItemName == listOfMaterials[i].ItemNeededToCraft && item.Quantity >= listOfMaterials[i].TheQuantityOfItemNeededToCraft)
                    {
                        haveThisMaterial = true;
                    }
                }

                if (haveThisMaterial == false)
                {
                    haveAllMaterials = false;
                    newItem.GetComponent<Image>().color = Color.red; 
                }           

            }


            // With an empty material list, haveAllMaterials stays true and the button is enabled.
            if (haveAllMaterials == false)
            {
                CraftButton.interactable = false;
            }
            else if(haveAllMaterials == true)
            {
                CraftButton.interactable = true;
                // Clearing old listeners first means one click crafts only the recipe shown last.
                CraftButton.onClick.RemoveAllListeners();
                // SubText came from CraftedItemQuantity.ToString(), so it parses back to the
                // crafted quantity.
                CraftButton.onClick.AddListener(() => AddCraftedItem(MainText, Int32.Parse(SubText), listOfMaterials));
            }
        }

        /// <summary>
        /// A first pass checks every material with IsItemNullOrZero, tints each failing row red and
        /// aborts before any item is added. A second pass then removes the materials.
        /// </summary>
        void AddCraftedItem(string ItemName, int ItemQuantity, List<ListOfMaterials> listOfMaterials)
        {

            PlayerItemSlotsData playerItemSlotsData = new PlayerItemSlotsData();
            playerItemSlotsData.ItemName = ItemName;
            playerItemSlotsData.Quantity = ItemQuantity;

            Debug.Log("Crafting Item: " + playerItemSlotsData.ItemName);

            bool dontAdd = false;
            foreach (var materials in listOfMaterials)
            {
                PlayerItemSlotsData playerItemSlotsDataMaterials = new PlayerItemSlotsData();
                playerItemSlotsDataMaterials.ItemName = materials.ItemNeededToCraft;
                playerItemSlotsDataMaterials.Quantity = materials.TheQuantityOfItemNeededToCraft;

                if (PlayerInventoryData.IsItemNullOrZero(playerItemSlotsDataMaterials, ItemDatabase))
                {
                    foreach (Transform item in ListOfRequiredItems.transform)
                    {
                        // Rows are matched to a material by their displayed name text.
                        if (item.Find("Required Item Name").GetComponent<TMP_Text>().text == playerItemSlotsDataMaterials.ItemName)
                        {
                            item.GetComponent<Image>().color = Color.red;
                            dontAdd = true;
                        }
                    }
                }
            }


            if (dontAdd)
            {
                return;
            }

            // Online, the materials are consumed only once the crafted item is granted, so a failed
            // grant keeps them.
            Action ConsumeMaterials = null;
            // A non-empty PlayFab entity id is what selects the online path.
            if (!string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
            {
                // The crafted item's PlayFab ItemId is read from the slot this lookup returns.
                PlayerItemSlotsData CraftedItem = PlayerInventoryData.FindThisItemSlotForBattle(playerItemSlotsData.ItemName, ItemDatabase);

                // The lambda reads ConsumeMaterials when it runs, not when it is created, so the
                // consume actions appended in the loop below are included.
                AzureCloudFunction(CraftedItem, playerItemSlotsData.Quantity, () => ConsumeMaterials?.Invoke());
            }
            else
            {
                // If offline, then simply add item to inventory
                PlayerInventoryData.AddItemIntoInventorySlot(playerItemSlotsData, ItemDatabase);
            }

            // --------------------------------------------------------------------------- //
            // Deal with materials needed to craft

            foreach (var materials in listOfMaterials)
            {
                PlayerItemSlotsData playerItemSlotsDataMaterials = new PlayerItemSlotsData();
                playerItemSlotsDataMaterials.ItemName = materials.ItemNeededToCraft;
                playerItemSlotsDataMaterials.Quantity = materials.TheQuantityOfItemNeededToCraft;

                PlayerItemSlotsData ThingsToBeConsumedNeededToCraft = PlayerInventoryData.FindThisItemSlotForBattle(playerItemSlotsDataMaterials.ItemName, ItemDatabase);

                if (!string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
                {
                    // Captures this iteration's slot and request, so each action consumes its own
                    // material and quantity.
                    ConsumeMaterials += () => ConsumeCraftedMaterial(ThingsToBeConsumedNeededToCraft, playerItemSlotsDataMaterials.Quantity);
                }
                else
                {
                    PlayerInventoryData.RemoveItemFromInventorySlot(playerItemSlotsDataMaterials, ItemDatabase);
                }
            }

        }

        
        
        /// <summary>
        /// Consumes ItemQuantity units from the slot's PlayFab item instance. On success it reloads
        /// the player's item data so the UI matches the server. On error it only logs.
        /// </summary>
        void ConsumeCraftedMaterial(PlayerItemSlotsData CraftedMaterialItem, int ItemQuantity)
        {
            string MaterialInstanceId = CraftedMaterialItem.PlayFabInstance.ItemInstanceId;

            var request = new ConsumeItemRequest { ConsumeCount = ItemQuantity, ItemInstanceId = MaterialInstanceId };

            PlayFabClientAPI.ConsumeItem(request, result =>
            {
                Debug.Log("Reduce Crafted Item Material Success!");
                // Call Playfab to update UI
                LoadNewScene_NBMonUICanvas.instance.LoadPlayerItemData(null);
                
            },
            error =>
            {
                Debug.LogError(error.GenerateErrorReport());
            });
        }
        
        /// <summary>
        /// Runs the PickItem cloud function for the logged-in entity with the item id and quantity.
        /// Granted is invoked only in the success callback, so after an error nothing is consumed.
        /// </summary>
        void AzureCloudFunction(PlayerItemSlotsData CraftedItem, int Quantity, Action Granted)
        {
            string CraftedItemID = CraftedItem.PlayFabInstance.ItemId;

            PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
            {
                Entity = new PlayFab.CloudScriptModels.EntityKey()
                { Id = PlayFabSettings.staticPlayer.EntityId, Type = PlayFabSettings.staticPlayer.EntityType }, // Required for your own playfab-entity object, such as what we obtained at login.
                FunctionName = "PickItem",
                FunctionParameter = new Dictionary<string, object>() { { "itemID", CraftedItemID }, { "itemQuantity", Quantity } },
                GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream.
            }, (result) =>
            {
                Debug.Log($"Crafting {CraftedItem.ItemName} {Quantity}x Success!, Time Taken: {result.ExecutionTimeMilliseconds} ms");
                Granted();
            },
            (error) =>
            {
                Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            }
            );
        }
        


        
}
