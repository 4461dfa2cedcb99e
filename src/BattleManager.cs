/*
 * Runs a turn-based monster battle in a Unity scene, from setup through the return to the realm.
 * InitializeTheTurnBasedGame reads the enemy team from MockReferenceManager. It then either sets
 * the battle up locally through SetupBattleInClient or hands off to PlayFabAccountManager when a
 * PlayFab entity is logged in. Both paths reach OpeningCutsceneBeforeAllowContinue, which calls
 * TurnStart after a delay. StartNBMonTurn and CheckAllInputReady gather input, DoBattle acts for
 * allMonsterOrder[0], and CheckConditionBeforeTheNextTurn either ends the battle or advances the
 * order. The end path runs OpenBattleEndCanvasLogic, then EXP or EndTheBattle and ReturnToRealm;
 * the static instances field and the flags are shared with other components.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleManager : MonoBehaviour
{
    #region Variables

    #region On Start Set Up Referenes

    public SkillsDataBase skillDatabase;
    public ElementDatabase elementDatabase;
    /// <summary>
    /// OnlineItemDrop uses this database to turn each dropped item index into an item name.
    /// </summary>
    public InventoryItems ItemDatabase;

    /// <summary>
    /// Both team objects carry a TeamManager: CheckPlayerTeam reads fainted flags from its
    /// teamList, and online callbacks replace that list with server data.
    /// </summary>
    public GameObject PlayerTeam;
    public GameObject EnemyTeam;
    /// <summary>
    /// Looked up in the scene during InitializeTheTurnBasedGame when unassigned; its speed is set
    /// back to normal at battle end and on escape.
    /// </summary>
    public FastFowardLogic FastFowardLogic;
    public SpawnEnvironment TerrainSpawner;

    /// <summary>
    /// Set in OnEnable, so the most recently enabled BattleManager is the one the other battle
    /// components reach.
    /// </summary>
    public static BattleManager instances;

    #endregion

    #region Battle Script Variables

    [SerializeField] TimerBattling timer;

    /// <summary>
    /// When true, StartNBMonTurn prepares Team 2's turn before anything else and sets
    /// currentSelectingTeam to "Team 2".
    /// </summary>
    public bool battleAI;
    /// <summary>
    /// Both flags are rewritten at each InitializeTheTurnBasedGame; isNPCBattle is also sent to the
    /// "BattleFinished" cloud function.
    /// </summary>
    public bool isPVPBattle;
    public bool isNPCBattle;

    /// <summary>
    /// Added to every on-screen monster's energy at each offline TurnStart.
    /// </summary>
    public int EnergyRecoveryPerTurn = 25;
    /// <summary>
    /// Added to the acting monster's energy when it waits, and also used as the number shown in the
    /// floating text and the wait message.
    /// </summary>
    public int EnergyRecoveryFromWait = 50;
    /// <summary>
    /// Starts at 1, grows by one in TurnEnd and returns to 1 in Reset; only turn 1 applies the
    /// enter-battlefield passives.
    /// </summary>
    public int turn = 1;
    /// <summary>
    /// Both switches are read in InitialSceneSetup: one reloads the teams from save data, the other
    /// strips status effects from both teams.
    /// </summary>
    public bool loadFromSaveData = true;
    public bool healAITeam = true;

    public List<NBMonOnScreen> allMonsterOnScreens;
    public List<NBMonOnScreen> allMonsterTeam1;
    public List<NBMonOnScreen> allMonsterTeam2;
    /// <summary>
    /// Turn order for the current round: index 0 is the monster acting now, and
    /// CheckNextMonsterMove removes it once it has acted.
    /// </summary>
    public List<NBMonOnScreen> allMonsterOrder;
    /// <summary>
    /// These five per-turn flags are cleared together by ResetBattleManagerVariable;
    /// CheckAllInputReady sets three of them once the order is empty.
    /// </summary>
    public bool turnSetupDone = false;
    public bool inputSkillsReady = false;
    public bool canStartBattle = false;
    public bool canContinue = false;
    public bool monsterNextMove = false;
    /// <summary>
    /// Set by the end logic or by CheckBattleFinished and cleared only by Reset; while set, TurnEnd
    /// keeps the monsters' moves and the per-turn flags.
    /// </summary>
    public bool onBattleFinished = false;
    public bool gameIsFinished = false;
    public bool giveNBShard = false;
    public string currentSelectingTeam;
    bool initialSetupDone = false;
    /// <summary>
    /// Set when CheckAllInputReady starts an action on the normal path.
    /// </summary>
    bool idleCutsceneRunOnceStandby;

    public BattleTransitionCanvas BattleTransitionCanvas;

    [SerializeField]
    private BattleQuestManager BattleQuestManager;

    [SerializeField]
    private PixelCrushers.DialogueSystem.IncrementOnDestroy NPCIncrement;

    public PlayThisMusic ThisMusic;
    /// <summary>
    /// Seconds the opening cutscene plays before the first TurnStart.
    /// </summary>
    public float timeToWaitForCanvas = 3f;

    /// <summary>
    /// Both counters are zeroed in EndTheBattle.
    /// </summary>
    public int realmShardsGained;
    public int realmCoinsGained;

    /// <summary>
    /// Drops from the last online battle, merged by item name so that repeated drops raise the
    /// Quantity.
    /// </summary>
    public List<PlayerItemSlotsData> ItemDrops;

    public BeautifyShaderManager AzureVolume;

    public BeautifyShaderManager BeautifyVolume;

    [Header("Director Camera")]
    public GameObject DirectorCameraObject;
    public GameObject MainCamera;

    public BattleEndCanvas EndCanvas;

    /// <summary>
    /// Third outcome in OpenBattleEndCanvasLogic, checked only when neither team is fully fainted.
    /// </summary>
    private bool TurnLimitRunsOut;

    [Header("PlayFab")]
    public PlayFabAccountManager PlayFabAccountManager;

    [Header("NBMon Position Logic")]
    public List<NBMonSpawnLocationPositionLogic> TeamPositionLogics;

    #endregion

    #endregion

    #region Function Lists

    /// <summary>
    /// First Thing is to set Instances to this Battlemanager
    /// </summary>
    private void OnEnable()
    {
        // OnEnable runs every time the component is enabled, so re-enabling this object points
        // instances back at it.
        instances = this;
    }
    /// <summary>
    /// Start the Battle for NBMon Mission Base on Report
    /// </summary>
    public void InitializeTheTurnBasedGame()
    {
        // Passes the enemy team's PlayerEnergyCost to the player inventory before any other setup
        // takes place.
        EndCanvas.PlayerInventory.ChangeEnergy(EnemyTeam.GetComponent<TeamManager>().PlayerEnergyCost);

        if (FastFowardLogic == null)
        {
            FastFowardLogic = FindObjectOfType<FastFowardLogic>().GetComponent<FastFowardLogic>();
        }

        initialSetupDone = false;

        // The terrain comes from the Environment value held by MockReferenceManager.
        TerrainSpawner.SpawnTerrain(MockReferenceManager.instances.Environment);

        foreach (NBMonSpawnLocationPositionLogic PositionLogic in TeamPositionLogics)
        {
            PositionLogic.ChangeLocation();
        }

        // For an NPC team the increment variable becomes the first enemy's owner followed by
        // "_Hunter_Defeated"; for example, owner X gives "X_Hunter_Defeated". Other teams clear it
        // to empty.
        if (MockReferenceManager.instances.enemyPlayerTeam.isNPC)
        {
            isNPCBattle = true;
            NPCIncrement.variable = MockReferenceManager.instances.enemyPlayerTeam.teamList[0].owner + "_Hunter_Defeated";
        }
        else
        {
            isNPCBattle = false;
            NPCIncrement.variable = string.Empty;
        }

        if (MockReferenceManager.instances.enemyPlayerTeam.isHuman)
        {
            isPVPBattle = true;
        }
        else
        {
            isPVPBattle = false;
        }


        // Without a PlayFab login the battle is set up on the client (the offline branches below).
        if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId)) SetupBattleInClient();
        else PlayFabAccountManager.SetupTeamAzure();
    }
    
    /// <summary>
    /// Begin The Battle Set Up
    /// </summary>
    public void SetupBattleInClient()
    {
        // Clears the per-turn flags and places both teams before the login state is checked again.
        ResetBattleManagerVariable();
        InitialTeamSetup();
        initialSetupDone = true;
        // Offline, this method runs the whole opening itself; online, it only switches
        // BattleStateManager on, and the scene setup comes later through SetupBattleOnlineMode.
        if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            InitialSceneSetup();
            BattleStateManager.instances.BattleState(false);
            UpdateAllCanvas(false);
            StartCoroutine(OpeningCutsceneBeforeAllowContinue(timeToWaitForCanvas));
        }
        else
        {
            BattleStateManager.instances.BattleState(true);
        }
    }


    /// <summary>
    /// Second Function onese Azure Call both Player and Enemy Team
    /// </summary>
    public void SetupBattleOnlineMode()
    {
        // Repeats the offline opening of SetupBattleInClient (scene, labels, cutscene, then
        // TurnStart) for the online path.
        InitialSceneSetup();
        UpdateAllCanvas(false);
        StartCoroutine(OpeningCutsceneBeforeAllowContinue(timeToWaitForCanvas));
    }

    /// <summary>
    /// First Thing is to Start NBMon Turn
    /// </summary>
    public void StartNBMonTurn()
    {
        // The turn manager is reset before any team prepares, so input left over from the last
        // action does not carry into this one.
        BattleTurnManager.instances.ResetTurn();

        BattleCanvasManager.instances.movementDescription.text = string.Empty;

        // With the AI on, Team 2 prepares first, whichever team holds the head of the order.
        if (battleAI)
        {
            BattleTurnManager.instances.TurnPlayer2.PrepareForTurn("Team 2");
            currentSelectingTeam = "Team 2";
        }

        // Only when a player monster acts next does the input menu open, the idle cutscene start
        // and currentLoop get realigned.
        if (allMonsterOrder[0].team == "Team 1")
        {
            BattleTurnManager.instances.TurnPlayer1.PrepareForTurn("Team 1");
            BattleCanvasManager.instances.PrepareBattleMenu();
            Debug.Log("Is it called once?");
            BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.idleCutscenes);
            TurnPlayerOneFix();
        }

        // Decides whether the head monster can act now or must wait for more input.
        CheckAllInputReady();
    }

    /// <summary>
    /// after it is called do battle
    /// </summary>
    public void StartTheBattle()
    {
        // When an enemy leads, the input menu is hidden so the message menu shows the enemy's
        // action.
        if (allMonsterOrder[0].team == "Team 2")
        {
            SetupMovementDescriptionForBattle();
        }
        DoBattle();
    }

    /// <summary>
    /// If Team 2 disable the alll canvas and go to battle menu when its not this 
    /// all it needs is to activate message menu
    /// </summary>
    public void SetupMovementDescriptionForBattle()
    {
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);
    }

    /// <summary>
    /// Check Condition Before The Next Turn
    /// </summary>
    public void CheckConditionBeforeTheNextTurn()
    {
        // CheckPlayerTeam returns true for a fully fainted team, so a wipe on either side ends the
        // battle; otherwise the order moves to the next monster.
        if (CheckPlayerTeam(PlayerTeam) || CheckPlayerTeam(EnemyTeam))
        {
            // Passing true checks the labels without first updating them.
            UpdateAllCanvas(true);
            StartCoroutine(OpenBattleEndCanvasLogic(4f));
        }
        else
        {
            Debug.Log("Test Do Monster Move!");
            CheckNextMonsterMove();
        }
    }

    /// <summary>
    /// set turn player 1 back to zero base on order
    /// </summary>
    public void TurnPlayerOneFix()
    {
        // currentLoop is set to 0 when the head is the first monster of the player's team and to 1
        // for any other head; an error is logged whenever the value had to change.
        if (BattleTurnManager.instances.TurnPlayer1.monsterTeam[0] == allMonsterOrder[0])
        {
            if (BattleTurnManager.instances.TurnPlayer1.currentLoop != 0)
            {
                Debug.LogError("Fixing Player Turn Current Loop Error to 0.");
            }
            BattleTurnManager.instances.TurnPlayer1.currentLoop = 0;
        }
        else
        {
            if (BattleTurnManager.instances.TurnPlayer1.currentLoop != 1)
            {
                Debug.LogError("Fixing Player Turn Current Loop Error to 1.");
            }
            BattleTurnManager.instances.TurnPlayer1.currentLoop = 1;
        }
    }
    public void CheatEnd()
    {
        // Emptying Team 2 and fainting every enemy makes CheckPlayerTeam(EnemyTeam) true, so the
        // end logic below takes the win branch.
        allMonsterTeam2.Clear();
        // The end logic reads the win from the enemy team's fainted flags.
        foreach (NBMonDataSave monster in EnemyTeam.GetComponent<TeamManager>().teamList) monster.fainted = true;
        gameIsFinished = true;
        canStartBattle = false;
        canContinue = false;
        AllBattleButtonsScript.instance.DisableAllButtonsGameObject();
        StartCoroutine(OpenBattleEndCanvasLogic(4f));
    }
    /// <summary>
    /// With the default timeToWaitForCanvas of 3, the first turn starts three seconds after the
    /// starting cutscene is chosen.
    /// </summary>
    private IEnumerator OpeningCutsceneBeforeAllowContinue(float time)
    {
        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.startingCutscenes);
        yield return new WaitForSeconds(time);
        TurnStart();
    }
    private IEnumerator OpenBattleEndCanvasLogic(float time)
    {
        // The flag is set before the check, so the battle counts as finished even if the victory
        // checker disagrees.
        onBattleFinished = true;
        CheckBattleFinished();
        int playerWin = 0;

        FastFowardLogic.OnNormalSpeedButton();
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);

        ActionLogic.instances.ResetAllMonsterAnimatorState();

        // The enemy wipe is tested first, so a double wipe counts as a win. playerWin is 1 only in
        // this branch and keeps 0 if none of the three branches match.
        if (CheckPlayerTeam(EnemyTeam))
        {
            BattleDescriptionManager.instance.BattleEndDescription("Win");
            BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.endingCutscenes);
            foreach (var item in allMonsterTeam1)
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(item.monsterBridge.monsterAnimator, 6);
                
            }
            ThisMusic.PlayThisBGM("Win");
            playerWin = 1;
        }
        else if (CheckPlayerTeam(PlayerTeam))
        {
            BattleDescriptionManager.instance.BattleEndDescription("Lose");
            BattleCutsceneManager.instances.StopCutscene();
            foreach (var item in allMonsterTeam2)
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(item.monsterBridge.monsterAnimator, 6);
                
            }
            ThisMusic.PlayThisBGM("Win");
            playerWin = 0;
        }
        else if (TurnLimitRunsOut)
        {
            BattleDescriptionManager.instance.BattleEndDescription("Time Runs Out");
            BattleCutsceneManager.instances.StopCutscene();
            foreach (var item in allMonsterTeam2)
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(item.monsterBridge.monsterAnimator, 6);
               
            }
            ThisMusic.PlayThisBGM("Win");
            playerWin = 0;
        }

        // The online path does not wait here; ContinueWithClientLogic does its own wait after the
        // cloud call returns.
        if (ActionLogic.instances.IsOnlineMode)
        {
            OnlineBattleEndCanvasLogic(playerWin);
        }
        else
        {
            yield return new WaitForSeconds(time);
            if (AllBattleButtonsScript.instance != null)
            {
                AllBattleButtonsScript.instance.DisableMovementText();
            }

            // The advantage flags are cleared so the next encounter starts without either side
            // holding the advantage.
            MockReferenceManager CurrentReference = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>();
            CurrentReference.IsPlayerBattleAdvantage = false;
            CurrentReference.IsEnemyBattleAdvantage = false;

            // On a win, the NPC counter is incremented, the end canvas opens and EXP follows one
            // second later; any other outcome goes straight to EndTheBattle.
            if (CheckPlayerTeam(EnemyTeam))
            {
                if (MockReferenceManager.instances.enemyPlayerTeam.isNPC)
                {
                    NPCIncrement.TryIncrement();
                }
                BattleCanvasManager.instances.TriggerBattleEndCanvas(true);

                StartCoroutine(ApplyTheEXP(1f));
            }
            else
            {
                StartCoroutine(EndTheBattle());
            }
            
            CheckQuestManagerQuests();
            

            // Runs before the coroutines started above reach their first wait: status effects are
            // cleared, and fainted player monsters come back with 1 HP and the fainted flag off.
            // ApplyTheEXP sees these revived monsters.
            foreach (NBMonDataSave MonsterEachSaveData in CurrentReference.thisPlayer.teamManager.teamList)
            {
                MonsterEachSaveData.statusEffectList.Clear();
                if (MonsterEachSaveData.fainted)
                {
                    MonsterEachSaveData.hp = 1;
                    MonsterEachSaveData.fainted = false;
                }
            }
        }
    }
    /// <summary>
    /// With server data, the player team is reloaded from the "CurrentPlayerTeam" user data before
    /// the EXP canvas shows the server values. Offline, BattleEXPManager applies the EXP locally
    /// after the same delay.
    /// </summary>
    private IEnumerator ApplyTheEXP (float time, EXPDataAndItemDropData DataFromAzure = null)
    {
        if (DataFromAzure != null)
        {
            yield return new WaitForSeconds(time);
            //Get PLayer Current Team Data then plug it into Team Manager and Canvas See the EXP Bar Change
            PlayFabClientAPI.GetUserData(new GetUserDataRequest(),
            (userData) =>{
                
                if (userData.Data.ContainsKey("CurrentPlayerTeam"))
                {
                    PlayerTeam.GetComponent<TeamManager>().teamList
                    = JsonConvert.DeserializeObject<List<NBMonDataSave>>(userData.Data["CurrentPlayerTeam"].Value);

                    
                }

                // This call sits inside the success callback, so a failed GetUserData only logs
                // the error and the EXP canvas does not open.
                BattleEndCanvas.instance.AfterBattleEXPUICanvasFunctionOnlineMode(DataFromAzure);
                        
            },
            (error) => { Debug.LogError(error.GenerateErrorReport()); });

            
        }
        else
        {
            yield return new WaitForSeconds(time);
            BattleEXPManager.instances.ApplyExp(MockReferenceManager.instances.thisPlayerTeam);
        }
    }

    /// <summary>
    /// Sends battleResult (1 for a win, 0 otherwise), the NPC flag and the boss flag to the
    /// "BattleFinished" cloud function. Success with a result deserializes the rewards, records the
    /// item drops and continues with that data.
    /// </summary>
    private void OnlineBattleEndCanvasLogic(int battleResult)
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey { 
                Id = PlayFabSettings.staticPlayer.EntityId, 
                Type = PlayFabSettings.staticPlayer.EntityType 
            },
            FunctionName = "BattleFinished",
            FunctionParameter = new Dictionary<string, object>()
            {
                { "BattleResult", battleResult },
                { "IsNPCBattle", isNPCBattle },
                { "IsBossBattle", MockReferenceManager.instances.enemyPlayerTeam.isBoss }
            },
            GeneratePlayStreamEvent = false
        },
        (result) =>
        {
            Debug.Log(result.ExecutionTimeMilliseconds + " in Miliseconds, Success");
            // Converts the server time to seconds; for example, 1250 ms becomes 1.25 s.
            float CloudScriptTimeTaken = (result.ExecutionTimeMilliseconds / 1000f);

            if(result.FunctionResult != null)
            {
                // FunctionResult is turned back into a JSON string with ToString and then parsed
                // into EXPDataAndItemDropData.
                var rewardData = JsonConvert.DeserializeObject<EXPDataAndItemDropData>((result.FunctionResult).ToString());
                OnlineItemDrop(rewardData);
                StartCoroutine(ContinueWithClientLogic(CloudScriptTimeTaken, rewardData));
            }
            else
            {
                StartCoroutine(ContinueWithClientLogic(CloudScriptTimeTaken));
            }

            
        },
        (error) =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            // As for a reply with no result: the battle ends without rewards.
            StartCoroutine(ContinueWithClientLogic(0));
        });
    }

    /// <summary>
    /// Whether reward data is present, and not the battle result, decides whether this method takes
    /// the win path or goes to EndTheBattle.
    /// </summary>
    private IEnumerator ContinueWithClientLogic(float TimeNeededToProcessData, EXPDataAndItemDropData DataFromAzure = null)
    {
        // Sets a floor of four seconds: 1.25 s gains 2.75 s and becomes 4, while 6 s stays 6. The
        // error path passes 0 and so also waits 4 s.
        if (TimeNeededToProcessData < 4f)
        {
            TimeNeededToProcessData += (4f - TimeNeededToProcessData);
        }
        
        yield return new WaitForSeconds(TimeNeededToProcessData);

        if (AllBattleButtonsScript.instance != null)
        {
            AllBattleButtonsScript.instance.DisableMovementText();
        }

        MockReferenceManager CurrentReference = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>();
        CurrentReference.IsPlayerBattleAdvantage = false;
        CurrentReference.IsEnemyBattleAdvantage = false;

        if (DataFromAzure != null)
        {
            if (MockReferenceManager.instances.enemyPlayerTeam.isNPC)
            {
                NPCIncrement.TryIncrement();
            }
            BattleCanvasManager.instances.TriggerBattleEndCanvas(true);
            StartCoroutine(ApplyTheEXP(1f, DataFromAzure));
        }
        else
        {
            StartCoroutine(EndTheBattle());
        }
        CheckQuestManagerQuests();
    }
    /// <summary>
    /// Turn Start Function
    /// </summary>
    public void TurnStart()
    {
        // Energy, status counters and passives run on the client only when no one is logged in;
        // online turns skip straight to the labels and StartNBMonTurn.
        if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            if (turn >= 1)
            {
                AddEnergy();
                ReduceStatusEffectCounter();
            }

            foreach (NBMonOnScreen monsters in allMonsterOnScreens)
            {
                // Temporary passives are reset before this turn's passives are applied, so those
                // passives cannot stack across turns.
                monsters.monsterBridge.ThisMonsterData().ResetsTemporaryPassives();

                // Enter-battlefield passives and artifact passives fire only on the first turn,
                // and they fire before the TurnStart passives.
                if (turn == 1)
                {
                    PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.WhenEnterBattleField, PassiveDatabase.TargetType.originalMonster, monsters, null, null);
                    PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.WhenEnterBattleField, PassiveDatabase.TargetType.originalMonster, monsters, null, null);
                }
                PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.TurnStart, PassiveDatabase.TargetType.originalMonster, monsters, null, null);
                PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.TurnStart, PassiveDatabase.TargetType.originalMonster, monsters, null, null);
                StatusEffectLogic.instances.StatusEffectLogicDuringStartTurn(monsters);
            }
        }

        if (idleCutsceneRunOnceStandby)
        {
            idleCutsceneRunOnceStandby = true;
        }

        BattleCanvasManager.instances.UpdateAllMonsterLabel();

        StartNBMonTurn();
    }
    /// <summary>
    /// Removes destroyed monsters, advances the turn, sets both turn loops to 0 and re-enables the
    /// buttons and item use, then applies TurnEnd passives to each monster in allMonsterOrder.
    /// </summary>
    private void TurnEnd()
    {
        RefreshNullOrder();
        turn++;
        BattleTurnManager.instances.TurnPlayer1.currentLoop = 0;
        BattleTurnManager.instances.TurnPlayer2.currentLoop = 0;
        AllBattleButtonsScript.instance.EnableAllButtons();
        ItemButtonScript.instance.EnableUseItemInThisTurn();
        Debug.Log("Turn End");

        foreach (NBMonOnScreen monster in allMonsterOrder)
        {
            PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.TurnEnd, PassiveDatabase.TargetType.originalMonster, monster, null, null);
        }

        //Reset All Battling Variables
        
        if (!onBattleFinished)
        {
            BattleTeamManager.instances.ResetAllMonsterMoves();
            ResetBattleManagerVariable();
        }
        BattleCanvasManager.instances.movementDescription.text = string.Empty;

        //Check Azure Function

        bool UsingPlayFab = !string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId);

        // Online, the order is evaluated through PlayFab and TurnStart is not called here.
        // Offline, the order is rebuilt and the next turn starts at once.
        if (UsingPlayFab)
        {
            OrderLogic.instances.EvaluateOrder(0, UsingPlayFab, true);
        }
        else
        {
            OrderLogic.instances.EvaluateOrder(0);
            TurnStart();
        }
    }

    /// <summary>
    /// Returns true only when every monster in the team's list has fainted; an empty list also
    /// returns true.
    /// </summary>
    private bool CheckPlayerTeam(GameObject TeamObject)
    {
        foreach (NBMonDataSave monster in TeamObject.GetComponent<TeamManager>().teamList)
        {
            if (!monster.fainted)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Remove any Null Monster in the on screen and team lists
    /// </summary>
    public void RefreshNullOrder()
    {
        // Unity objects that have been destroyed compare equal to null, so this drops monsters
        // that have left the scene. allMonsterOrder is not cleaned here.
        allMonsterOnScreens.RemoveAll(x => x == null);
        allMonsterTeam1.RemoveAll(x => x == null);
        allMonsterTeam2.RemoveAll(x => x == null);
    }

    /// <summary>
    /// First Time Setup Team Without Spawning any Monsters
    /// </summary>
    public void InitialTeamSetup()
    {

        // The local player is always "Team 1" at SpawnLocation1, and the enemy is "Team 2" at
        // SpawnLocation2.
        BattleTeamManager.instances.FirstSetupTeamScene(MockReferenceManager.instances.thisPlayer, BattleTeamManager.instances.SpawnLocation1, "Team 1");
        BattleTeamManager.instances.FirstSetupTeamScene(MockReferenceManager.instances.enemyPlayer, BattleTeamManager.instances.SpawnLocation2, "Team 2");

        BattleCanvasManager.instances.UpdateAllMonsterLabel();
    }

    /// <summary>
    /// Do Battle After Finishing Input
    /// </summary>
    public void DoBattle()//Battle Logic who attacks first!
    {
        // Only the head of the order acts; an empty order does nothing.
        if (allMonsterOrder.Count != 0)
        {
            ActionLogic.instances.TriggerAction(allMonsterOrder[0]);
        }
    }
    private void AddEnergy()
    {
        foreach (NBMonOnScreen monster in allMonsterOnScreens)
        {
            monster.monsterBridge.ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Energy, EnergyRecoveryPerTurn);
        }
    }
    /// <summary>
    /// Each status effect on every on-screen monster loses one from its counter. For example, a
    /// counter at 1 drops to 0, and then StatusEffectLogic removes the effects that have worn off.
    /// </summary>
    private void ReduceStatusEffectCounter()
    {
        Debug.Log("Triggered Reduce Status");
        foreach (NBMonOnScreen monster in allMonsterOnScreens)
        {
            foreach (var item in monster.monsterBridge.ThisMonsterData().statusEffectList)
            {
                item.counter--;
            }

            StatusEffectLogic.instances.DestroyWornOffStatusEffect(monster);
        }
    }
    /// <summary>
    /// Removes the monster that has just acted. When the new head belongs to Team 1, StartNBMonTurn
    /// runs, and StartTheBattle still runs after it because the second check tests only the count.
    /// An empty order ends the turn.
    /// </summary>
    private void CheckNextMonsterMove()
    {
        BattleCanvasManager.instances.UpdateAllMonsterLabel();
        if (allMonsterOrder.Count >= 0)
        {
            allMonsterOrder.RemoveAt(0);
            AllBattleButtonsScript.instance.DisableAllButtons();
            if (allMonsterOrder.Count > 0 && allMonsterOrder[0].team == "Team 1")
            {
                StartNBMonTurn();
            }

            if (allMonsterOrder.Count > 0)
            {
                StartTheBattle();
            }
            else
            {
                TurnEnd();
            }
        }
       // The victory check is deferred to a coroutine so that it runs after the actions started
       // above.
       StartCoroutine(CheckForBattleEndTimer());
    }

    /// <summary>
    /// WaitForSeconds(0) still yields, so CheckBattleFinished runs on a later frame.
    /// </summary>
    public IEnumerator CheckForBattleEndTimer()
    {
        yield return new WaitForSeconds(0);
        CheckBattleFinished();
    }
    /// <summary>
    /// This method can only set onBattleFinished; it never clears it.
    /// </summary>
    public void CheckBattleFinished()
    {
        if (BattleVictoryChecker.instances.checkVictory())
        {
            onBattleFinished = true;
        }
    }
    /// <summary>
    /// An empty order marks all input as ready. Otherwise the head acts once Team 2 is complete and
    /// one of three holds: Team 1 is complete, the head is an enemy, or the enemy has the
    /// advantage. For example, a player head with one queued skill, Team 1 incomplete and Team 2
    /// complete starts nothing until another call.
    /// </summary>
    public void CheckAllInputReady()
    {
        if (allMonsterOrder.Count == 0)
        {
            canStartBattle = true;
            canContinue = true;
            inputSkillsReady = true;
        }
        else
        {
            if ((BattleTurnManager.instances.Team1TurnComplete || allMonsterOrder[0].team == "Team 2" || BattleStateManager.instances.enemyAdvantage) && BattleTurnManager.instances.Team2TurnComplete)
            {
                StartTheBattle();
                idleCutsceneRunOnceStandby = true;
                // The enemy advantage covers only the first action it lets through.
                if (BattleStateManager.instances.enemyAdvantage)
                {
                    BattleStateManager.instances.enemyAdvantage = false;
                }
            }
            else if (allMonsterOrder[0].skillThisTurns.Count == 0 && allMonsterOrder[0].team == "Team 1")
            {
                StartTheBattle();
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.idleCutscenes);
            }
        }
    }

    /// <summary>
    /// Clears only the per-turn flags; the finish flags, the turn count and the monster lists are
    /// left as they are.
    /// </summary>
    public void ResetBattleManagerVariable()
    {
        turnSetupDone = false;
        inputSkillsReady = false;
        canStartBattle = false;
        canContinue = false;
        monsterNextMove = false;
    }

    /// <summary>
    /// Full reset between battles. Unity also calls a MonoBehaviour method named Reset in the
    /// editor when the component is added or reset from the Inspector.
    /// </summary>
    public void Reset()
    {
        ResetBattleManagerVariable();
        initialSetupDone = false;
        onBattleFinished = false;
        gameIsFinished = false;
        turn = 1;
        allMonsterOnScreens.Clear();
        allMonsterOrder.Clear();
        allMonsterTeam1.Clear();
        allMonsterTeam2.Clear();
    }

    /// <summary>
    /// Wait Function when you press Wait Button
    /// </summary>
    public void WaitFunction()
    {
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);
        BattleCutsceneManager.instances.StopCutscene();

        // Online, the server applies the wait and the message shows a loading text until it
        // replies; offline, the energy is granted here.
        if (ActionLogic.instances.IsOnlineMode)
        {
            BattleCanvasManager.instances.movementDescription.text = "Loading Connection ...";
            WaitFunctionOnline();
        }
        else
        {
            allMonsterOrder[0].monsterBridge.ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Energy, EnergyRecoveryFromWait);
            // The energy feedback is played at the position of the HP floating text.
            allMonsterOrder[0].ENDrainOrRecoveryFloatingText.PlayFeedbacks(allMonsterOrder[0].HPDrainOrRecoveryFloatingText.transform.position, EnergyRecoveryFromWait, false);
            BattleCanvasManager.instances.UpdateAllMonsterLabel();
            // A waiting player monster moves currentLoop on by one step: 0 becomes 1, and 1 wraps
            // back to 0.
            if (allMonsterOrder[0].team == "Team 1")
            {
                if (BattleTurnManager.instances.TurnPlayer1.currentLoop != 1)
                {
                    BattleTurnManager.instances.TurnPlayer1.currentLoop++;
                }
                else
                {

                    BattleTurnManager.instances.TurnPlayer1.currentLoop = 0;
                }
            }

            BattleCanvasManager.instances.movementDescription.text = string.Format(BattleDescriptionManager.instance.WaitTurn, allMonsterOrder[0].monsterBridge.ThisMonsterData().nickName, EnergyRecoveryFromWait);

            // After a two-second pause, the flow hands back to ActionLogic to check the next
            // skill.
            StartCoroutine(ActionLogic.instances.CheckNextSkill(2f, false));
        }
    }

    /// <summary>
    /// Each dropped string is parsed as an index into ItemDataBase, and int.Parse throws on text
    /// that is not a number. Repeated names are merged, so the drops "3", "3", "5" give item 3 with
    /// Quantity 2 and item 5 with Quantity 1.
    /// </summary>
    private void OnlineItemDrop(EXPDataAndItemDropData DataFromAzure)
    {
        // Clearing first keeps only this battle's drops.
        ItemDrops.Clear();

        foreach (string Item in DataFromAzure.ItemPlayFabCredentialDatas)
        {
            PlayerItemSlotsData NewPlayerItem = new PlayerItemSlotsData();
            NewPlayerItem.ItemName = ItemDatabase.ItemDataBase[int.Parse(Item)].Name;
            NewPlayerItem.Quantity = 1;

            PlayerItemSlotsData DuplicateItem = FindItemDataInBattleManager(NewPlayerItem.ItemName);

            if (DuplicateItem == null)
            {
                ItemDrops.Add(NewPlayerItem);
            }
            if (DuplicateItem != null)
            {
                DuplicateItem.Quantity += 1;
            }
        }
    }

    #region Online Battle

    /// <summary>
    /// Asks the server to apply the wait for the acting monster, identified by its uniqueId. It
    /// then reloads both teams from user data and repeats the offline message and currentLoop
    /// steps.
    /// </summary>
    private void WaitFunctionOnline()
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType
            },
            FunctionName = "WaitTurnAndRecoverEnergy",
            FunctionParameter = new Dictionary<string , object >
            {
                { "ThisMonsterUniqueID", allMonsterOrder[0].monsterBridge.ThisMonsterData().uniqueId }
            },
            GeneratePlayStreamEvent = false
        },
            (result) => {

                Debug.Log(string.Format("Result: {0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));

                PlayFabClientAPI.GetUserData(new GetUserDataRequest(),
                (userData) =>
                {
                    if (userData.Data.ContainsKey("CurrentPlayerTeam"))
                    {
                        PlayerTeam.GetComponent<TeamManager>().teamList
                        = JsonConvert.DeserializeObject<List<NBMonDataSave>>(userData.Data["CurrentPlayerTeam"].Value);

                    }

                    if (userData.Data.ContainsKey("EnemyTeam"))
                    {
                        EnemyTeam.GetComponent<TeamManager>().teamList
                        = JsonConvert.DeserializeObject<List<NBMonDataSave>>(userData.Data["EnemyTeam"].Value);
                    }

                    // The floating text shows the local EnergyRecoveryFromWait value, not an
                    // amount read back from the server.
                    allMonsterOrder[0].ENDrainOrRecoveryFloatingText.PlayFeedbacks(allMonsterOrder[0].HPDrainOrRecoveryFloatingText.transform.position, EnergyRecoveryFromWait, false);

                    BattleCanvasManager.instances.UpdateAllMonsterLabel();

                    if (allMonsterOrder[0].team == "Team 1")
                    {
                        if (BattleTurnManager.instances.TurnPlayer1.currentLoop != 1)
                        {
                            BattleTurnManager.instances.TurnPlayer1.currentLoop++;
                        }
                        else
                        {

                            BattleTurnManager.instances.TurnPlayer1.currentLoop = 0;
                        }
                    }

                    BattleCanvasManager.instances.movementDescription.text = string.Format(BattleDescriptionManager.instance.WaitTurn, 
                        allMonsterOrder[0].monsterBridge.ThisMonsterData().nickName, EnergyRecoveryFromWait);

                    StartCoroutine(ActionLogic.instances.CheckNextSkill(2f, false));

                    

                },
                (error) => { Debug.LogError(error.GenerateErrorReport()); StartCoroutine(ActionLogic.instances.CheckNextSkill(2f, false)); });
            },
            (error) => {

                Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
                // The wait is lost, but the turn goes on with the next monster.
                StartCoroutine(ActionLogic.instances.CheckNextSkill(2f, false));
            }
        );
    }
    #endregion
    

    /// <summary>
    /// EXP is removed and status effects are cleared before the quest check and EndTheBattle, so
    /// the quest check sees the team after both steps.
    /// </summary>
    public void EscapeBattleButton()
    {
        AllBattleButtonsScript.instance.DisableAllButtons();
        FastFowardLogic.OnNormalSpeedButton();
        BattleDescriptionManager.instance.BattleEndDescription("Escape");
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);
        BattleEXPManager.instances.RemoveEXPWhenEscaped(MockReferenceManager.instances.thisPlayerTeam);
        MockReferenceManager CurrentReference = UnityEngine.GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>();
        CurrentReference.IsPlayerBattleAdvantage = false;
        CurrentReference.IsEnemyBattleAdvantage = false;
        MockReferenceManager.instances.thisPlayerTeam.RemovesAllStatusEffects();
        CheckQuestManagerQuests();
        StartCoroutine(EndTheBattle());
    }

    /// <summary>
    /// Zeroes the rewards and clears the drops, saves the realm when logged in, and then returns to
    /// the realm after one second.
    /// </summary>
    public IEnumerator EndTheBattle()
    {
        realmShardsGained = 0;
        realmCoinsGained = 0;
        ItemDrops.Clear();
        UpdatePlayerRealmData();
        yield return new WaitForSeconds(1f);
        
        StartCoroutine(ReturnToRealm());
    }

    /// <summary>
    /// Does nothing when no one is logged in; the result is only logged, and the caller does not
    /// wait for it.
    /// </summary>
    private void UpdatePlayerRealmData()
    {
        if (!string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest
            {
                Entity = new PlayFab.CloudScriptModels.EntityKey
                {
                    Id = PlayFabSettings.staticPlayer.EntityId,
                    Type = PlayFabSettings.staticPlayer.EntityType
                },
                FunctionName = "SavePlayerRealmData",
                FunctionParameter = new Dictionary<string, object>() {
                    { "RealmID", MockReferenceManager.instances.RealmID},
                    },
                GeneratePlayStreamEvent = false
            },
            (result) =>
            {
                Debug.Log(result.ExecutionTimeMilliseconds + " in Miliseconds, Successfully Save This Player Realm Data at Realm " + MockReferenceManager.instances.RealmID);
            },
            (error) =>
            {
                Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            });
        }
    }
    /// <summary>
    /// The transition canvas starts first, and the cameras swap one second later, while that
    /// transition plays.
    /// </summary>
    private IEnumerator ReturnToRealm()
    {

        BattleTransitionCanvas.BattleFinishedFunction();
        

        yield return new WaitForSeconds(1f);

        DirectorCameraObject.SetActive(false);

        MainCamera.SetActive(true);
        

        // The realm-side end logic runs only when a BattleTransitionManager instance exists.
        if(BattleTransitionManager.instances != null)
        {
            BattleTransitionManager.instances.EndBattleLogic();
        }
        

    }

    #region Quest

    /// <summary>
    /// The local quest check runs first; the PlayFab quest variables are then pushed when that
    /// component exists.
    /// </summary>
    private void CheckQuestManagerQuests()
    {
        BattleQuestManager.CheckQuest();
        if (PlayFabQuest.instance != null)
        {
            PlayFabQuest.instance.UpdateToPlayFab_VariableOnly();
        }

    }

    #endregion

    #region Item Drops

    /// <summary>
    /// Linear search that returns the first drop whose ItemName matches exactly, or null when none
    /// match.
    /// </summary>
    public PlayerItemSlotsData FindItemDataInBattleManager(string ItemName)
    {
        foreach (PlayerItemSlotsData ItemData in ItemDrops)
        {
            if (ItemData.ItemName == ItemName)
            {
                return ItemData;
            }
        }
        return null;
    }

    #endregion

    #region Set Up

    /// <summary>
    /// Passing true skips the label update and only runs CheckAllMonsterLabels.
    /// </summary>
    private static void UpdateAllCanvas(bool CheckOpponentOnly = false)
    {
        if (!CheckOpponentOnly)
        {
            BattleCanvasManager.instances.UpdateAllMonsterLabel();
        }
        BattleCanvasManager.instances.CheckAllMonsterLabels();
    }

    public void InitialSceneSetup()
    {
        // The battle music is the track named by the enemy team's MusicName.
        ThisMusic.PlayThisBGM(EnemyTeam.GetComponent<TeamManager>().MusicName);

        BattleTransitionCanvas.StartTheBattleFunction();

        if (loadFromSaveData)
        {
            MockReferenceManager.instances.LoadTeamFromSaveData();
        }

        // When healAITeam is set, both the enemy team and the player's team lose all status
        // effects.
        if (healAITeam)
        {
            MockReferenceManager.instances.enemyPlayerTeam.RemovesAllStatusEffects();
            MockReferenceManager.instances.thisPlayerTeam.RemovesAllStatusEffects();
        }
    }

    #endregion

    #region Subject to Remove

    /// <summary>
    /// Shape of the reward JSON returned by "BattleFinished". The item entries are strings that
    /// OnlineItemDrop parses as item indices, and EXPDatas is not read anywhere in this class.
    /// </summary>
    public class EXPDataAndItemDropData
    {
        public List<int> EXPDatas;
        public List<string> ItemPlayFabCredentialDatas;
    }

    #endregion

    #endregion
}
