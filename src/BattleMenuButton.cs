/*
 * Button handlers that move BattleCanvasManager between navigation states. Each handler sets a
 * choosing state when passed true and returns to BaseMenu when passed false; Inventory, Team,
 * Escape and Wait all use the ChoosingSkill state, while ChoosingTarget uses ChoosingMonster. Only
 * ChooseSkill also changes what is visible.
 */
using UnityEngine;

public class BattleMenuButton : MonoBehaviour
{
    public static BattleMenuButton instances;

    private void OnEnable()
    {
        instances = this;
    }

    /// <summary>
    /// TurnPlayerOneFix runs on every call, opening or closing. Showing the skill menu hides the
    /// selector and vice versa, and on opening the highlight resets to the first skill so an
    /// earlier selection never carries over.
    /// </summary>
    public void ChooseSkill(bool choosing)
    {
        BattleManager.instances.TurnPlayerOneFix();
        BattleCanvasManager.instances.HideShowSkill(choosing);
        BattleCanvasManager.instances.HideShowSelector(!choosing);

        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
            BattleCanvasManager.instances.currentlySelectedSkill = 0;
            BattleMenuInputSkillCanvas.instances.ReturnSkillMenu(BattleCanvasManager.instances.currentlySelectedSkill).PlaySelectedFeedback();
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }

    /// <summary>
    /// Changes only the navigation state; no canvas is shown or hidden here.
    /// </summary>
    public void ChooseInventory(bool choosing)
    {
        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }

    public void ChoosingTeam(bool choosing)
    {
        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }

    public void ChoosingEscape(bool choosing)
    {
        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }

    public void ChoosingWait(bool choosing)
    {
        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }

    /// <summary>
    /// The only handler that enters ChoosingMonster.
    /// </summary>
    public void ChoosingTarget(bool choosing)
    {
        if (choosing == true)
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingMonster;
        }
        else
        {
            BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.BaseMenu;
        }
    }
}
