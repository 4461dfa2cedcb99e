/*
 * Represents one skill slot on the NBMon skill page, either showing an equipped skill or listing
 * one that can be equipped. Hover or keyboard selection shows the skill tooltip through the canvas
 * manager. A right-click, or OnSpaceDown, edits the skillList of the NBMon at the manager's
 * SelectedNBMon index and then asks the manager to rebuild the page. Equipped slots remove their
 * skill but refuse to remove the last one left. Non-equipped slots add their skill unless the list
 * holds exactly four or the slot's highlight is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NBMonUI_Canvas_SkillSlots : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler, IPointerExitHandler
{
    public NBMonUICanvas_Manager NBMonUICanvas_Manager;
    /// <summary>
    /// An empty name means no skill; such a slot shows no tooltip and cannot be removed.
    /// </summary>
    public string SkillName;
    // General
    [Header("General")]
    public TextMeshProUGUI SkillNameText;
    public TextMeshProUGUI SkillCost;
    public TextMeshProUGUI SkillPower;
    public Image ElementIcon;
    public Image PowerIcon;
    
    // Equipped Skill Slot Components
    [Header("Equipped Skill Slots Components")]
    public Image SkillIcon_Equipped;
    public TextMeshProUGUI EmptyText;
    
    // Non Equipped Skill Slot Components
    [Header("Non Equipped Skill Slots Components")]
    public Image SkillIcon_NonEquipped;
    public Image EquippedHighlightImage;
    public enum SkillSlotType
    {
        Equipped,
        NonEquipped
    }

    /// <summary>
    /// Selects which branch of OnPointerClick and OnSpaceDown runs for this slot.
    /// </summary>
    public SkillSlotType SlotType;
    
    // sfx name
    [Header ("SFX")]
    public string PointerEnter;
    [Header ("SFX")]
    public string EquipUnequip;
    
    void Start()
    {
        
    }

    
    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (SkillName != string.Empty)
        {
            NBMonUICanvas_Manager.UpdateSkillTooltip(SkillName);
        }
        // The sound plays even for an empty slot, since it sits outside the name check.
        NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(PointerEnter);
    }
    
    /// <summary>
    /// Keyboard counterpart of OnPointerEnter with the same steps; there is no keyboard counterpart
    /// of OnPointerExit here.
    /// </summary>
    public void SelectedByKeyboard()
    {
        if (SkillName != string.Empty)
        {
            NBMonUICanvas_Manager.UpdateSkillTooltip(SkillName);
        }
        NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(PointerEnter);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Hides the tooltip and restores the page-3 tips whether or not a tooltip was shown on
        // entry.
        NBMonUICanvas_Manager.SkillTooltipCanvasGroup.alpha = 0;
        NBMonUICanvas_Manager.Page_3_Tips.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only a right-click does anything, and the two blocks are exclusive because each matches one
    /// SlotType.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        
        if (this.SlotType == SkillSlotType.Equipped && eventData.button == PointerEventData.InputButton.Right)
        {
            // The sound plays before any check, so it plays even when the skill list is left
            // unchanged.
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(EquipUnequip);
            // Kept in a local before the page rebuild, so the name passed to
            // CheckIfTheEquippedSkillIsRemoved is the one removed even if the rebuild rewrites
            // this slot's fields.
            string SkillNameFromThisComponent = SkillName;
            if (string.IsNullOrEmpty(SkillName))
            {
                Debug.Log("SkillName Component is EMPTY");
            }
            else
            {
                // With only one skill in the list the click is ignored, so removal never takes the
                // list from 1 to 0.
                if (NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Count == 1)
                {
                    return;
                }
                // List.Remove drops the first matching entry and leaves the list unchanged if the
                // name is absent.
                NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Remove(SkillName);
                NBMonUICanvas_Manager.UpdateSkillPageUI(NBMonUICanvas_Manager.SelectedNBMon);
                NBMonUICanvas_Manager.CheckIfTheEquippedSkillIsRemoved(SkillNameFromThisComponent);
            }
            
            
        }

        if (this.SlotType == SkillSlotType.NonEquipped && eventData.button == PointerEventData.InputButton.Right)
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(EquipUnequip);
            // Example: with three skills the name is added to make four; with exactly four nothing
            // is added.
            if (NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Count != 4)
            {
                // An active EquippedHighlightImage blocks the add; activeInHierarchy is also false
                // when a parent is inactive.
                if (EquippedHighlightImage.gameObject.activeInHierarchy)
                {
                    
                }
                else
                {
                    NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Add(SkillName);
                    NBMonUICanvas_Manager.UpdateSkillPageUI(NBMonUICanvas_Manager.SelectedNBMon);
                }
            }
        }
    }

    /// <summary>
    /// Same steps as the right-click branches of OnPointerClick without the button check, so the
    /// two must be kept in step.
    /// </summary>
    public void OnSpaceDown()
    {
        if (this.SlotType == SkillSlotType.Equipped)
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(EquipUnequip);
            string SkillNameFromThisComponent = SkillName;
            if (string.IsNullOrEmpty(SkillName))
            {
                Debug.Log("SkillName Component is EMPTY");
            }
            else
            {
                if (NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Count == 1)
                {
                    return;
                }
                NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Remove(SkillName);
                NBMonUICanvas_Manager.UpdateSkillPageUI(NBMonUICanvas_Manager.SelectedNBMon);
                NBMonUICanvas_Manager.CheckIfTheEquippedSkillIsRemoved(SkillNameFromThisComponent);
            }
            
            
        }

        if (this.SlotType == SkillSlotType.NonEquipped)
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(EquipUnequip);
            if (NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Count != 4)
            {
                if (EquippedHighlightImage.gameObject.activeInHierarchy)
                {
                    
                }
                else
                {
                    NBMonUICanvas_Manager.ThisPlayerTeamManager.teamList[NBMonUICanvas_Manager.SelectedNBMon].skillList.Add(SkillName);
                    NBMonUICanvas_Manager.UpdateSkillPageUI(NBMonUICanvas_Manager.SelectedNBMon);
                }
            }
        }
    }
}
