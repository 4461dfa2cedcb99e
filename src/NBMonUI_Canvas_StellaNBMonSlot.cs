/*
 * One NBMon slot on the Stella storage page of the NBMon panel, filled by InsertNBMonData with a
 * sprite, the canvas manager and the saved monster data. Pointer entry does the same highlight and
 * feedback handoff as the item slots, then fills the shared Stella tooltip unless the release
 * confirmation is open. TransferThisNBMonToPlayerInformationTeamManager moves the monster from the
 * Stella list to the player's team and refreshes the page. A right-click on a Wild-tier monster
 * opens the release confirmation with this monster stored on the manager. The slot keeps two
 * manager references: one found by path in Start for the highlight handoff, one passed in for
 * everything else.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MoreMountains.Feedbacks;
using UnityEngine.EventSystems;

public class NBMonUI_Canvas_StellaNBMonSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("UI Component")]
    public Image NBMonImage;

    [Header("Canvas Manager")]
    NBMonUICanvas_Manager CanvasManager;

    [Header("NBMonSave")]
    public NBMonDataSave ThisMonsterInformation;

    [Header("SFX Name")] 
    public string SFXName;

    [Header("SFX Name")]
    public string SFXNamePointerEnter;

    public NBMonUICanvas_Manager uimanager;
    private MMFeedbacks selectedFeedback;
    private MMFeedbacks deselectedFeedback;
    public GameObject visualIndication;

    public void Start()
    {
        // GameObject.Find only finds an active object with this name, so the line throws if it is
        // missing or inactive.
        uimanager = GameObject.Find("NBMonPanelUICanvas").transform.Find("NBMonPanelUICanvas_Manager").GetComponent<NBMonUICanvas_Manager>();
    }

    public void InsertNBMonData(NBMonUICanvas_Manager Manager, Sprite NBmonSprite, NBMonDataSave MonsterInfo)
    {
        NBMonImage.sprite = NBmonSprite;

        CanvasManager = Manager;

        ThisMonsterInformation = MonsterInfo;
    }

    /// <summary>
    /// Example: with three team members and this monster in the Stella list, the team grows to four
    /// and the monster leaves Stella; with four members nothing happens.
    /// </summary>
    public void TransferThisNBMonToPlayerInformationTeamManager()
    {
        if (CanvasManager.ThisPlayerTeamManager.teamList.Count == 4)
        {
            return;
        }
        if (CanvasManager.SwitchingMode)
        {
            return;
        }
        // The Contains check keeps a monster from being added to the team unless it is still in
        // the Stella list, so a repeated call cannot add it twice.
        if (CanvasManager.ThisPlayerStellaPCTeamManager.teamList.Contains(ThisMonsterInformation))
        {
            // The monster is added to the team before it is removed from Stella, so at no point is
            // it in neither list.
            CanvasManager.ThisPlayerTeamManager.teamList.Add(ThisMonsterInformation);
            CanvasManager.ThisPlayerStellaPCTeamManager.teamList.Remove(ThisMonsterInformation);
            CanvasManager.UpdateMonsterLabels();
            // The Stella slots are regenerated after the move so the page no longer lists the
            // transferred monster.
            CanvasManager.GenerateStellaNBMonSlots();
            CanvasManager.ResetStuffs();
            // The tooltip is hidden because the hovered monster has left the Stella list.
            CanvasManager.StellaNBMonTooltip.alpha = 0;
            CanvasManager.Page_5_Tips.gameObject.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (CanvasManager.SwitchingMode)
        {
            return;
        }
        // Only Wild-tier monsters can be released, and only with the right button; other clicks do
        // nothing.
        if (CanvasManager.NBMonDatabase.FindMonster(ThisMonsterInformation.monsterId).Tier == NBMonDatabase.NBMonTierType.Wild)
        {
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                // ask to confirm releasing this monster into the wild
                CanvasManager.Page_5_NBMonReleaseObject.gameObject.SetActive(true);
                CanvasManager.Page_5_Tips.gameObject.SetActive(false);
                CanvasManager.StellaNBMonTooltip.alpha = 0;
                // Stored on the manager so the confirmation step knows which monster to release.
                CanvasManager.ReleasedNBMonData = ThisMonsterInformation;
                CanvasManager.Page_5_NBMonReleaseText.text = $"Are you sure to release {ThisMonsterInformation.nickName} into to wild? This can't be undone and released NBMons can't be recovered!";
                NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(SFXName);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // HighLight UI thing
        if (uimanager.deselectedFeedback != null)
        {
            uimanager.deselectedFeedback.PlayFeedbacks();
            uimanager.deselectedFeedback = null;
        }
        // The slot must have a child path Feedbacks/selected with an MMFeedbacks; otherwise this
        // line throws.
        selectedFeedback = transform.transform.Find("Feedbacks").transform.Find("selected").GetComponent<MMFeedbacks>();                                  
        selectedFeedback.PlayFeedbacks();
        deselectedFeedback = transform.Find("Feedbacks").transform.Find("deselected").GetComponent<MMFeedbacks>();
    
        uimanager.selectedButton = null;
        // The manager's highlight is hidden and forgotten only when it is active.
        if (uimanager.visualIndicationSelectedButton != null)
        {
            if (uimanager.visualIndicationSelectedButton.activeSelf)
            {
                uimanager.visualIndicationSelectedButton.SetActive(false);
                uimanager.visualIndicationSelectedButton = null;
            }
        }
        // The highlight lives at MonsterFrame/Highlight, not directly under the slot.
        visualIndication = transform.transform.Find("MonsterFrame").Find("Highlight").gameObject;
        visualIndication.SetActive(true);
        
        
        InsertNBMonTooltipData();
        NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(SFXNamePointerEnter);
    }
    
    /// <summary>
    /// Keyboard entry fills the tooltip and plays the sound but skips the highlight and feedback
    /// steps.
    /// </summary>
    public void OnKeyboardEnter()
    {
        InsertNBMonTooltipData();
        NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX(SFXNamePointerEnter);
    }
    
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
        HideTooltipUI();
    }

    /// <summary>
    /// While the release confirmation is open the tooltip is not shown, so it cannot cover the
    /// prompt.
    /// </summary>
    void InsertNBMonTooltipData()
    {
        if (CanvasManager.Page_5_NBMonReleaseObject.activeInHierarchy)
        {
            return;
        }
        CanvasManager.StellaNBMonTooltip.alpha = 1;
        CanvasManager.Page_5_Tips.gameObject.SetActive(false);
        
        // Enter Data
        int HpBase = ThisMonsterInformation.maxHp;
        int EnergyBase = ThisMonsterInformation.maxEnergy;
        int SpeedBase = ThisMonsterInformation.speed;
        int AttackBase = ThisMonsterInformation.attack;
        int SpecialAttackBase = ThisMonsterInformation.specialAttack;
        int DefenceBase = ThisMonsterInformation.defense;
        int SpecialDefenceBase = ThisMonsterInformation.specialDefense;
        
        // One value per line in a fixed order: HP, energy, speed, attack, special attack, defense,
        // special defense; for example "100\n50\n…", so the tooltip's labels must follow that
        // order.
        CanvasManager.Stella_NBMonBaseStats.text = HpBase.ToString() + "\n" + EnergyBase.ToString() + "\n" + SpeedBase.ToString() + "\n" + AttackBase.ToString() + "\n" + SpecialAttackBase.ToString() + "\n" + DefenceBase.ToString() + "\n" + SpecialDefenceBase.ToString();
        
        var monsterInfo = CanvasManager.NBMonDatabase.FindMonster(ThisMonsterInformation.monsterId);
        CanvasManager.Stella_NBMon_Icon.sprite = NBMonImage.sprite;
        // Element indexes 0 and 1 give the monster's first and second element images.
        CanvasManager.Stella_NBMon_Element_1.sprite = CanvasManager.GetElementalImage(monsterInfo, 0);
        CanvasManager.Stella_NBMon_Element_2.sprite = CanvasManager.GetElementalImage(monsterInfo, 1);
        if (ThisMonsterInformation.MutationAcquired == true)
        {
            CanvasManager.Stella_NBMon_Mutation.sprite = CanvasManager.TransparentSprite;
        }
        else
        {
            CanvasManager.Stella_NBMon_Mutation.sprite = CanvasManager.TransparentSprite;
        }
        // The label object must carry an OnScreenMonsterLabel; GetComponent runs on every hover.
        CanvasManager.Stella_MonsterLabel.GetComponent<OnScreenMonsterLabel>().UpdateMonsterStatsCanvasBasedOnData(ThisMonsterInformation);
    }

    /// <summary>
    /// Keeps the tips hidden while the release confirmation is open, mirroring the guard in
    /// InsertNBMonTooltipData.
    /// </summary>
    void HideTooltipUI()
    {
        if (CanvasManager.Page_5_NBMonReleaseObject.activeInHierarchy)
        {
            return;
        }
        CanvasManager.StellaNBMonTooltip.alpha = 0;
        CanvasManager.Page_5_Tips.gameObject.SetActive(true);
    }
}
