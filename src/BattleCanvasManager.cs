/*
 * Drives the battle HUD: it toggles the input menu, the skill menu and the selector through their
 * CanvasGroups, tracks which base-menu button and skill are highlighted along with a
 * NavigationState, refreshes monster labels from BattleManager's on-screen monsters, and fills in
 * the end-of-battle panel. Other scripts reach it through the static instances field, which
 * OnEnable points at whichever copy was enabled last. PrepareBattleMenu starts a new team-one
 * input phase: it resets the state fields, shows the menu and highlights Abilities.
 * TriggerBattleEndCanvas hands off to BattleEndCanvas to grant and display rewards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using PlayFab.MultiplayerModels;
using PlayFab;

public class BattleCanvasManager : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable and never cleared here, so it keeps pointing at the last enabled instance
    /// even after that one is disabled.
    /// </summary>
    public static BattleCanvasManager instances;
    /// <summary>
    /// Which base-menu button is highlighted; ReturnCurrentMenuButton maps it to a GameObject, and
    /// None maps to null.
    /// </summary>
    public SelectorInputType currentSelectedMenu;
    /// <summary>
    /// Index passed to BattleMenuInputSkillCanvas.ReturnSkillMenu; reset to 0 whenever the skill
    /// menu opens or the state is reset.
    /// </summary>
    public int currentlySelectedSkill;
    public NavigationState currentNavigationState = NavigationState.BaseMenu;
    public GameObject SkillMenuObject;
    public GameObject SkillMenuObjectBG;
    public GameObject SelectorObject;

    [SerializeField] public GameObject BattleMenuObject;
    [SerializeField] GameObject AbilitiesButton, InventoryButton, WaitButton, TeamButton, EscapeButton;
    public List<GameObject> Team1Label;
    public List<GameObject> Team2Label;
    public GameObject movementDescriptionParent;
    public Text movementDescription;
    public GameObject BattleEnd;
    public GameObject NBShardsGive;
    public TMPro.TextMeshProUGUI BattleEndText;

    private void OnEnable()
    {
        instances = this;
    }

    public void InputMenuSetActive(bool state)
    {
        BattleMenuObject.SetActive(state);
        Debug.Log($"{state}");
    }
    /// <summary>
    /// Shows or hides the skill menu through alpha and interactable, while blocksRaycasts is set to
    /// the opposite of state, so the hidden menu blocks raycasts and the shown one does not.
    /// </summary>
    public void HideShowSkill(bool state)
    {
        Debug.Log("Hide the Show Skill Canvas? " + state);
        if (state == true)
        {
            SkillMenuObject.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            SkillMenuObject.GetComponent<CanvasGroup>().alpha = 0;
        }
        SkillMenuObject.GetComponent<CanvasGroup>().interactable = state;
        SkillMenuObject.GetComponent<CanvasGroup>().blocksRaycasts = !state;
    }

    /// <summary>
    /// Same alpha and interactable toggle for the selector, but the raycast flag written at the end
    /// belongs to SkillMenuObject, not SelectorObject.
    /// </summary>
    public void HideShowSelector(bool state)
    {
        if (state == true)
        {
            SelectorObject.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            SelectorObject.GetComponent<CanvasGroup>().alpha = 0;
        }
        SelectorObject.GetComponent<CanvasGroup>().interactable = state;
        SkillMenuObject.GetComponent<CanvasGroup>().blocksRaycasts = !state;
    }

    public void MessageMenuSetActive(bool state)
    {
        movementDescriptionParent.SetActive(state); Debug.Log($"Movement Description State: {state}");
    }

    public enum NavigationState
    {
        None,
        BaseMenu,
        ChoosingSkill,
        ChoosingMonster,
        WaitingForAnimation
    }
    public enum SelectorInputType
    {
        None,
        Abilities,
        Inventory,
        Wait,
        Team,
        Escape
    }

    /// <summary>
    /// GenerateStuffs runs whatever state is passed, so each call fills the EXP cards, credits
    /// currency and adds item drops to the inventory again.
    /// </summary>
    public void TriggerBattleEndCanvas(bool state)
    {
        BattleEnd.SetActive(state);
        BattleEndCanvas.instance.GenerateStuffs();

        // Text follows BattleVictoryChecker's result; any other victory type leaves BattleEndText
        // unchanged. The shards indicator is only touched on a team-one win, where its visibility
        // mirrors BattleManager.battleAI.
        if (BattleVictoryChecker.instances.victoryType == BattleVictoryChecker.VictoryType.WinnerTeam1)
        {
            BattleEndText.text = string.Format("Victory!", null, null);
            NBShardsGive.SetActive(BattleManager.instances.battleAI);
           
        }
        else if (BattleVictoryChecker.instances.victoryType == BattleVictoryChecker.VictoryType.WinnerTeam2)
        {
            BattleEndText.text = string.Format("Loss!", null, null);
        }
        else if(BattleVictoryChecker.instances.victoryType == BattleVictoryChecker.VictoryType.Draw)
        {
            BattleEndText.text = string.Format("Draw!", null, null);
        }
    }
    /// <summary>
    /// EndTheBattle runs as a coroutine hosted on this component, so deactivating this GameObject
    /// before it finishes stops it.
    /// </summary>
    public void ReturnToWorld()
    {
        BattleEnd.SetActive(false);
        StartCoroutine(BattleManager.instances.EndTheBattle());
    }
    /// <summary>
    /// Labels already showing their fainted text are skipped, so a fainted monster's label is never
    /// refreshed or re-shown here.
    /// </summary>
    public void UpdateAllMonsterLabel()
    {
        foreach (NBMonOnScreen monsterOnScreen in BattleManager.instances.allMonsterOnScreens)
        {
            CPMonsterLabel Label = monsterOnScreen.monsterLabel;
            if (Label.onScreenMonsterLabel.FaintedText.activeInHierarchy == false)
            {
                Label.onScreenMonsterLabel.UpdateMonsterStatsCanvas(monsterOnScreen);
                Label.onScreenStatusEffect.UpdateStatusConditionCanvas(monsterOnScreen);

                Label.onScreenMonsterLabel.LabelParent.SetActive(true);
                Label.onScreenMonsterLabel.FaintedText.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Matches by monsterId and refreshes every match in the given list; no match changes nothing.
    /// Unlike UpdateAllMonsterLabel it neither checks the fainted text nor toggles label
    /// visibility.
    /// </summary>
    public void UpdateOneMonsterLabel(List<NBMonOnScreen> monsterOnScreenList, string monsterId)
    {
        foreach (NBMonOnScreen monsterOnScreen in monsterOnScreenList)
        {
            if (monsterOnScreen.monsterBridge.ThisMonsterData().monsterId == monsterId)
            {
                CPMonsterLabel Label = monsterOnScreen.monsterLabel;
                Label.onScreenMonsterLabel.UpdateMonsterStatsCanvas(monsterOnScreen);
                Label.onScreenStatusEffect.UpdateStatusConditionCanvas(monsterOnScreen);
            }
        }
    }
    /// <summary>
    /// Every object in both label lists must carry an OnScreenMonsterLabel component.
    /// </summary>
    public void CheckAllMonsterLabels()
    {
        foreach (GameObject label in Team1Label)
        {
            label.GetComponent<OnScreenMonsterLabel>().CheckIfTheMonsterIsNullInThisLabel();
        }
        foreach (GameObject label in Team2Label)
        {
            label.GetComponent<OnScreenMonsterLabel>().CheckIfTheMonsterIsNullInThisLabel();
        }
    }

    public GameObject ReturnCurrentMenuButton()
    {
        if (currentSelectedMenu == SelectorInputType.Abilities)
        {
            return AbilitiesButton;
        }
        else if (currentSelectedMenu == SelectorInputType.Escape)
        {
            return EscapeButton;
        }
        else if (currentSelectedMenu == SelectorInputType.Inventory)
        {
            return InventoryButton;
        }
        else if (currentSelectedMenu == SelectorInputType.Team)
        {
            return TeamButton;
        }
        else if (currentSelectedMenu == SelectorInputType.Wait)
        {
            return WaitButton;
        }
        else
        {

            return null;
        }
    }

    /// <summary>
    /// currentSelectedMenu is set to Abilities right before ReturnCurrentMenuButton, which returns
    /// null for None, so the highlight call gets a button even after ReseBattleMenuState set None.
    /// </summary>
    public void PrepareBattleMenu()
    {
        ResetBattleCanvasManagerState();
        // Marks team one as the side choosing; SecondPartOfOnClickSwitch copies this string into
        // the queued switch.
        BattleManager.instances.currentSelectingTeam = "Team 1";
        InputMenuSetActive(true);
        MessageMenuSetActive(false);
        HideShowSkill(false);
        HideShowSelector(true);

        currentSelectedMenu = SelectorInputType.Abilities;
        ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlaySelectedFeedback();
    }

    /// <summary>
    /// Resets state fields only; nothing on screen changes.
    /// </summary>
    public void ResetBattleCanvasManagerState()
    {
        currentNavigationState = NavigationState.BaseMenu;
        currentSelectedMenu = SelectorInputType.Abilities;
        currentlySelectedSkill = 0;
    }

    /// <summary>
    /// Plays the unselected feedback on all five buttons and sets None, after which
    /// ReturnCurrentMenuButton yields null until a menu is chosen again.
    /// </summary>
    public void ReseBattleMenuState()
    {
        AbilitiesButton.GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        EscapeButton.GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        InventoryButton.GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        TeamButton.GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        WaitButton.GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        currentSelectedMenu = SelectorInputType.None;
    }

}
