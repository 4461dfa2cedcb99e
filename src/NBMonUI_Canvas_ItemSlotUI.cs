/*
 * Drives one inventory slot on the item page of the NBMon panel canvas. InsertItemData fills the
 * slot from an item and its quantity and stores the canvas manager that every handler reads
 * afterwards. Pointer or keyboard entry shows the shared item tooltip on that manager. Pointer
 * entry first clears whatever highlight and feedback the manager is tracking, then lights this
 * slot. Use and equip requests check the manager's SwitchingMode and the item's category before
 * handing the item to the manager. Start finds a second manager reference by object path for the
 * highlight handoff, then marks the slot as equipped when the player's artifact list already holds
 * the item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MoreMountains.Feedbacks;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Objects.ItemAssist;
using Opsive.Shared.Inventory;
using Opsive.UltimateCharacterController.Networking.Character.Abilities.Items;
using Opsive.Shared.Networking;
using UnityEngine.EventSystems;
using Opsive.Shared.Events;

public class NBMonUI_Canvas_ItemSlotUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Value")]
    public string ItemName;
    public string  Description;
    public int ItemQuantity;
    private Items ThisItemData;
    
    
    
    [Header("Item Slot UI Component")]
    public Image ItemIcon;
    public TextMeshProUGUI QuantityText;
    public Image EquippedImage;
    
    [Header("Item Frame")]
    public UnityEngine.UI.Image ItemFrame;
    
    
    [Header("NBMonUICanvas_Manager")]
    public NBMonUICanvas_Manager CanvasManager;

    [Header("SFX")] 
    public string SFX;
    
    
    /// <summary>
    /// Found by path in Start and used only for the highlight handoff; CanvasManager, passed to
    /// InsertItemData, serves everything else.
    /// </summary>
    public NBMonUICanvas_Manager uimanager;
    public MMFeedbacks selectedFeedback;
    public MMFeedbacks deselectedFeedback;
    public GameObject visualIndication;
    private void Start()
    {
        // GameObject.Find only finds an active object named NBMonPanelUICanvas, so this line
        // throws if that object is missing or inactive.
        uimanager = GameObject.Find("NBMonPanelUICanvas").transform.Find("NBMonPanelUICanvas_Manager").GetComponent<NBMonUICanvas_Manager>();
        // This needs ThisItemData and CanvasManager, so InsertItemData must run before Start, for
        // example right after the slot is instantiated; otherwise the check returns at its first
        // guard.
        CheckIfThisArtifactItemIsEquipped();
    }

    
    void Update()
    {

    }


    /// <summary>
    /// Quantity comes from the inventory entry, not from the item, so an entry with Quantity 3
    /// shows "3" whatever the item holds.
    /// </summary>
    internal void InsertItemData(PlayerItemSlotsData playerInventory, Items items, NBMonUICanvas_Manager Manager)
    {
        if (items == null)
        {
            // Destroy takes effect at the end of the frame, so the return is what stops the rest
            // of the method from reading a null item.
            Destroy(this.gameObject);
            return;
        }
        ItemName = items.Name;
        Description = items.Information;
        ItemIcon.sprite = items.Icon;
        ItemQuantity = playerInventory.Quantity;
        QuantityText.text = ItemQuantity.ToString();
        ThisItemData = items;

        CanvasManager = Manager;
    }

    /// <summary>
    /// The item reaches EnableUseItem only if data is set, the manager is not switching, the
    /// category is Usable and the item is not BattleOnly; for example, a BattleOnly usable item
    /// does nothing here.
    /// </summary>
    public void OnItemUse()
    {
        if (ThisItemData == null)
        {
            return;
        }
        if (CanvasManager.SwitchingMode)
        {
            return;
        }

        if (ThisItemData.Type != ItemCategory.Usable)
        {
            return;
        }

        if (ThisItemData.ConsumableType == ConsumableType.BattleOnly)
        {
            return;
        }
        CanvasManager.EnableUseItem(ThisItemData);
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // HighLight UI thing
        if (uimanager.deselectedFeedback != null)
        {
            // Plays the manager's pending deselect effect once, then forgets it so a later entry
            // cannot play it again.
            uimanager.deselectedFeedback.PlayFeedbacks();
            uimanager.deselectedFeedback = null;
        }
        // The slot must have a child path Feedbacks/selected with an MMFeedbacks; otherwise Find
        // returns null and this line throws.
        selectedFeedback = transform.transform.Find("Feedbacks").transform.Find("selected").GetComponent<MMFeedbacks>();                                  
        selectedFeedback.PlayFeedbacks();
        // Stored here so OnPointerExit can play this slot's deselect effect.
        deselectedFeedback = transform.Find("Feedbacks").transform.Find("deselected").GetComponent<MMFeedbacks>();
        
        uimanager.selectedButton = null; 
        
        // The manager's highlight is hidden and forgotten only when it is active; an inactive one
        // stays referenced.
        if (uimanager.visualIndicationSelectedButton != null)
        {
            if (uimanager.visualIndicationSelectedButton.activeSelf)
            {
                uimanager.visualIndicationSelectedButton.SetActive(false);
                uimanager.visualIndicationSelectedButton = null;
            }
        }
        
        // Requires a child named Highlight; OnPointerExit hides it again and clears this
        // reference.
        visualIndication = transform.transform.Find("Highlight").gameObject;
        visualIndication.SetActive(true);


        // The highlight steps above run in every mode; only the tooltip is skipped while switching
        // or using an item.
        if (CanvasManager.SwitchingMode)
        {
            return;
        }

        if (CanvasManager.UsingItemMode)
        {
            return;
        }
        else
        {
            // Alpha 1 shows the tooltip while the page-4 tips are hidden; OnPointerExit reverses
            // both.
            CanvasManager.ItemTooltipCanvasGroup.alpha = 1;
            CanvasManager.Page_4_Tips.gameObject.SetActive(false);
            CanvasManager.ItemNameText_Tooltip.text = ItemName;
            CanvasManager.ItemDescriptionText_Tooltip.text = Description;
            CanvasManager.ItemIcon_Tooltip.sprite = ItemIcon.sprite;
            if (ThisItemData.Type == ItemCategory.Artifacts)
            {
                // Appended after the description is reset above, so text does not pile up across
                // hovers; with playerArtifactPower 3 the last line reads "Current Artifact Power
                // Slot: 3/5".
                CanvasManager.ItemDescriptionText_Tooltip.text += "\n\nArtifact Tier: " + ThisItemData.ArtifactTier.ToString() + "\nCurrent Artifact Power Slot: " + CanvasManager.ThisPlayerManagerPrefab.playerArtifactPower.ToString() + "/5";
            }
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(SFX);
        }
    }

    /// <summary>
    /// Same tooltip steps as OnPointerEnter but without the highlight and feedback handoff, so a
    /// change to the tooltip layout must be made in both methods.
    /// </summary>
    public void OnKeyboardEnter()
    {
        if (CanvasManager.SwitchingMode)
        {
            return;
        }

        if (CanvasManager.UsingItemMode)
        {
            return;
        }
        else
        {
            CanvasManager.ItemTooltipCanvasGroup.alpha = 1;
            CanvasManager.Page_4_Tips.gameObject.SetActive(false);
            CanvasManager.ItemNameText_Tooltip.text = ItemName;
            CanvasManager.ItemDescriptionText_Tooltip.text = Description;
            CanvasManager.ItemIcon_Tooltip.sprite = ItemIcon.sprite;
            if (ThisItemData.Type == ItemCategory.Artifacts)
            {
                CanvasManager.ItemDescriptionText_Tooltip.text += "\n\nArtifact Tier: " + ThisItemData.ArtifactTier.ToString() + "\nCurrent Artifact Power Slot: " + CanvasManager.ThisPlayerManagerPrefab.playerArtifactPower.ToString() + "/5";
            }
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(SFX);
        }
    }

    /// <summary>
    /// The visibility of EquippedImage serves as the equipped state: a visible marker asks the
    /// manager to unequip, a hidden one to equip.
    /// </summary>
    public void OnEquipArtifact()
    {
        if (ThisItemData == null)
        {
            return;
        }
        
        if (CanvasManager.SwitchingMode)
        {
            return;
        }

        if (ThisItemData.Type != ItemCategory.Artifacts)
        {
            return;
        }

        if (ThisItemData.ArtifactType == ArtifactType.None)
        {
            return;
        }

        // activeInHierarchy is also false when a parent object is inactive, so the slot then reads
        // as unequipped.
        if (EquippedImage.gameObject.activeInHierarchy)
        {
            CanvasManager.OnUnequipArtifact(ThisItemData, this);
        }
        else
        {
            CanvasManager.OnEquipArtifact(ThisItemData, this);
        }
    }
    
    /// <summary>
    /// Each call that finds the item's name in playerArtifacts adds that artifact's power to the
    /// player's total again, so it should run once per slot, as Start does.
    /// </summary>
    public void CheckIfThisArtifactItemIsEquipped()
    {
        if (ThisItemData == null)
        {
            return;
        }
        
        if (ThisItemData.Type != ItemCategory.Artifacts)
        {
            return;
        }

        if (ThisItemData.ArtifactType == ArtifactType.None)
        {
            return;
        }

        if (CanvasManager.ThisPlayerManagerPrefab.playerArtifacts.Contains(this.ThisItemData.Name))
        {
            CanvasManager.ThisPlayerManagerPrefab.playerArtifactPower += CanvasManager.ArtifactPowerCalculation(ThisItemData);
            EquipArtifactFunction(false);
        }
    }

    /// <summary>
    /// The flag is inverted: false shows the equipped marker and true hides it.
    /// </summary>
    public void EquipArtifactFunction(bool State)
    {
        if (State == false)
        {
            EquippedImage.gameObject.SetActive(true);
        }
        else
        {
            EquippedImage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Plays and drops the deselect effect stored on entry and hides this slot's highlight, so a
    /// second exit does neither.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (deselectedFeedback != null)
        {
            deselectedFeedback.PlayFeedbacks();
            deselectedFeedback = null;
        }

        if (visualIndication != null)
        {
            visualIndication.SetActive(false);
            visualIndication = null;    
        }


        // SwitchingMode is not checked here, so leaving the slot hides the tooltip and restores
        // the tips in that mode too; only UsingItemMode keeps them.
        if (CanvasManager.UsingItemMode)
        {
            return; 
        }
        else
        {
            CanvasManager.ItemTooltipCanvasGroup.alpha = 0;
            CanvasManager.Page_4_Tips.gameObject.SetActive(true);
        }
    }
}
