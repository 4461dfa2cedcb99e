/*
 * Controls the battle action bar with three calls. EnableAllButtons decides from the current
 * battle state which of the five action buttons can be pressed. DisableAllButtons clears the hover
 * description and the turn highlights. DisableAllButtonsGameObject hides the whole bar when the
 * battle is over. Other scripts reach the bar through the static instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AllBattleButtonsScript : MonoBehaviour
{
    [SerializeField] private Button TeamButton;
    [SerializeField] private Button ItemButton;
    [SerializeField] private Button QuestButton;
    [SerializeField] private Button WaitButton;
    [SerializeField] private Button EscapeButton;

    public GameObject DescriptionObject;

    [Header("All Game Objects that needs to be disable once the battle finished")]
    public List<GameObject> AllObjectsNeedsToBeTurnedOffWhenBattleEnds;
    public GameObject MovementDescriptionObject;

    /// <summary>
    /// Set in OnEnable, so other scripts reach the most recently enabled copy.
    /// </summary>
    public static AllBattleButtonsScript instance;

    public void OnEnable()
    {
        instance = this;
    }

    public void EnableAllButtons()
    {
       // Team switching is blocked while TurnPlayer1 has any entry in disableSwitchIndexList. An
       // empty list makes the button pressable again.
       if(BattleTurnManager.instances.TurnPlayer1.disableSwitchIndexList.Count > 0)
        {
            TeamButton.interactable = false;
        }
       else
        {
            TeamButton.interactable = true;
        }

       ItemButton.interactable = true;
       QuestButton.interactable = true;
       WaitButton.interactable = true;

        // Escape is refused in NPC battles, PVP battles and against boss teams. Reading isBoss
        // requires the enemy team object to carry a TeamManager.
        if(BattleManager.instances.isNPCBattle || BattleManager.instances.isPVPBattle || BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().isBoss)
        {
            EscapeButton.interactable = false;
        }
        else
        {
            EscapeButton.interactable = true;
        }
    }

    /// <summary>
    /// This leaves every button's interactable flag as it is. It only hides the description panel
    /// and team 1's turn highlights.
    /// </summary>
    public void DisableAllButtons()
    {
        DescriptionObject.SetActive(false);
        DisableAllPlayerHighlights();
    }

    public void DisableAllButtonsGameObject()
    {
        // Each button is null-checked, so an unassigned reference is skipped and the remaining
        // buttons still get hidden.
        if(TeamButton != null)
        {
            TeamButton.gameObject.SetActive(false);
        }

        if(ItemButton != null)
        {
            ItemButton.gameObject.SetActive(false);
        }

        if(QuestButton != null)
        {
            QuestButton.gameObject.SetActive(false);
        }

        if(WaitButton != null)
        {
            WaitButton.gameObject.SetActive(false);
        }

        if(EscapeButton != null)
        {
            EscapeButton.gameObject.SetActive(false);
        }

        DescriptionObject.SetActive(false);
        DisableAllPlayerHighlights();
    }

    public void DisableMovementText()
    {
        if(MovementDescriptionObject != null)
        {
            MovementDescriptionObject.gameObject.SetActive(false);
        }
    }
    
    private void DisableAllPlayerHighlights()
    {
        // Only team 1 monsters are touched, and only highlights that are currently active in the
        // hierarchy.
        foreach (var item in BattleManager.instances.allMonsterTeam1)
        {
            if(item.currentTurnHighlightObject != null && item.currentTurnHighlightObject.activeInHierarchy)
            {
                item.currentTurnHighlightObject.SetActive(false);
            }
        }
    }
}
