/*
 * Tracks one battle team's command input for a turn: a cursor (currentLoop) over monsterTeam and
 * one done-flag per monster in monsterOrderHaveInput. PrepareForTurn binds monsterTeam to
 * BattleManager's list for teamId, clears each monster's chosen skills and switch, and adds one
 * false flag per monster. For Team 2 with battleAI on, BattleAIManager picks skills and Team 2 is
 * marked complete at once; otherwise the skill canvas opens for the first monster in
 * BattleManager's overall order. GoNextMonster and GoBackPreviousMonster set and clear flags; once
 * no flag is false, CheckReady calls InputSkill and sets the team's completion flag on
 * BattleTurnManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleTurnPlayer : MonoBehaviour
{
    /// <summary>
    /// True at an index once the monster at the same index of monsterTeam has been given its
    /// command this turn.
    /// </summary>
    public List<bool> monsterOrderHaveInput;
    /// <summary>
    /// Index into both monsterTeam and monsterOrderHaveInput for the monster whose input is being
    /// taken.
    /// </summary>
    public int currentLoop = 0;
    public NBMonOnScreen currentMonsterTurn;
    private bool shouldShowSkillCanvas = false;
    public List<NBMonOnScreen> monsterTeam;
    public SkillsDataBase.SkillInfo selectedSkill;
    public SwitchMonster selectedMonsterToSwitch;
    public List<int> disableSwitchIndexList;
    public string teamId = "Team 1";

    /// <summary>
    /// A pending swap: the team and slot, the on-screen monster leaving, the saved data of the one
    /// entering, and a cursor index.
    /// </summary>
    [System.Serializable]
    public class SwitchMonster
    {
        public bool TriggerSwitchMonster;
        public string team;
        public int switchMonsterTeamLocation;
        public NBMonOnScreen removeMonster;
        public NBMonDataSave enterMonsterData;
        public int loopIndex;
    }

    private void Update()
    {
        // With one monster left the cursor is pinned to 0, so it cannot point past the list.
        if (monsterTeam.Count == 1)
        {
            currentLoop = 0;
        }

        if (teamId == "Team 1")
        {
            RefreshTurnOrderAfterSwitching();
        }

        // The flag list is cut to two entries: [true,false,false] becomes [true,false].
        if (monsterOrderHaveInput.Count == 3)
        {
            monsterOrderHaveInput.RemoveAt(2);
        }
    }

    public void PrepareForTurn(string useTeamId)
    {
        // teamId must be set first, because RefreshMenuInput and RefreshMonsterTeamReference both
        // branch on it.
        teamId = useTeamId;
        RefreshMenuInput();
        RefreshMonsterTeamReference();

        //For Both Team

        foreach (NBMonOnScreen NBmon in monsterTeam)
        {
            NBmon.skillThisTurns.Clear();
            NBmon.switchMonstersThisTurn = null;
            disableSwitchIndexList.Clear();

            // One flag per monster, so two monsters give [false,false], and CheckReady waits until
            // both are set.
            monsterOrderHaveInput.Add(false);
        }

        //For AI
        if (BattleManager.instances.battleAI == true && useTeamId == "Team 2")
        {
            AISkillChoose();
            // Returning here keeps the skill canvas from opening for the AI team.
            return;
        }

        //For Player
        shouldShowSkillCanvas = true;
        ManualNextInput();
    }

    //ORDER THE LIST TO ASCENDING OR DESCENDING

    public void OrderThisTeamByDescending()
    {
        // ToList builds new lists, so monsterTeam no longer shares its list with BattleManager
        // after this; Team 1's list there is re-sorted by the same speed key.
        monsterTeam = monsterTeam.OrderByDescending(x => x.monsterBridge.ThisMonsterData().battleSpeed).ToList();
        BattleManager.instances.allMonsterTeam1 = BattleManager.instances.allMonsterTeam1.OrderByDescending(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();
    }

    public void OrderThisTeamByAscending()
    {
        monsterTeam = monsterTeam.OrderBy(x => x.monsterBridge.ThisMonsterData().battleSpeed).ToList();
        BattleManager.instances.allMonsterTeam1 = BattleManager.instances.allMonsterTeam1.OrderBy(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();
    }

    //FIND CERTAIN DATA
    public NBMonOnScreen FindThisNBMonOnScreenOnThisTeam(NBMonOnScreen NBMonOnScreenToFind)
    {
        // Scans the whole team and returns the matching reference, or null when the monster is not
        // in this team.
        NBMonOnScreen NBmonToReturn = null;
        foreach (NBMonOnScreen nbmon in monsterTeam)
        {
            if (NBMonOnScreenToFind == nbmon)
            {
                NBmonToReturn = nbmon;
            }
        }
        return NBmonToReturn;
    }

    public NBMonOnScreen FindTheOtherNBMonOnScreen(NBMonOnScreen NBMonOnScreenToFind)
    {
        NBMonOnScreen NBmonToReturn = null;

        // Reads slots 0 and 1 directly, so the team needs at least two entries; a monster in
        // neither slot gives null.
        if (NBMonOnScreenToFind == monsterTeam[0])
        {
            NBmonToReturn = monsterTeam[1];
        }

        if (NBMonOnScreenToFind == monsterTeam[1])
        {
            NBmonToReturn = monsterTeam[0];
        }

        return NBmonToReturn;
    }

    public void SortBasedOnTeamOrder()
    {
        // Orders by position in the player's saved team; data missing there gets IndexOf -1 and
        // sorts first.
        monsterTeam = monsterTeam.OrderBy(s => MockReferenceManager.instances.thisPlayerTeam.teamList.IndexOf(s.monsterBridge.ThisMonsterData())).ToList();
    }

    public void CheckWhichNBMonIsCorrect()
    {
        if (BattleManager.instances.allMonsterOrder.Count > 0 && monsterTeam.Count > 0)
        {
            // Only when Team 1 acts first: the cursor goes to 0 if that monster is monsterTeam[0],
            // otherwise to 1.
            if (BattleManager.instances.allMonsterOrder[0].team == "Team 1")
            {
                if (monsterTeam[0] != BattleManager.instances.allMonsterOrder[0])
                {
                    currentLoop = 1;
                }
                else
                {
                    currentLoop = 0;
                }
            }
        }
    }

    public void RefreshTurnOrderAfterSwitching()
    {
        for (int i = 0; i < monsterTeam.Count; i++)
        {
            // A null slot takes the third entry, which is then removed: [A, null, C] becomes [A,
            // C]. With fewer than three entries the null stays and the method stops.
            if (monsterTeam[i] == null)
            {
                if (monsterTeam.Count < 3)
                {
                    return;
                }
                monsterTeam[i] = monsterTeam[2];
                monsterTeam.RemoveAt(2);
            }
        }
    }

    //MAIN
    public void AISkillChoose()
    {
        //Each Monster Pretend Selecting Skill
        foreach (NBMonOnScreen NBMon in monsterTeam)
        {
            BattleAIManager.instances.AISkillChoose(NBMon);
            Debug.Log(NBMon.monsterBridge.ThisMonsterData().nickName + " choose Skill");
        }

        //Skip The Turn Complete For Both Team
        BattleTurnManager.instances.Team2TurnComplete = true;
    }

    public void ManualNextInput()
    {
        if (CheckReady() == false)
        {
            // CheckReady runs first and may complete the turn; only when it reports not ready is
            // the canvas opened, always for the first monster in the overall order.
            if (BattleManager.instances.allMonsterOrder[0] != null)
            {
                BattleMenuInputSkillCanvas.instances.SpawnMonsterSkill(BattleManager.instances.allMonsterOrder[0]);
            }
        }
    }

    public void GoNextMonster()
    {
        // Only Team 2 moves its cursor here, wrapping at the end of allMonsterTeam2: with two
        // monsters, 0 goes to 1 and 1 goes back to 0.
        monsterOrderHaveInput[currentLoop] = true;

        if (teamId == "Team 2")
        {
            if (currentLoop >= BattleManager.instances.allMonsterTeam2.Count - 1)
            {
                BattleTurnManager.instances.TurnPlayer2.currentLoop = 0;
            }
            else
            {
                BattleTurnManager.instances.TurnPlayer2.currentLoop++;
            }
        }

    }

    public void GoBackPreviousMonster()
    {
        selectedSkill = null;
        selectedMonsterToSwitch = null;
        disableSwitchIndexList.Clear();

        // The current flag is cleared before stepping back, so at least one flag is false and
        // ManualNextInput reopens the canvas instead of completing the turn.
        GoBackOrderLogic();
        ManualNextInput();

        // Clears the command of the monster now under the cursor, which is the one being redone.
        monsterTeam[currentLoop].skillThisTurns.Clear();
        monsterTeam[currentLoop].switchMonstersThisTurn = null;
    }

    /// <summary>
    /// The cursor stops at 0, so going back from the first monster stays on it.
    /// </summary>
    void GoBackOrderLogic()
    {
        monsterOrderHaveInput[currentLoop] = false;
        currentLoop = Mathf.Max(0, currentLoop - 1);
    }

    bool CheckReady()
    {
        // An empty flag list also counts as ready. Any teamId other than the two handled still
        // calls InputSkill but returns false.
        if (monsterOrderHaveInput.Contains(false) == false)
        {
            BattleTurnManager.instances.InputSkill();

            if (teamId == "Team 1")
            {
                BattleTurnManager.instances.Team1TurnComplete = true;
                shouldShowSkillCanvas = true;

                return shouldShowSkillCanvas;
            }

            if (teamId == "Team 2")
            {
                BattleTurnManager.instances.Team2TurnComplete = true;
                shouldShowSkillCanvas = true;

                return shouldShowSkillCanvas;
            }
        }

        return false;
    }

    public void RefreshMenuInput()
    {
        monsterOrderHaveInput.Clear();

        if (teamId == "Team 2")
        {
            // Only Team 2's cursor is reset here; Team 1 keeps its cursor.
            BattleTurnManager.instances.TurnPlayer2.currentLoop = 0;
        }

        if (teamId == "Team 1")
        {
            selectedSkill = null;
        }

        shouldShowSkillCanvas = false;
    }

    public void RefreshMonsterTeamReference()
    {
        if (teamId == "Team 1")
        {
            // Assigns the same List instance, so changes made through either reference are seen by
            // both until an ordering method replaces monsterTeam.
            monsterTeam = BattleManager.instances.allMonsterTeam1;
        }

        if (teamId == "Team 2")
        {
            monsterTeam = BattleManager.instances.allMonsterTeam2;
        }
    }
}
