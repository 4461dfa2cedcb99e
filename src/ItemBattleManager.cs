/*
 * Runs the in-battle item menu. It pages the player's inventory onto item cards, three slots at a
 * time, and greys out items that would do nothing for the monster whose turn it is. UseItem builds
 * the battle message and shows the effects. Then it either heals, changes status effects and
 * spends the item locally, or, in online mode, reloads the team from PlayFab user data instead.
 * Both paths end in UseItemDescriptionText, which shows the message and hands control to the turn
 * and action logic. InitializeItem must run before paging so that LastItemPage matches the
 * inventory.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;

public class ItemBattleManager : MonoBehaviour
{

    [Header("Database")]
    public InventoryItems ItemDataBase;
    public StatusEffectIconDatabase StatusEffectDatabase;

    [Header("Player Inventory)")]
    public GameObject PlayerItemInventory;
    
    [Header("Canvas")]
    public GameObject ItemBattleInventoryCanvas;
    [Header("The Item Buttons Component")]

    public List<GameObject> ItemCards;

    /// <summary>
    /// Set in OnEnable, so it refers to the manager that was enabled most recently.
    /// </summary>
    public static ItemBattleManager instance;
    /// <summary>
    /// Zero-based page index. Page p shows inventory slots 3p to 3p+2. It is not reset when the
    /// menu reopens.
    /// </summary>
    private int ItemPage;

    private int LastItemPage;
    
    /// <summary>
    /// The monster that items are checked against in RefreshUI and applied to in UseItem. Both read
    /// it, so it must be set before the menu opens.
    /// </summary>
    public NBMonOnScreen CurrentNBMonTurn; 
    /// <summary>
    /// Set by the restore functions and cleared by ReduceThisItemQuantity.
    /// </summary>
    bool HPHealed;
    bool EnergyHealed;

    

    private void OnEnable()
    {
        instance = this;
    }

    public void InitializeItem()
    {
        // Index of the last page. 7 slots gives ceil(7/3 - 1) = ceil(1.33) = 2, so pages run 0..2.
        // 6 slots gives ceil(1.0) = 1. 0 slots gives ceil(-1) = -1, kept at page 0.
        LastItemPage = Mathf.Max(0, Mathf.CeilToInt(PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots.Count / 3f - 1f));
        Debug.Log("The last page for this player's inventory is: " + LastItemPage.ToString());
    }

    //Opening the Item Canvas
    //This is for the button to open and close the item panel
    public void ItemCanvasButton()
    {
        if(ItemBattleInventoryCanvas.gameObject.activeInHierarchy == true)
        {
            ItemBattleInventoryCanvas.gameObject.SetActive(false);
        }
        else
        {
            // Opening recalculates the last page and redraws the cards, so inventory changes since
            // the last opening are picked up.
            ItemBattleInventoryCanvas.gameObject.SetActive(true);
            InitializeItem();
            RefreshUI();
        }
    }

    //This is for the Cancel button within the Item Battle Canvas
    public void CloseItemCanvas()
    {
        ItemBattleInventoryCanvas.gameObject.SetActive(false);
    }

    //This is for the right and left buttons within the Item Battle Canvas
    public void RightButton()
    {
        // Paging wraps from the last page back to 0. LastItemPage is worked out by InitializeItem
        // when the menu opens.
        if(ItemPage < LastItemPage)
        {
            ItemPage += 1;
        }
        else if(ItemPage == LastItemPage)
        {
            ItemPage = 0;    
        }
        Debug.Log("Current Page: " + ItemPage.ToString());
        RefreshUI();
    }
    public void LeftButton()
    {
        if(ItemPage > 0)
        {
            ItemPage -= 1;
        }
        else if(ItemPage == 0)
        {
            // Going left from page 0 wraps to the last page; for example, with pages 0 to 2 it
            // lands on 2.
            ItemPage = LastItemPage;    
        }
        Debug.Log("Current Page: " + ItemPage.ToString());
        RefreshUI();
    }

    public void RefreshUI()
    {
        Debug.Log("Current Page: " + ItemPage.ToString());
        // Three cards per page, so page 2 starts at inventory slot 6.
        int IndexPosition = 3 * ItemPage;
        foreach(GameObject ThisItemCard in ItemCards)
        {
            // First every card is re-enabled and stripped of click listeners. The second loop then
            // hides the cards that have no slot to show.
            ThisItemCard.gameObject.SetActive(true);
            ThisItemCard.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        foreach(GameObject ThisItemCard in ItemCards)
        {
            // Past the end of the inventory the card is hidden. With 7 slots on page 2, for
            // example, slot 6 fills the first card and the other two cards are hidden.
            if(PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots.Count - 1 < IndexPosition)
            {
                ThisItemCard.gameObject.SetActive(false);
                Debug.Log("Item number " + IndexPosition.ToString() + " does not exist int he player inventory slot!");
                continue;
            }
            
            ThisItemCard.GetComponent<OnScreenSkill>().skillNameLabel.text = PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].ItemName;
            ThisItemCard.GetComponent<OnScreenSkill>().skillEnergyLabel.text = PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].Quantity.ToString();

            PlayerItemSlotsData thatPlayerItem = PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition];
            
            // The slot is matched to its database entry by item name. Only a matching entry sets
            // the icon, the data, the description and whether the card can be pressed.
            foreach(var ThisItem in ItemDataBase.ItemDataBase)
            {
                if(PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].ItemName == ThisItem.Name)
                {
                    ThisItemCard.GetComponent<OnScreenSkill>().skillImageLabel.sprite = ThisItem.Icon;
                    ThisItemCard.GetComponent<OnScreenSkill>().ThisItemData = ThisItem;
                    ThisItemCard.GetComponent<OnScreenSkill>().ThisPlayerItemSlot = thatPlayerItem;
                    ThisItemCard.GetComponent<OnScreenSkill>().skillInfo.skillDescription = ThisItem.Information;

                    // Greys out an item if its quantity is 0, or if it heals only HP and HP is
                    // full, or only energy and energy is full, or both and both are full. An item
                    // that restores neither stays usable while quantity remains.
                    if(PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].Quantity == 0 || (ThisItem.HPRecovery + ThisItem.HPRecovery_Percentage != 0 && ThisItem.EnergyRecover + ThisItem.EnergyRecover_Percentage == 0 && CurrentNBMonTurn.monsterBridge.ThisMonsterData().hp == CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxHp) ||
                     (ThisItem.EnergyRecover + ThisItem.EnergyRecover_Percentage != 0 && ThisItem.HPRecovery + ThisItem.HPRecovery_Percentage == 0 && CurrentNBMonTurn.monsterBridge.ThisMonsterData().energy == CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxEnergy) ||
                     (ThisItem.HPRecovery + ThisItem.HPRecovery_Percentage != 0 && ThisItem.EnergyRecover + ThisItem.EnergyRecover_Percentage != 0 && CurrentNBMonTurn.monsterBridge.ThisMonsterData().hp == CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxHp && CurrentNBMonTurn.monsterBridge.ThisMonsterData().energy == CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxEnergy))
                    {
                        
                        ThisItemCard.GetComponent<OnScreenSkill>().pressButton.interactable = false;

                        ThisItemCard.GetComponent<OnScreenSkill>().skillImageLabel.color = Color.gray;

                    }
                    else
                    {
                        ThisItemCard.GetComponent<OnScreenSkill>().pressButton.interactable = true;

                        ThisItemCard.GetComponent<OnScreenSkill>().skillImageLabel.color = Color.white;
                    }
                    
                    
                }
            }
            Debug.Log(PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].ItemName + " x" + PlayerItemInventory.GetComponent<PlayerInventoryData>().ItemSlots[IndexPosition].Quantity.ToString());

            // Only cards that show a slot advance the index. Once the index passes the end, every
            // later card is hidden too.
            IndexPosition += 1;
        }
    }

    //Use Item Function
    public void UseItem(int HPHeal, int HPHealPercentage, int EnergyHeal, int EnergyHealPercentage, PlayerItemSlotsData ThisItemSlotData, Items items, bool IsOnlineMode = false)
    {

        #region finalizing the numbers and text

        //Give the description the name of the NBMon
        string NBMonName = CurrentNBMonTurn.monsterBridge.ThisMonsterData().nickName;
        //Give the description the name of the items
        string descriptionText = string.Format(BattleDescriptionManager.instance.UsesPotionDescription, NBMonName, items.Name);

        //sum up the healing points with the percentage if any
        int hpHealPercentage = Mathf.FloorToInt(CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxHp * HPHealPercentage / 100);
        // A percentage heal is a share of the maximum. For example, maxEnergy 80 at 25 percent
        // gives 20, and a flat 10 on top makes finalHealingEnergy 30.
        int enHealPercentage = Mathf.FloorToInt(CurrentNBMonTurn.monsterBridge.ThisMonsterData().maxEnergy * EnergyHealPercentage / 100);
        int finalHealingPoints = HPHeal + hpHealPercentage;
        int finalHealingEnergy = EnergyHeal + enHealPercentage;
        //if HP Healing Points is bigger than 0 but Energy Healing Point is 0
        if(finalHealingPoints > 0 && finalHealingEnergy == 0)
        {
            descriptionText += " " + string.Format(BattleDescriptionManager.instance.HPRecoveryDescription, NBMonName, finalHealingPoints);
            CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.PlayFeedbacks(CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.transform.position, finalHealingPoints, false);
        }
        //if HP Healing Points is 0 but Energy Healing Point is bigger than 0
        if(finalHealingPoints == 0 && finalHealingEnergy > 0)
        {
            descriptionText += " " + string.Format(BattleDescriptionManager.instance.ENRecoveryDescription, NBMonName, finalHealingEnergy);
            CurrentNBMonTurn.ENDrainOrRecoveryFloatingText.PlayFeedbacks(CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.transform.position, finalHealingEnergy, false);
        }
        //if both are bigger than 0
        if(finalHealingPoints > 0 && finalHealingEnergy > 0)
        {
            descriptionText += " " + string.Format(BattleDescriptionManager.instance.BothRecoveryDescription, NBMonName, finalHealingPoints, finalHealingEnergy);
            
            CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.PlayFeedbacks(CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.transform.position, finalHealingPoints, false);
            CurrentNBMonTurn.ENDrainOrRecoveryFloatingText.PlayFeedbacks(CurrentNBMonTurn.HPDrainOrRecoveryFloatingText.transform.position, finalHealingEnergy, false);
        }

        //If there are stat changes read them below

        if(items.AddStatusEffects.Count != 0)
        {
            //Give the update to the UI description
            descriptionText += " " + $"{NBMonName}{items.AddStatusEffectDescription}";
        }
    
        //Remove One Status Effect Only
        if(items.RemovesStatusEffects.Count == 1 && CurrentNBMonTurn.monsterBridge.ThisMonsterData().FindStatusEffect(items.RemovesStatusEffects[0].statusEffect))
        {
            descriptionText += " " + string.Format(BattleDescriptionManager.instance.PotionRemoveSingleStatusDescription, NBMonName, items.RemovesStatusEffects[0].statusEffect);
        }
        //Remove Multiple
        if(items.RemovesStatusEffects.Count > 1)
        {  
            // The loop below stops at the first listed effect the monster lacks, or on the second
            // pass once the flag is set. So the flag ends true exactly when the first listed
            // effect is present. With [Poison, Sleep] and only Poison on the monster, it ends
            // true.
            bool PlayOnce = false;
            //See if there is one status effect apply
            foreach(var status in items.RemovesStatusEffects)
            {
                if(!CurrentNBMonTurn.monsterBridge.ThisMonsterData().FindStatusEffect(status.statusEffect) || PlayOnce == true)
                {
                    break;
                }
                PlayOnce = true;
            }
            //Then remove all status effect
            if(CurrentNBMonTurn.monsterBridge.ThisMonsterData().statusEffectList.Count > 0)
            {
                // The multiple-removal message is added only if the monster has at least one
                // status effect and the first listed effect was found.
                if(PlayOnce == true)
                {
                    descriptionText += " " + string.Format(BattleDescriptionManager.instance.PotionRemoveMultipleStatusDescription, NBMonName);
                }
            }
        }

        //If there is a GFX Component Attached

        if(items.GFXComponent != null)
        {
            // The effect is spawned under the monster bridge at a quarter of its scale and
            // destroyed after 2 seconds.
            GameObject gfxObject = GameObject.Instantiate(items.GFXComponent, CurrentNBMonTurn.monsterBridge.transform);
            gfxObject.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            Destroy(gfxObject, 2.0f);
        }
        #endregion

        // Buttons, the item canvas and the tooltip are all closed before the item resolves, so no
        // second action can be chosen in the meantime.
        AllBattleButtonsScript.instance.DisableAllButtons();
        instance.ItemBattleInventoryCanvas.SetActive(false);
        TooltipCanvasManager.instances.HideCanvas();
        
        if(IsOnlineMode == false)
        {
            //Add to the NBMon that is currently selected
            //Add HP first
            HPRestoreFunction(CurrentNBMonTurn, finalHealingPoints);
            //Add Energy
            EnergyRestoreFunction(CurrentNBMonTurn, finalHealingEnergy);

            //Apply Status Effect
            CurrentNBMonTurn.monsterBridge.ApplyStatusEffect(items.AddStatusEffects);
            //Remove Status Effect
            CurrentNBMonTurn.monsterBridge.RemoveStatusEffect(items.RemovesStatusEffects);

            //Reduce 1 item from the player
            ReduceThisItemQuantity(ThisItemSlotData);

            //Refresh BattleCanvas
            BattleCanvasManager.instances.UpdateAllMonsterLabel();

            //Passing
            StartCoroutine(UseItemDescriptionText(0.8f, descriptionText));
        }
        else
        {
            //Get the playertem
            GetUserDataRequest request = new GetUserDataRequest();
  
            // In online mode nothing is healed or spent here. The asynchronous callback replaces
            // the player team with the JSON list stored under "CurrentPlayerTeam", and if that key
            // is absent the team stays as it was.
            PlayFabClientAPI.GetUserData(request, result => 
            {

                if(result.Data.ContainsKey("CurrentPlayerTeam"))
                {
                    //set back the player team list
                    BattleManager.instances.PlayerTeam.GetComponent<TeamManager>().teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
                }
                
                //Refresh BattleCanvas
                BattleCanvasManager.instances.UpdateAllMonsterLabel();

                //Passing
                StartCoroutine(UseItemDescriptionText(0.8f, descriptionText));
            }, 
             error => 
             {
                 // On a request failure the team is not reloaded, but the turn still advances.
                 Debug.LogError(error.GenerateErrorReport());
                 StartCoroutine(UseItemDescriptionText(0.8f, descriptionText));
             });
        }
    }
    
    public IEnumerator UseItemDescriptionText(float time, string descriptionText)
    {
        // Swaps the input menu for the message menu and shows the text. It then advances the turn
        // logic and queues the current monster with the action logic, before waiting.
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);
        BattleCanvasManager.instances.movementDescription.text = descriptionText;
        BattleTurnManager.instances.TurnPlayer1LoopLogic();
        //This is for the enemy that also go along with the items to skip their turn
        ActionLogic.instances.InsertCurrentMonsterFromItemManager(CurrentNBMonTurn);

        yield return new WaitForSeconds(time);
        // After the given delay, the action logic's next-skill check starts with its own 0.5
        // second delay.
        StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));

    }

    //Restore HP Function
    void HPRestoreFunction(NBMonOnScreen ThisNBMon, int HPHeal)
    {
        // The heal is added first and then clamped. For example, hp 80 with maxHp 100 and a heal
        // of 30 reaches 110 and is set back to 100.
        ThisNBMon.monsterBridge.ThisMonsterData().hp += HPHeal;

        if (ThisNBMon.monsterBridge.ThisMonsterData().hp > ThisNBMon.monsterBridge.ThisMonsterData().maxHp)
        {
            ThisNBMon.monsterBridge.ThisMonsterData().hp = ThisNBMon.monsterBridge.ThisMonsterData().maxHp;
        }
        HPHealed = true;
    }

    void EnergyRestoreFunction(NBMonOnScreen ThisNBMon, int EnergyHeal)
    {
        // Same add-then-clamp as for HP, against maxEnergy.
        ThisNBMon.monsterBridge.ThisMonsterData().energy += EnergyHeal;

        if (ThisNBMon.monsterBridge.ThisMonsterData().energy > ThisNBMon.monsterBridge.ThisMonsterData().maxEnergy)
        {
            ThisNBMon.monsterBridge.ThisMonsterData().energy = ThisNBMon.monsterBridge.ThisMonsterData().maxEnergy;
        }
        EnergyHealed = true;
    }

    //Remove 1 Item
    void ReduceThisItemQuantity(PlayerItemSlotsData ThisItemSlotData)
    {
        // Takes one from the slot data passed in, which RefreshUI reads on its next redraw. A card
        // at quantity 0 is greyed out there.
        ThisItemSlotData.Quantity -= 1;
        HPHealed = false;
        EnergyHealed = false;
    }
}
