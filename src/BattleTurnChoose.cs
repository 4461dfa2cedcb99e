/*
 * Turns a targeting choice into a list of target monsters and hands it to the turn input code, and
 * switches the matching highlight graphics on or off. Each Select method builds its list from the
 * two spawn locations and routes it through DoSkillInputLogic, which picks the AI or player input
 * path by team. The Show methods mirror the same target shapes for highlighting.
 */
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using Opsive.Shared.Events;
using UnityEngine;

public class BattleTurnChoose : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so it points at the most recently enabled component; other classes call
    /// this one through it.
    /// </summary>
    public static BattleTurnChoose instances;
    
    void OnEnable()
    {
        instances = this;
    }
    
    public void SelectOneMonster(NBMonOnScreen selectedMonster, string team="Team 1")
    {
        // Each single-target selection starts by emptying the menu's list of selected monsters.
        BattleMenuNavigation.instances.selectedNBMons.Clear();
        List<NBMonOnScreen> selectedObject = new List<NBMonOnScreen>();
        if (selectedMonster == null)
        {
            Debug.Log("Selected Monster is Null, insert Other Monster Here!");
            // A null selection falls back to the first Team 1 monster, so the list passed on
            // always holds one entry.
            selectedMonster = BattleManager.instances.allMonsterTeam1[0];
        }
        selectedObject.Add(selectedMonster);
        DoSkillInputLogic(team, selectedObject, selectedMonster);
    }

    public void SelectAllEnemy(NBMonOnScreen selectedMonster, string team="Team 1")
    {
        List<NBMonOnScreen> selectedObject = new List<NBMonOnScreen>();
        
        // The enemy side depends on the caller's team: Team 1 targets SpawnLocation2 and Team 2
        // targets SpawnLocation1. Any other team string leaves the list empty, but it is still
        // passed on.
        if (team == "Team 1")
        {
            selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation2.returnAllTarget());
            Debug.Log("Team 1 targeting mode.");
        }
        else if (team == "Team 2")
        {
            selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation1.returnAllTarget());
            Debug.Log("Team 2 targeting mode.");
        }
        DoSkillInputLogic(team, selectedObject, selectedMonster);
    }

    public void SelectAllMonster(NBMonOnScreen selectedMonster, string team="Team 1")
    {
        List<NBMonOnScreen> selectedObject = new List<NBMonOnScreen>();
        
        selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation1.returnAllTarget());
        selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation2.returnAllTarget());
        
        DoSkillInputLogic(team, selectedObject, selectedMonster);
    }

    public void SelectAllMonsterExceptSelected(NBMonOnScreen selectedMonster, string team = "Team 1")
    {
        List<NBMonOnScreen> selectedObject = new List<NBMonOnScreen>();

        selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation1.returnAllTarget());
        selectedObject.AddRange(BattleTeamManager.instances.SpawnLocation2.returnAllTarget());
        // Remove drops only the first match; if the selected monster is not among the targets, the
        // list is unchanged.
        selectedObject.Remove(selectedMonster);
        
        DoSkillInputLogic(team, selectedObject, selectedMonster);
    }

    /// <summary>
    /// this is the input logic to the battle, no matter what the skill is.
    /// team and skilltype are used to determine who the target is and does not need to worry about anything else.
    /// </summary>
    /// <param name="team"></param>
    /// <param name="monsterTargetList"></param>
    public void DoSkillInputLogic(string team, List<NBMonOnScreen> monsterTargetList, NBMonOnScreen ThisAIMonster)
    {
        //Team 2 Skill Input Logic
        if (team == "Team 2" && BattleManager.instances.battleAI) //NBMon AI
        {
            // Team 2 input is sent only when battle AI is on. Team 2 without AI, or any other team
            // string, matches neither branch and nothing is recorded.
            BattleTurnManager.instances.BattleInputOrderAI("Team 2", monsterTargetList, ThisAIMonster); //Call For Skill Input Logic Function
        }

        //Team 1 Skill Input Logic
        else if (team == "Team 1") //if this is the player's team
        {
            BattleTurnManager.instances.BattleInputOrderPlayer(team, monsterTargetList); //Call For Input Logic Function
        }
    }

    public void ShowOneHighlight(NBMonOnScreen selectedMonster, bool show)
    {
        if (selectedMonster == null)
        {
            return;
        }
        selectedMonster.highlightObject.GetComponent<HighlightDetect>().graphic.SetActive(show);
    }

    /// <summary>
    /// Always highlights SpawnLocation2, the enemy side from Team 1's view; both parameters other
    /// than show are ignored.
    /// </summary>
    public void ShowAllEnemyHighlight(NBMonOnScreen selectedMonster, bool show)
    {
        BattleTeamManager.instances.SpawnLocation2.AllHighlight(show);
    }

    public void ShowAllHighlight(NBMonOnScreen selectedMonster, bool show)
    {
        BattleTeamManager.instances.SpawnLocation1.AllHighlight(show);
        BattleTeamManager.instances.SpawnLocation2.AllHighlight(show);
    }

    public void ShowAllHighlightExceptSelected(NBMonOnScreen selectedMonster, bool show)
    {
        BattleTeamManager.instances.SpawnLocation1.AllHighlight(show);
        BattleTeamManager.instances.SpawnLocation2.AllHighlight(show);
        // This runs after AllHighlight so the selected monster stays hidden; in the reverse order
        // AllHighlight(true) would show it again.
        selectedMonster.highlightObject.GetComponent<HighlightDetect>().graphic.SetActive(false);
    }
}
