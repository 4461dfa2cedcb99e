using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
using MoreMountains.Feedbacks;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Drives one monster's action: TriggerAction waits briefly, CheckTheActionOfThisMonster runs the
/// chosen move or switch, the attack coroutines follow, and CheckNextSkill hands control back to
/// BattleManager for the next turn.
/// </summary>
public class ActionLogic : MonoBehaviour
{
    [Header("Action Logic Components")]
    public static ActionLogic instances;

    bool waitingForSkillAnimation;
    int currentSkillNumber;
    NBMonOnScreen currentMonster;

    [Header("Check Next Skill Timer")]
    public float CheckNextSkillTimer = 2f;

    [Header("NBMon Death Count Variable")]
    public bool MonsterDied;
    public int PlayerOneMonsterDiedCount;
    public int PlayerTwoMonsterDiedCount;

    [Header("Animation Timer and Camera Logic Script")]
    public BattleCameraLogic BattleCameraLogic;
    public float MovementSpeedTimer = 1.5f;
    public float AttackTimer = 1f;
    public float SpecialAttackCastingTimer = 2f;

    [Header("Camera Shaking Feedbacks")]
    public MMFeedbacks CameraShakerFeedbacks;

    [Header("Special Attack Casting GFX")]
    public GameObject SpecialAttackCastingGFX;
    
    public bool IsOnlineMode;

    private void OnEnable()
    {
        // Set on enable, not in Awake, so the last enabled ActionLogic becomes the shared
        // instance.
        instances = this;
    }

    #region Battle Action Execution

    /// <summary>
    /// This function is responsible for linking the given monster to currentMonster variable
    /// used for stopping the queue for regular skill since it has animation period
    /// </summary>
    public void TriggerAction(NBMonOnScreen monster)
    {
        if (monster != null) //monster not null
        {
            // Runs before the monster is marked as moved and the queue is paused, so the
            // player-side checks still see the state from before this action.
            BattleTurnManager.instances.TurnPlayer1.CheckWhichNBMonIsCorrect();
            monster.hasMovedThisTurn = true;
            // Pauses the battle queue until this action has played; BattleManager must not advance
            // while the animations and coroutines run.
            BattleManager.instances.canContinue = false;
            currentMonster = monster;
            if (monster.team == "Team 2")
            {
                if (BattleManager.instances.battleAI)
                {
                    // Only an AI-controlled Team 2 monster picks its target again at action time,
                    // because its earlier target may have fainted or been swapped out.
                    BattleAIManager.instances.ReAssignNBMonTarget(monster);
                }
            }
            StartCoroutine(AllowAction(0.5f)); //stop the queue for 0.5f
        }
        else //monster is null but the code executing anyway
        {
            // A null monster still calls CheckNextSkill, so the battle keeps moving instead of
            // stalling with the queue paused.
            StartCoroutine(CheckNextSkill(0.5f));
        }
    }

    IEnumerator AllowAction(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The flag lets CheckTheActionOfThisMonster run only once per call; it clears the flag
        // straight away.
        waitingForSkillAnimation = true;
        CheckTheActionOfThisMonster();
        // Reset after the action has started; ExecutionLogic reads
        // skillThisTurns[currentSkillNumber] first, so the index must hold the right value before
        // this coroutine starts.
        currentSkillNumber = 0;
    }

    /// <summary>
    /// This function is used for executing skills input from every monster in the battle.
    /// this following function will be executed: TriggerAction() -> AllowAction() -> CheckTheActionOfThisMonster()
    /// </summary>
    public void CheckTheActionOfThisMonster()
    {
        if (waitingForSkillAnimation) //this function was activated by AllowAction()
        {
            waitingForSkillAnimation = false;
            // A Team 1 switch counts only when the head of the turn order is a Team 1 monster;
            // otherwise a monster with no skill does nothing here.
            if (currentMonster.skillThisTurns.Count > 0 ||
                (BattleTurnManager.instances.TurnPlayer1.disableSwitchIndexList.Count != 0 && BattleManager.instances.allMonsterOrder[0].team == "Team 1")) //if the monster have skill and/or if it is chosen to switch monster
            {
                ExecutionLogic(); //execute the execution logic script
            }
            else //if the monster dont have a skill choices and didnt meant to switch monster
            {
                // A Team 1 monster waits here for the player's input, which moves the queue on;
                // any other monster has nothing to do, so the next check is queued.
                if (currentMonster.team != "Team 1")
                {
                    StartCoroutine(CheckNextSkill(0.5f));
                }
                return;
            }

            //Loop the monster input turn for team 1. this is done to prepare for the next monster input turn.
            if (currentMonster.team == "Team 1")
            {
                // Moves the player's input slot forward only after Team 1 has acted, so the next
                // input goes to the next Team 1 monster.
                BattleTurnManager.instances.TurnPlayer1LoopLogic();
            }
        }
    }
    
    /// <summary>
    /// this function is only executed upon when the monster is chosen to do a move or switch a monster
    /// </summary>
    void ExecutionLogic()
    {
        if (BattleManager.instances.battleAI)
        {
            // With the AI on and Team 1 already empty, a Team 2 action has no targets, so it is
            // dropped.
            if (BattleManager.instances.allMonsterTeam1.Count == 0 && BattleManager.instances.allMonsterOrder[0].team == "Team 2") //if the other team all get wiped out
            {
                return;
            }
        }

        NBMonOnScreen.SkillThisTurn move = null;

        #region decide the move that was chosen
        if (currentMonster.skillThisTurns.Count != 0) //if the chosen monster is doing a move
        {
            // currentSkillNumber indexes into skillThisTurns, so it must stay below Count here.
            move = currentMonster.skillThisTurns[currentSkillNumber]; //get current monster and see if it has enough energy

            //the AI monster does not have enough energy for this move
            if (currentMonster.monsterBridge.ThisMonsterData().energy < move.skillData.energyRequired && currentMonster.team == "Team 2" && BattleManager.instances.battleAI)
            {
                //NBMon will be pondering right now
                BattleManager.instances.WaitFunction();
                // When the AI cannot afford its move, BattleManager.WaitFunction runs instead and
                // no energy is spent; this check only covers the AI side.
                return;
            }
        }

        //monster is switching
        BattleTurnPlayer.SwitchMonster monsterSwitch = currentMonster.switchMonstersThisTurn;
        // Logs at error level on every action, even when no switch is set.
        Debug.LogError(monsterSwitch);

        //display debug message
        if (null != monsterSwitch)
        {
            Debug.Log(currentMonster.monsterBridge.ThisMonsterData().nickName + "Switching Mode " +
                      monsterSwitch.enterMonsterData.nickName);
        }
        #endregion

        #region status affected monsters
        //monsters being affected by status handling
        StatusEffectLogic.instances.StatusEffectLogicDuringAttackTurn(currentMonster);
        // A status effect that blocks attacks stops a move but not a switch. The flag is cleared
        // after the next check is queued so it does not carry over to the next monster.
        if (StatusEffectLogic.instances.CannotAttack && monsterSwitch == null)
        {
            StartCoroutine(CheckNextSkill(0.5f));
            StatusEffectLogic.instances.CannotAttack = false;
            return;
        }
        #endregion

        #region do move
        if (null != move) //if this monster is doing a move
        {
            if (currentMonster.skillThisTurns.Count > 0) //if this monster is doing a move
            {
                // Online, the server works out the attack, so local energy use, passives and
                // status effects are skipped and resumed from the cloud reply.
                if (IsOnlineMode) //execute the PlayFab Server Script only in Online Mode.
                {
                    UseSkillOnlineMode(move);
                    return;
                }
                //comsume the energy as requires by the skill
                currentMonster.monsterBridge.ConsumeEnergy(move.skillData);

                //setup the text description
                BattleCanvasManager.instances.movementDescription.text = BattleDescriptionManager.instance.UseSkillDescription(currentMonster, move);

                //If the skill that this monster use is a damaging skill
                if (move.skillData.actionType == SkillsDataBase.ActionType.Damage)
                {
                    //normal attack
                    if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.NormalAttack)
                    {
                        // Passing null for the server data makes the skill resolve locally further
                        // down the chain.
                        MoveToTarget(currentMonster, move, null);
                    }
                    //special attack
                    if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.SpecialAttack)
                    {
                        //Special Attack Casting Animation
                        StartCoroutine(DoSpecialAttackCastingAnimation(currentMonster, move));
                    }
                }
                //If the skill that this monster use is a recovery skill
                if (move.skillData.actionType == SkillsDataBase.ActionType.StatsRecovery)
                {
                    // Recovery skills use the same casting animation as special attacks before
                    // moving on.
                    StartCoroutine(DoSpecialAttackCastingAnimation(currentMonster, move));
                }
            }

        }
        #endregion

        #region switch monster
        else if (monsterSwitch != null)
        {
            if (monsterSwitch.TriggerSwitchMonster)
            {
                // Swaps the monster at once, with no attack animation; the input menu is hidden
                // and the message menu shown.
                BattleTeamManager.instances.ReplaceNBMon(monsterSwitch.removeMonster, monsterSwitch.enterMonsterData);
                
                BattleCanvasManager.instances.InputMenuSetActive(false);
                BattleCanvasManager.instances.MessageMenuSetActive(true);
            }
        }
        #endregion
    }

    /// <summary>
    /// This is the start of the code to use a skill online.
    /// </summary>
    /// <param name="move"></param>
    void UseSkillOnlineMode(NBMonOnScreen.SkillThisTurn move)
    {
        BattleCanvasManager.instances.movementDescription.text = "Loading Connection ...";
        
        // Sent to the "AttackLogic" cloud function as JSON in "UnityDataInput", together with the
        // NPC and boss flags.
        DataFromUnity dataToAzure = new DataFromUnity();

        //Find the current NBMon Attacker Unique ID. This will be used to find one NBMon on the server.
        dataToAzure.AttackerMonsterUniqueID = currentMonster.monsterBridge.ThisMonsterData().uniqueId;

        //Find the skill slot for that move.
        dataToAzure.SkillSlot = currentMonster.monsterBridge.ThisMonsterData().
            FindSkillSlotNumber(currentMonster.skillThisTurns[0].skillData.skillName);

        //Find the Target NBMon Unique ID.
        foreach (var item in currentMonster.skillThisTurns[0].targetMonster)
        {
            dataToAzure.TargetUniqueIDs.Add(item.monsterBridge.ThisMonsterData().uniqueId);
        }

        string inputData_ToJson = JsonConvert.SerializeObject(dataToAzure);

        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "AttackLogic", // Name of the cloud script beining executed
            FunctionParameter = new Dictionary<string, object>(){{"UnityDataInput", inputData_ToJson}, {"IsNPCBattle", BattleManager.instances.isNPCBattle}, {"IsBossBattle", MockReferenceManager.instances.enemyPlayerTeam.isBoss}}, // Pass the Unity data into "UnityDataInput" variable.
            GeneratePlayStreamEvent = false,
        };

        // On failure the attack is dropped and the next check is queued, so the battle goes on.
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            Debug.Log(string.Format("Result: {0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));
            
            string outputData_FromJson = result.FunctionResult.ToString();

            DataSendToUnity DataFromAzure = new DataSendToUnity();

            // The new instance built above is replaced by the deserialized reply.
            DataFromAzure = JsonConvert.DeserializeObject<DataSendToUnity>(outputData_FromJson);

            ProcessAzureDataBeforeAttacking(move, DataFromAzure);
        }, error =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            StartCoroutine(CheckNextSkill(0.5f));
        });
    }

    /// <summary>
    /// Reloads both teams from PlayFab user data so the local data matches what the server changed
    /// before the attack plays.
    /// </summary>
    void ProcessAzureDataBeforeAttacking(NBMonOnScreen.SkillThisTurn move, DataSendToUnity DataFromAzure)
    {
        //Get the data from the databse first. Fetch the chosen team 
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), 
            result => 
            {
                // A missing key leaves that team's local list as it was.
                if (result.Data.ContainsKey("CurrentPlayerTeam"))
                {
                    BattleManager.instances.PlayerTeam.GetComponent<TeamManager>().
                    teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
                }

                if (result.Data.ContainsKey("EnemyTeam"))
                {
                    BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().
                    teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["EnemyTeam"].Value);
                }

                // Set here as well because the description showed "Loading Connection ..." while
                // waiting for the server.
                BattleCanvasManager.instances.movementDescription.text = BattleDescriptionManager.instance.UseSkillDescription(currentMonster, move);

                //If the skill that this monster use is a damaging skill
                if (move.skillData.actionType == SkillsDataBase.ActionType.Damage)
                {
                    //normal attack
                    if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.NormalAttack)
                    {
                        MoveToTarget(currentMonster, move, DataFromAzure);
                    }
                    //special attack
                    if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.SpecialAttack)
                    {
                        //Special Attack Casting Animation
                        StartCoroutine(DoSpecialAttackCastingAnimation(currentMonster, move, DataFromAzure));
                    }
                }
                //If the skill that this monster use is a recovery skill
                if (move.skillData.actionType == SkillsDataBase.ActionType.StatsRecovery)
                {
                    StartCoroutine(DoSpecialAttackCastingAnimation(currentMonster, move, DataFromAzure));
                }
            }, 
            error =>
            {
                // Without the teams the attack does not play; the next check is queued instead.
                Debug.LogError(error.GenerateErrorReport());
                StartCoroutine(CheckNextSkill(0.5f));
            }
        );
    }

    /// <summary>
    /// This function is executed upon using a special attack or a recovery skill
    /// </summary>
    /// <returns></returns>
    IEnumerator DoSpecialAttackCastingAnimation(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move, DataSendToUnity dataFromAzure = null)
    {
        //camera for casting
        BattleCameraLogic.CastingCameraLogicFunction(currentMonster);
        //instantiate SpecialAttackCastingGFX
        GameObject castingGFX = Instantiate(SpecialAttackCastingGFX, currentMonster.monsterBridge.transform);
        // Scaled down to a tenth because it is parented to the monster's transform.
        castingGFX.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Destroy(castingGFX, SpecialAttackCastingTimer);
        //rotate the monster to where the target is
        if (move.skillData.targetType == SkillsDataBase.TargetType.SelectedOne)
        {
            SpecialAttackRotate(currentMonster, move);
        }
        BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 7); //Special Attack Casting Animation
        //Change the shader on the other part of the battle
        BattleManager.instances.AzureVolume.SpecialAttackCastingShader(SpecialAttackCastingTimer + MovementSpeedTimer + AttackTimer);
        //wait until SpecialAttackCasting Timer ended
        yield return new WaitForSeconds(SpecialAttackCastingTimer);

        MoveToTarget(currentMonster, move, dataFromAzure);
    }

    
    /// <summary>
    /// Rotate the current monster on y axis to look at the target monster
    /// </summary>
    /// <param name="currentMonster"></param>
    void SpecialAttackRotate(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move)
    {
        // Atan2(dx, dz) gives the yaw from the target to the attacker. Team 1 adds 180 to turn it
        // around, so those monsters face their target.
        float AngleToMonster = Mathf.Rad2Deg * (Mathf.Atan2(currentMonster.monsterBridge.transform.position.x - move.targetMonster[0].monsterBridge.transform.position.x, currentMonster.monsterBridge.transform.position.z - move.targetMonster[0].monsterBridge.transform.position.z));
        if (currentMonster.team == "Team 1")
        {
            AngleToMonster = AngleToMonster + 180;
        }
        // Turns only for a single target other than itself; with several targets or self-targeting
        // the monster does not turn.
        if (!move.targetMonster.Contains(currentMonster) && move.targetMonster.Count == 1)
        {
            currentMonster.monsterBridge.transform.DOLocalRotate(new Vector3(0, AngleToMonster, 0), 0.4f);
        }
    }

    void PhysicalAttackRotate(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move)
    {
        // Same as SpecialAttackRotate, but aims at the target's attacked-position marker, where a
        // normal attack moves to.
        float AngleToMonster = Mathf.Rad2Deg * (Mathf.Atan2(currentMonster.monsterBridge.transform.position.x - move.targetMonster[0].thisNBMonAttackedPosition.transform.position.x, currentMonster.monsterBridge.transform.position.z - move.targetMonster[0].thisNBMonAttackedPosition.transform.position.z));
        if (currentMonster.team == "Team 1")
        {
            AngleToMonster = AngleToMonster + 180;
        }
        if (!move.targetMonster.Contains(currentMonster) && move.targetMonster.Count == 1)
        {
            currentMonster.monsterBridge.transform.DOLocalRotate(new Vector3(0, AngleToMonster, 0), 0.2f);
        }
    }

    void RotateBackToOriginalRotation(NBMonOnScreen currentMonster)
    {
        currentMonster.monsterBridge.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f);
    }

    /// <summary>
    /// This function do anything on the BattleScene before actually using the skill
    /// </summary>
    /// <param name="currentMonster"></param>
    /// <param name="move"></param>
    public void MoveToTarget(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move, DataSendToUnity dataFromAzure = null)
    {
        BattleCameraLogic.BattleCameraLogicFunction(currentMonster, move);

        if (move.skillData.targetType == SkillsDataBase.TargetType.SelectedOne)
        {
            if (move.skillData.actionType == SkillsDataBase.ActionType.Damage)  //damaging skill
            {
                if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.NormalAttack)  //normal attack skill
                {
                    PhysicalAttackRotate(currentMonster, move);

                    BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 2); //Fast Attack Animation
                    // Normal attacks move onto the target's attacked-position marker over
                    // MovementSpeedTimer; WaitingForTheCurrentTurnNBMonToFinishItsMove waits for
                    // the same time.
                    currentMonster.monsterBridge.transform.DOMove(move.targetMonster[0].thisNBMonAttackedPosition.transform.position, MovementSpeedTimer);
                }
                if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.SpecialAttack)  //special attack skill
                {
                    BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 11);
                }
            }
            if (move.skillData.actionType == SkillsDataBase.ActionType.StatsRecovery)  //recovery skill
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 11);
            }
        }

        // Non-selective skills (area or self) always play animation 11 and do not move or turn.
        if (move.skillData.targetType != SkillsDataBase.TargetType.SelectedOne)
        {
            //Animation Jump / Flip
            BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 11);
        }

        StartCoroutine(WaitingForTheCurrentTurnNBMonToFinishItsMove(currentMonster, MovementSpeedTimer, move, dataFromAzure));
    }

    /// <summary>
    /// This function is only executed upon using any skill
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitingForTheCurrentTurnNBMonToFinishItsMove(NBMonOnScreen currentMonster, float time, NBMonOnScreen.SkillThisTurn move, DataSendToUnity dataFromAzure)
    {
        // Only normal attacks need to wait for the move to finish; special and recovery skills
        // already waited during casting.
        if (move.skillData.actionType == SkillsDataBase.ActionType.StatsRecovery ||
            move.skillData.techniqueType == SkillsDataBase.TechniqueType.SpecialAttack)  
        {
            time = 0;
        }

        yield return new WaitForSeconds(time);

        if (move.skillData.targetType == SkillsDataBase.TargetType.SelectedOne &&
            move.skillData.techniqueType == SkillsDataBase.TechniqueType.NormalAttack &&
            move.skillData.actionType == SkillsDataBase.ActionType.Damage)  //if the skill is a normal damaging attack on a selected target
        {
            // The monster has arrived next to the target, so it turns again toward the target
            // itself.
            SpecialAttackRotate(currentMonster, move);
            BattleAnimatorManager.instance.PlayNBMonAnimation(currentMonster.monsterBridge.monsterAnimator, 7);
        }

        //start the skill
        StartCoroutine(SpawnGFXOnAllTargetMonster(AttackTimer, currentMonster, move, dataFromAzure));
    }

    /// <summary>
    /// This function applies the skill on every target monster
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnGFXOnAllTargetMonster(float waitTime, NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move, DataSendToUnity dataFromAzure)
    {
        //display the skill description again in case if there is any dead monster before this monster
        if (BattleCanvasManager.instances.movementDescription.text != BattleDescriptionManager.instance.UseSkillDescription(currentMonster, move))
        {
            BattleCanvasManager.instances.movementDescription.text = BattleDescriptionManager.instance.UseSkillDescription(currentMonster, move);
        }

        yield return new WaitForSeconds(waitTime);

        //clear the skill description
        BattleCanvasManager.instances.movementDescription.text = String.Empty;

        if (dataFromAzure == null)
        {
            // Passives, instant status effects, self effects and temporary-stat resets run only in
            // local play; online, the server reply already holds the results.
            PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.ActionBefore, PassiveDatabase.TargetType.originalMonster, this.currentMonster, null, move.skillData);
            PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.ActionBefore, PassiveDatabase.TargetType.originalMonster, this.currentMonster, null, move.skillData);
        }

        foreach (NBMonOnScreen thisNBMonOnScreen in move.targetMonster)
        {
            // Targets can be destroyed before this runs, so null entries are skipped.
            if (this.currentMonster != null && thisNBMonOnScreen != null)
            {
                thisNBMonOnScreen.monsterBridge.ApplySkill(move.skillData, currentMonster, thisNBMonOnScreen, dataFromAzure);
                
                if (dataFromAzure == null)
                {
                    StatusEffectLogic.instances.ApplyStatusEffectImmediately(thisNBMonOnScreen);
                }

                CreateGFX(move.skillData, thisNBMonOnScreen.monsterBridge.gameObject);
                BattleCanvasManager.instances.UpdateAllMonsterLabel();

                // Checked after each target, so a death grants experience in the same pass.
                CheckTargetDied(thisNBMonOnScreen, this.currentMonster, dataFromAzure);
            }
        }

        //Camera Shaking
        if (move.skillData.actionType == SkillsDataBase.ActionType.Damage)
        {
            CameraShakerFeedbacks.PlayFeedbacks();
        }
        
        if (dataFromAzure == null)
        {
            if (move.skillData.statusEffectListSelf.Count > 0)
            {
                currentMonster.monsterBridge.ApplyStatusEffect(move.skillData.statusEffectListSelf);
            }

            if (move.skillData.removeStatusEffectListSelf.Count > 0)
            {
                currentMonster.monsterBridge.RemoveStatusEffect(move.skillData.removeStatusEffectListSelf);
            }
            
            foreach (var NBMon in BattleManager.instances.allMonsterOnScreens)
            {
                // Temporary stats last for one action only and are cleared on every monster on
                // screen.
                NBMon.monsterBridge.ThisMonsterData().ResetsTemporaryStats();
            }
        }
        
        // When a target died, the death flow takes over the next step; queuing CheckNextSkill here
        // too would run two actions at once.
        if (MonsterDied == false)
        {
            StartCoroutine(CheckNextSkill(1));
        }

        yield return new WaitForSeconds(AttackTimer);

        //move back monster to its spawn position
        RotateBackToOriginalRotation(currentMonster);
        // Only tweens back when the monster moved from its highlight spot, as a normal attack
        // does.
        if (currentMonster.monsterBridge.transform.position != currentMonster.highlightObject.transform.position)
        {
            currentMonster.monsterBridge.transform.DOMove(currentMonster.highlightObject.transform.position, 0.1f);
        }

        StartCoroutine(ResetAnimator());
    }

    public IEnumerator ResetAnimator()
    {
        yield return new WaitForSeconds(1);

        // Skips the idle reset once the battle is over, so end-of-battle animations are not cut
        // short.
        if (!BattleManager.instances.onBattleFinished)
        {
            ResetAllMonsterAnimatorState();
        }
    }

    public IEnumerator CheckNextSkill(float waitTime, bool waitTimeNecessary = false)
    {
        // Cleared first so the next action begins with no death recorded.
        MonsterDied = false;

        yield return new WaitForSeconds(waitTime);

        // After a death or item use currentMonster may be null, so the head of the turn order is
        // used instead.
        if (currentMonster == null)
        {
            currentMonster = BattleManager.instances.allMonsterOrder[0];
        }
    
        if (currentMonster.skillThisTurns.Count < currentSkillNumber) 
        {
            Debug.Log("Code 1: Check Skill Number");

            waitingForSkillAnimation = true; //stop the queue coroutine again
            CheckTheActionOfThisMonster(); //execute the skill
            currentSkillNumber++; 
        }
        
        else 
        {
            Debug.Log("Code 2: Do Monster Move");

            if (BattleManager.instances.allMonsterOrder.Count > 0)
            {
                BattleManager.instances.CheckConditionBeforeTheNextTurn();
            }
        }
        
    }

    public void ResetAllMonsterAnimatorState()
    {
        foreach (var Nbmon in BattleManager.instances.allMonsterOnScreens)
        {
            // Fainted monsters (hp 0) keep their current animation and are not reset to idle.
            if (Nbmon.monsterBridge.ThisMonsterData().hp != 0)
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(Nbmon.monsterBridge.monsterAnimator, 0);
            }
        }
    }

    void CheckTargetDied(NBMonOnScreen monsterDied, NBMonOnScreen theKiller, DataSendToUnity dataFromAzure)
    {
        if (monsterDied.monsterBridge.ThisMonsterData().hp <= 0)
        {
            if (dataFromAzure != null) //if this is an online battle
            {
                if (monsterDied.team == "Team 2" && !MockReferenceManager.instances.enemyPlayerTeam.isHuman) //only give out Exp if Team 2 is not human
                {
                    // Online, experience comes from the server reply for the killer only. A killer
                    // missing from EXPDatas makes FindEXPData return null.
                    BattleEXPManager.instances.AddToExpList_Azure(monsterDied, theKiller, FindEXPData(theKiller, dataFromAzure).MonsterGetEXP); //add to the exp list
                }
            } 
            else //if this is a local battle.
            {
                // Locally, every Team 1 monster gets experience for each kill, but only against a
                // non-human opponent.
                if (!MockReferenceManager.instances.enemyPlayerTeam.isHuman)
                {
                    foreach (var monster in BattleManager.instances.allMonsterTeam1)
                    {
                        BattleEXPManager.instances.AddToExpList(monsterDied, monster); //add to the exp list
                    }
                }
            }

            monsterDied.OnDeath(dataFromAzure);
        }
    }

    void CreateGFX(SkillsDataBase.SkillInfo skill, GameObject monsterTransform)
    {
        if (skill.skillGFX != null)
        {
            GameObject solidSkillGFX = Instantiate(skill.skillGFX, monsterTransform.transform.position, Quaternion.identity);
            // Looping particles are turned off on the root and its direct children so the effect
            // stops by itself; deeper children are left looping.
            solidSkillGFX.GetComponent<ParticleSystem>().loop = false;
            foreach (Transform item in solidSkillGFX.transform)
            {
                var ps = item.gameObject.GetComponent<ParticleSystem>();
                if (ps != null)
                {
                    ps.loop = false;
                }
            }
        }
        else
        {
            Debug.Log("The skill gfx is empty");
        }
    }

    public void InsertCurrentMonsterFromItemManager(NBMonOnScreen monster)
    {
        currentMonster = monster;
    }

    public void BossBattleReassignLogic()
    {
        // Applies only to a non-human boss team whose first Team 2 monster is in slot 0.
        if (MockReferenceManager.instances.enemyPlayerTeam.isBoss && BattleManager.instances.allMonsterTeam2[0].indexLocation == 0 && !MockReferenceManager.instances.enemyPlayerTeam.isHuman)
        {
            //Assign new target for the boss
            NBMonOnScreen thisBossMonster = BattleTurnManager.instances.TurnPlayer2.monsterTeam[0];
            BattleAIManager.instances.ReAssignNBMonTarget(thisBossMonster);
        }
    }
    #endregion

    #region Azure Online Mode Code

    /// <summary>
    /// Field names must match the JSON the cloud function expects, because Newtonsoft serializes
    /// them by name.
    /// </summary>
    public class DataFromUnity
    {
        public string AttackerMonsterUniqueID;
        public int SkillSlot;
        public List<string> TargetUniqueIDs = new List<string>();
    }

    /// <summary>
    /// Reply from the cloud function, deserialized by field name.
    /// </summary>
    public class DataSendToUnity
    {
        public string AttackerMonsterUniqueID;
        public List<DamageData> DamageDatas = new List<DamageData>();
        public List<MonsterObtainedEXP> EXPDatas = new List<MonsterObtainedEXP>();
    }

    public class DamageData
    {
        public string DefenderMonsterUniqueID;
        public int Damage;
        public int SPDamage;
        public int EnergyDamage;
        public int EnergySPDamage;
        public bool IsCritical;
        public bool DamageImmune;
        public float ElementalVariable;
        public int TotalHPRecovered;
        public int TotalEnergyRecovered;
        public int HPDrained;
        public int EnergyDrained;
    }

    public class MonsterObtainedEXP
    {
        public string MonsterUniqueID;
        public int MonsterGetEXP;
    }

    public MonsterObtainedEXP FindEXPData(NBMonOnScreen Monster, DataSendToUnity DataFromAzure)
    {
        foreach (var MonsterObtainedEXP in DataFromAzure.EXPDatas)
        {
            if (MonsterObtainedEXP.MonsterUniqueID == Monster.monsterBridge.ThisMonsterData().uniqueId)
            {
                return MonsterObtainedEXP;
            }
        }
        // Returns null when the monster has no entry; callers that read a field from the result
        // will throw.
        return null;
    }

    #endregion
}
