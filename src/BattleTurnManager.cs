using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BattleTurnManager : MonoBehaviour
{
    public static BattleTurnManager instances;
    
    public bool triggerHighlightSession;
    
    public bool Team1TurnComplete;
    public bool Team2TurnComplete;

    public BattleTurnPlayer TurnPlayer1;
    public BattleTurnPlayer TurnPlayer2;

    private void OnEnable()
    {
        instances = this;
    }

    public void InputSkill()
    {
        Debug.Log("Input Skill");
        
        // Both flags are forced true, so both teams count as finished as soon as input is made.
        Team1TurnComplete = true; //skip logics as the team input will never be null
        Team2TurnComplete = true; //skip logics as the enemy input will never be null
    }

    /// <summary>
    /// Addskill is called in this function
    /// </summary>
    /// <param name="team"></param>
    /// <param name="monsterList"></param>
    public void BattleInputOrderPlayer(string team, List<NBMonOnScreen> monsterList)
    {
        if (team == "Team 1")
        {
            // The skill goes to the Team 1 monster at currentLoop, so currentLoop must be a valid
            // index into allMonsterTeam1 when this runs.
            BattleManager.instances.allMonsterTeam1[TurnPlayer1.currentLoop].AddSkillInput(
                TurnPlayer1.selectedSkill, monsterList
            );
            triggerHighlightSession = false; //highlight session end. Stop the comeback of the highlight
            BattleTeamManager.instances.SpawnLocation1.AllHighlight(false); //turn off all highlight
            BattleTeamManager.instances.SpawnLocation2.AllHighlight(false); //turn off all highlight
            
            BattleManager.instances.SetupMovementDescriptionForBattle();
            // The battle starts after each Team 1 input, not after all Team 1 monsters have
            // chosen.
            BattleManager.instances.StartTheBattle();
        }
    }

    public void TurnPlayer1LoopLogic()
    {
        //Loop the skill input
        TurnPlayer1.currentLoop++;
        // Wraps at the team size or at 2, whichever comes first. With three monsters the order is
        // 0, 1, 0, so the third slot never gets input.
        if (TurnPlayer1.currentLoop == BattleManager.instances.allMonsterTeam1.Count || TurnPlayer1.currentLoop == 2)
        {
            TurnPlayer1.currentLoop = 0;
        }
    }

    /// <summary>
    /// Addskill is called in this function
    /// </summary>
    /// <param name="team"></param>
    /// <param name="monsterList"></param>
    public void BattleInputOrderAI(string team, List<NBMonOnScreen> monsterList, NBMonOnScreen SelectedMonster)
    {
        Debug.Log(SelectedMonster + " / " + team);
        if (team == "Team 2")
        {
            // The AI skill goes to the monster the AI is choosing for.
            BattleAIManager.instances.nBMonOnScreen.AddSkillInput(BattleAIManager.instances.skillChosen, monsterList);            
            
            //Loop the skill input for Team 2
            TurnPlayer2.GoNextMonster();
        }
    }

    public void ResetTurn()
    {
        Team1TurnComplete = false;
        Team2TurnComplete = false;
    }
}
