/*
 * Picks a skill and its targets for an AI-controlled monster on Team 2, and replaces that team's
 * fainted monsters. AISkillChoose first looks for a skill tied to the monster's HP band, and
 * otherwise draws a random skill. It then draws one AI target type from that skill and routes to
 * BattleTurnChoose by the skill's target type. ReAssignNBMonTarget wraps this with a cleared skill
 * list and one retry. AINBMonSwitchingLogic queues a replacement on the fainted monster, and
 * CheckServerMode reads that queued switch back, notifies the PlayFab cloud function when a
 * PlayFab entity is logged in, and schedules ReplaceFaintedNBMon.
 */
using PlayFab;
using PlayFab.CloudScriptModels;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

/// <summary>
/// Battle AI Manager is a person that will choose skill for Enemy NBMon
/// </summary>
public class BattleAIManager : MonoBehaviour
{
    // Placeholder for Variable the NBMonOnScreen Ref
    public static BattleAIManager instances;
    /// <summary>
    /// Passed to every BattleTurnChoose call and compared as text in OneTargetLogic, where
    /// team-mate and enemy picks only happen for exactly "Team 2".
    /// </summary>
    public string thisTeam = "Team 2";
    public NBMonOnScreen nBMonOnScreen;
    /// <summary>
    /// Holds the last skill picked by AISkillChoose, and keeps it even when that method returns
    /// before selecting targets.
    /// </summary>
    public SkillsDataBase.SkillInfo skillChosen;
    /// <summary>
    /// Skill lookups in this class go through BattleManager.instances.skillDatabase rather than
    /// this field.
    /// </summary>
    public SkillsDataBase skillsDatabase;

    // Randomize no of skill base on skill info random list count
    int Randomizer;

    private void OnEnable()
    {
        // The static reference points at whichever instance was enabled most recently.
        instances = this; // Calling Self
    }

    /// <summary>
    /// This Method will choose skill base on parameter given
    /// </summary>
    /// <param name="monsterOnScreen">The NBMon On Screen that will Summon the skill</param>
    public void AISkillChoose(NBMonOnScreen monsterOnScreen)
    {
        nBMonOnScreen = monsterOnScreen;
        // Stays true unless an HP band matches, and then decides whether the random fallback below
        // runs.
        bool IsHpBarCheckNotRunning = true; //Check if HP BAR is not running

        //We check here if player data on "This Monster" (Data on the right side is true)
        if (monsterOnScreen.monsterBridge.ThisMonsterData().selectSkillsByHP == true)
        {
            //Setting-up HP Percentage calculation
            float CurrentHPPercentage = (float)monsterOnScreen.monsterBridge.ThisMonsterData().hp / (float)monsterOnScreen.monsterBridge.ThisMonsterData().maxHp * 100.0f;

            // Example: hp 30 of maxHp 120 gives 25 percent. Bands are checked in list order, and
            // the first band whose range contains the percentage wins because of the break.
            foreach (NBMonDataSave.SkillByHP skill in monsterOnScreen.monsterBridge.ThisMonsterData().setSkillByHPBoundaries)
            {
                // The upper bound is inclusive and the lower bound exclusive: with lower-than 50
                // and bigger-than 20, percentages of 25 and of exactly 50 match, but exactly 20
                // does not.
                if (CurrentHPPercentage <= skill.HPHasToBeLowerThan && CurrentHPPercentage > skill.HPHasToBeBiggerThan)
                {
                    skillChosen = BattleManager.instances.skillDatabase.FindSkill(skill.SkillName);
                    IsHpBarCheckNotRunning = false;
                    break;
                }
            }
        }

        if (IsHpBarCheckNotRunning == true)
        {
            // Random.Range with int bounds excludes the upper bound, so the index lands in 0 to
            // Count - 1 of skillList.
            Randomizer = UnityEngine.Random.Range(0, monsterOnScreen.monsterBridge.ThisMonsterData().skillList.Count); // As will Find Stats
            skillChosen = BattleManager.instances.skillDatabase.FindSkill(monsterOnScreen.monsterBridge.ThisMonsterData().skillList[Randomizer]); //Skill Database information
            Debug.Log("Is this code triggered?" + monsterOnScreen);
        }
        else
        {
            Debug.Log("This code is not triggered!");
        }

        // One AI target type is drawn at random from the chosen skill's list, although only the
        // SelectedOne branch below uses it.
        int aiTargetRandom = UnityEngine.Random.Range(0, skillChosen.aiTargetType.Count);
        SkillsDataBase.AITargetType thisAITarget = skillChosen.aiTargetType[aiTargetRandom];

        // With no Team 1 monsters left, the method stops after the skill is chosen, so no targets
        // are selected on this call.
        if (BattleManager.instances.allMonsterTeam1.Count == 0)
        {
            return;
        }

        // Only these four target types lead to a selection; any other value leaves targets
        // unselected.
        if (skillChosen.targetType == SkillsDataBase.TargetType.SelectedOne)
        {
            OneTargetLogic(monsterOnScreen, thisAITarget);
            Debug.Log("One Target Logic");
        }
        else if (skillChosen.targetType == SkillsDataBase.TargetType.AllEnemy)
        {
            // For group target types, BattleTurnChoose makes the selection from the caster and
            // team name alone.
            BattleTurnChoose.instances.SelectAllEnemy(monsterOnScreen, thisTeam);
            Debug.Log("Select All Enemy Logic");
        }
        else if (skillChosen.targetType == SkillsDataBase.TargetType.All)
        {
            BattleTurnChoose.instances.SelectAllMonster(monsterOnScreen, thisTeam);
            Debug.Log("Select All Monster Logic");
        }
        else if (skillChosen.targetType == SkillsDataBase.TargetType.EveryoneExceptMe)
        {
            BattleTurnChoose.instances.SelectAllMonsterExceptSelected(monsterOnScreen, thisTeam);
            Debug.Log("Select All Monster Except Selected Logic");
        }
    }

    /// <summary>
    /// Rebuilds an AI monster's action for this turn from scratch.
    /// </summary>
    public void ReAssignNBMonTarget(NBMonOnScreen monsterOnScreen)
    {
        Debug.Log("Reassign AI Controlled NBMon Skills " + monsterOnScreen.monsterBridge.ThisMonsterData().nickName);

        // Clearing first makes the count check below reflect only what this pass added.
        monsterOnScreen.skillThisTurns.Clear();
        AISkillChoose(monsterOnScreen);
            
        // An empty list after choosing, for example when Team 1 is empty and AISkillChoose
        // returned early, triggers exactly one more attempt; the result of that attempt is not
        // checked again.
        if (monsterOnScreen.skillThisTurns.Count == 0)
        {
            Debug.LogError(monsterOnScreen.monsterBridge.ThisMonsterData().nickName + " has Null Skill");
            AISkillChoose(monsterOnScreen);
        }
    }

    /// <summary>
    /// Resolves a single-target skill from the drawn AI target type: ToSelf selects the caster, and
    /// the other two pick a random monster.
    /// </summary>
    public void OneTargetLogic(NBMonOnScreen baseMonster, SkillsDataBase.AITargetType aITargetType)
    {
        if (aITargetType == SkillsDataBase.AITargetType.ToSelf)
        {
            BattleTurnChoose.instances.SelectOneMonster(baseMonster, thisTeam);
           
        }
        else if (aITargetType == SkillsDataBase.AITargetType.ToTeamMate)
        {
            if(thisTeam == "Team 2")
            {
                // The team-mate pick draws from all of Team 2, so the caster itself can be drawn.
                NBMonOnScreen eksekusitarget = BattleManager.instances.allMonsterTeam2[UnityEngine.Random.Range(0, BattleManager.instances.allMonsterTeam2.Count)];
                BattleTurnChoose.instances.SelectOneMonster(eksekusitarget, thisTeam);
            }
           
        }
        else if (aITargetType == SkillsDataBase.AITargetType.ToEnemy && thisTeam == "Team 2")
        {
            // The enemy pick is uniform over Team 1; AISkillChoose has already returned when Team
            // 1 is empty.
            NBMonOnScreen eksekusitarget = BattleManager.instances.allMonsterTeam1[UnityEngine.Random.Range(0, BattleManager.instances.allMonsterTeam1.Count)];
            BattleTurnChoose.instances.SelectOneMonster(eksekusitarget, thisTeam);
        }
    }

    /// <summary>
    /// Chooses a replacement for a fainted Team 2 monster. It takes the first entry in the enemy
    /// team list that has a different uniqueId, is not fainted and is not already on the field.
    /// </summary>
    public void AINBMonSwitchingLogic(NBMonOnScreen thisFaintedNBMon)
    {
            List<NBMonDataSave> switchingTarget = MockReferenceManager.instances.enemyPlayerTeam.teamList;

            // The fainted monster's slot serves both as the target slot and as the loop index of
            // the switch.
            int moveThisIntTeamSwitch = thisFaintedNBMon.indexLocation;
            // The switch state is written onto the second turn player.
            var AIComputer = BattleTurnManager.instances.TurnPlayer2;
            NBMonDataSave newMonsterToSwitchIn = null;

            for (int i = 0; i < switchingTarget.Count; i++)
        {
                if (thisFaintedNBMon.monsterBridge.ThisMonsterData().uniqueId != switchingTarget[i].uniqueId && switchingTarget[i].fainted == false) //If this Uniq ID is not the same as on AI Switching
                {
                    bool alreadyOnField = false;

                    // The on-field check compares the data objects with ==, not by uniqueId, and
                    // scans all of Team 2 without stopping at a match.
                    foreach (NBMonOnScreen BaseMonsterScreen in BattleManager.instances.allMonsterTeam2)
                    {
                        Debug.Log(BaseMonsterScreen.monsterBridge.ThisMonsterData().uniqueId + "/" + switchingTarget[i].uniqueId);

                        if (BaseMonsterScreen.monsterBridge.ThisMonsterData() == switchingTarget[i])
                        {
                            alreadyOnField = true;
                        }
                    }

                    if (alreadyOnField == false)
                    {
                        Debug.Log("Test Debug! Iteration no: " + i);
                        newMonsterToSwitchIn = switchingTarget[i];

                        AIComputer.selectedMonsterToSwitch = new BattleTurnPlayer.SwitchMonster()
                        {
                            removeMonster = thisFaintedNBMon,
                            switchMonsterTeamLocation = moveThisIntTeamSwitch,
                            team = "Team 2",
                            loopIndex = moveThisIntTeamSwitch,
                            TriggerSwitchMonster = true,
                            enterMonsterData = newMonsterToSwitchIn
                        };

                        thisFaintedNBMon.AddSwitchMonsterInput(AIComputer.selectedMonsterToSwitch);
                        // Records the team list index in disableSwitchIndexList, for example 2
                        // when the third entry is chosen.
                        AIComputer.disableSwitchIndexList.Add(i);
                        // The fainted monster's index in allMonsterTeam2 lets CheckServerMode read
                        // back the switch that was just queued on it.
                        CheckServerMode(BattleManager.instances.allMonsterTeam2.IndexOf(thisFaintedNBMon));
                        if (newMonsterToSwitchIn != null)
                        {
                            return;
                        }
                    }

                }
        }

        // Reached only when no candidate was found: the fainted monster is destroyed after 0.5 s
        // and the next skill check starts after 1 s, both as coroutines on this object.
        if (newMonsterToSwitchIn == null)
        {
            Debug.Log("Trainer " + thisFaintedNBMon.owner + " unable to switch! Destroy " + thisFaintedNBMon.monsterBridge.ThisMonsterData().nickName + "!");
            StartCoroutine(thisFaintedNBMon.DestroyThisNBMon_WildBattle(0.5f));
            StartCoroutine(ActionLogic.instances.CheckNextSkill(1f, false));
        }
    }

    /// <summary>
    /// Carries out the queued switch for the Team 2 monster at the given index, and first notifies
    /// the cloud function when a player is logged in to PlayFab.
    /// </summary>
    private void CheckServerMode(int ThisFaintedNBMon_IndexLocation)
    {
        // A non-empty PlayFab entity id counts as server mode; without one, the switch happens
        // only locally.
        bool isRunningServerMode = !string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId);

        // Both monsters are read back from the switch queued on that monster, so the switch has to
        // be queued before this call.
        NBMonOnScreen MonsterToBeChanged = BattleManager.instances.allMonsterTeam2[ThisFaintedNBMon_IndexLocation].switchMonstersThisTurn.removeMonster;
        NBMonDataSave NewMonsterToSwitch = BattleManager.instances.allMonsterTeam2[ThisFaintedNBMon_IndexLocation].switchMonstersThisTurn.enterMonsterData;

        if (isRunningServerMode == true)
        {
            Debug.Log(string.Format("Is ServerMode? {0}, Monster Switching {1}, Monster that will be Switched {2}", isRunningServerMode, 
                NewMonsterToSwitch.nickName, MonsterToBeChanged.monsterBridge.ThisMonsterData().nickName));

            // The switch is sent as JSON holding the entering and leaving monsters' uniqueIds plus
            // the team, under the SwitchInput parameter.
            var SwitchingStats = new BattleMenuInputSwitchCanvas.NBMonSwitchingInput();
            SwitchingStats.MonsterUniqueID_Switch = NewMonsterToSwitch.uniqueId;
            SwitchingStats.MonsterUniqueID_TargetSwitched = MonsterToBeChanged.monsterBridge.ThisMonsterData().uniqueId;
            SwitchingStats.TeamCredential = "Team 2";

            var monsterSwitchInformation = JsonConvert.SerializeObject(SwitchingStats);
            Debug.Log(monsterSwitchInformation);

            PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
            {
                Entity = new PlayFab.CloudScriptModels.EntityKey()
                {
                    Id = PlayFabSettings.staticPlayer.EntityId, //Get this from when you logged in,
                    Type = PlayFabSettings.staticPlayer.EntityType, //Get this from when you logged in
                },
                FunctionName = "NBMonSwitching", //Name of the cloudscript function
                FunctionParameter = new Dictionary<string, object>()
                {
                    { "SwitchInput", monsterSwitchInformation}
                },
                GeneratePlayStreamEvent = false

            }, result =>
            {
                // The replacement waits for the cloud function; on error it goes ahead as offline,
                // so the fainted monster does not stay in place with its switch queued.
                StartCoroutine(ReplaceFaintedNBMon(1f, MonsterToBeChanged, NewMonsterToSwitch));
            }, error =>
            {
                Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
                StartCoroutine(ReplaceFaintedNBMon(1f, MonsterToBeChanged, NewMonsterToSwitch));
            });
        }
        else
        {
            // Offline, the replacement waits 2 s instead of the 1 s used after the cloud call.
            StartCoroutine(ReplaceFaintedNBMon(2f, MonsterToBeChanged, NewMonsterToSwitch));
        }
    }

    IEnumerator ReplaceFaintedNBMon(float time, NBMonOnScreen MonsterToBeChanged, NBMonDataSave NewMonsterToSwitch)
    {
        // WaitForSeconds uses scaled time, so the delay stretches or stalls with Time.timeScale.
        yield return new WaitForSeconds(time);
        BattleTeamManager.instances.ReplaceNBMonPlayer2(MonsterToBeChanged, NewMonsterToSwitch);
    }
}
