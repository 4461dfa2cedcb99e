/*
 * Puts monsters on screen and keeps BattleManager's shared lists in step with them. SpawnNBMon
 * instantiates the team's template under a numbered spawn slot and links its data, team manager
 * and spawn point. RegisterNBMon then creates the NBMonOnScreen wrapper, wires that slot's
 * highlight, attack position, floating texts and label, and adds the wrapper to
 * allMonsterOnScreens and its team list. ReplaceNBMon (team 1) and ReplaceNBMonPlayer2 spawn a new
 * monster into an existing slot and destroy the old one. They then either continue the turn
 * through ActionLogic.CheckNextSkill or, after a faint, count down the pending replacements. Teams
 * are told apart only by the literal strings "Team 1" and "Team 2".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleTeamManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in OnEnable; the most recently enabled instance wins.
    /// </summary>
    public static BattleTeamManager instances;

    public NBMonSpawnLocation SpawnLocation1;
    public NBMonSpawnLocation SpawnLocation2;

    /// <summary>
    /// Prefab for the NBMonOnScreen wrapper that RegisterNBMon instantiates under this object.
    /// </summary>
    [SerializeField] private GameObject NBMonOnScreenPrefab;

    void OnEnable()
    {
        instances = this;
    }

    /// <summary>
    /// Spawns at most the first two teamList entries into slots 0 and 1. With three members, for
    /// example, indices 0 and 1 are spawned, and the loop still visits the third but skips it.
    /// </summary>
    public void FirstSetupTeamScene(PlayerManagerPrefab player, NBMonSpawnLocation spawnLocation, string team)
    {
        TeamManager teamManager = player.GetComponent<TeamManager>();

        int indexTeam = 0;

        foreach (NBMonDataSave nBMon in teamManager.teamList)
        {
            if (indexTeam < 2)
            {
                SpawnNBMon(spawnLocation, teamManager.monsterTemplate, player, indexTeam, team, nBMon, teamManager);
                indexTeam++;
            }
        }
    }

    /// <summary>
    /// Removes the first matching wrapper from allMonsterOnScreens and allMonsterTeam1, and also
    /// from allMonsterOrder when RemoveOrder is true; allMonsterTeam2 is never touched here.
    /// </summary>
    public void RemoveNBMonFromScreen(NBMonOnScreen Monster, bool RemoveOrder = false)
    {
        foreach (var t in BattleManager.instances.allMonsterOnScreens)
        {
            if (t == Monster)
            {
                BattleManager.instances.allMonsterOnScreens.Remove(t);
                // Each break is required because removing from a List inside its own foreach makes
                // the enumerator throw on the next step.
                break;
            }
        }

        foreach (var t in BattleManager.instances.allMonsterTeam1)
        {
            if (t == Monster)
            {
                BattleManager.instances.allMonsterTeam1.Remove(t);
                break;
            }
        }

        if (RemoveOrder)
        {
            foreach (var t in BattleManager.instances.allMonsterOrder)
            {
                if (t == Monster)
                {
                    BattleManager.instances.allMonsterOrder.Remove(t);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Team 1 replacement: the new monster is spawned into the old slot (or the died slot) before
    /// the old entry is removed and destroyed, and the follow-up depends on ActionLogic.MonsterDied
    /// and PlayerOneMonsterDiedCount.
    /// </summary>
    public void ReplaceNBMon(NBMonOnScreen inputMonsterOnScreen, NBMonDataSave newMonsterData)
    {
        // Keeps the slot, owner, spawner and team of the outgoing wrapper in a separate object so
        // they are still available after the old one is destroyed.
        var oldNBMonOnScreen = new NBMonOnScreen();

        oldNBMonOnScreen.indexLocation = inputMonsterOnScreen.indexLocation;
        oldNBMonOnScreen.playerManagerPrefab = inputMonsterOnScreen.playerManagerPrefab;
        oldNBMonOnScreen.nBMonSpawnLocation = inputMonsterOnScreen.nBMonSpawnLocation;
        oldNBMonOnScreen.team = inputMonsterOnScreen.team;

        var indexLocation = oldNBMonOnScreen.indexLocation;

        // The index is taken before SpawnNBMon appends the new wrapper to the end of
        // allMonsterTeam1, so it still points at the outgoing monster afterwards; it is -1 if the
        // wrapper is not in the list.
        var ReplacedMonsterInAllMonsterList1 = BattleManager.instances.allMonsterTeam1.IndexOf(inputMonsterOnScreen);

        // After a faint the new monster goes into the slot held in MonsterDiedIndex rather than
        // the outgoing monster's own slot.
        if (ActionLogic.instances.MonsterDied)
        {
            indexLocation = BattleMenuInputSwitchCanvas.instances.MonsterDiedIndex;
        }

        Debug.Log($"MBMon's Location replaced! {indexLocation} / {ReplacedMonsterInAllMonsterList1}, Monster Name = {inputMonsterOnScreen.monsterBridge.ThisMonsterData().nickName}");

        TeamManager teamManager = oldNBMonOnScreen.playerManagerPrefab.GetComponent<TeamManager>();

        SpawnNBMon(oldNBMonOnScreen.nBMonSpawnLocation, teamManager.monsterTemplate,
            oldNBMonOnScreen.playerManagerPrefab, indexLocation, oldNBMonOnScreen.team, newMonsterData, teamManager);

        // Unity's Destroy is deferred to the end of the frame, so the list entry can still be read
        // and passed to RemoveNBMonFromScreen after the Destroy calls. Here it is also removed
        // from the turn order.
        if (ActionLogic.instances.MonsterDied)
        {
            Debug.Log(BattleManager.instances.allMonsterTeam1[ReplacedMonsterInAllMonsterList1].monsterBridge.ThisMonsterData().nickName +
                      " has been destroyed!");
            Destroy(BattleManager.instances.allMonsterTeam1[ReplacedMonsterInAllMonsterList1].monsterBridge.gameObject);
            Destroy(BattleManager.instances.allMonsterTeam1[ReplacedMonsterInAllMonsterList1].gameObject);

            RemoveNBMonFromScreen(BattleManager.instances.allMonsterTeam1[ReplacedMonsterInAllMonsterList1], true);
        }
        else
        {
            // Destroy the old one
            RemoveNBMonFromScreen(inputMonsterOnScreen);
            // A voluntary switch removes the old wrapper from the screen and team lists but leaves
            // it in allMonsterOrder.
            Destroy(inputMonsterOnScreen.monsterBridge.gameObject);
            Destroy(inputMonsterOnScreen.gameObject);
        }

        BattleCanvasManager.instances.UpdateAllMonsterLabel();
        BattleDescriptionManager.instance.NBMonSwitchingDescription(newMonsterData.owner, "Team 1", newMonsterData.nickName);

        // Clearing the list re-enables every switch choice for player one after any replacement.
        BattleTurnManager.instances.TurnPlayer1.disableSwitchIndexList.Clear();

        // A voluntary switch simply resumes skill processing after two seconds.
        if (!ActionLogic.instances.MonsterDied)
        {
            StartCoroutine(ActionLogic.instances.CheckNextSkill(2f));
            Debug.Log("Code D");
        }

        if (ActionLogic.instances.MonsterDied)
        {
            // Each replacement after a faint uses up one pending death. For example, with two
            // fainted monsters the count goes from 2 to 1, and the else branch below handles the
            // second one.
            ActionLogic.instances.PlayerOneMonsterDiedCount--;

            if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
            {
                ActionLogic.instances.MonsterDied = false;

                // With a single entry left in the order, processing resumes directly. Otherwise it
                // resumes only when the first entry's team is one of the two known team strings.
                if (BattleManager.instances.allMonsterOrder.Count == 1)
                {
                    StartCoroutine(ActionLogic.instances.CheckNextSkill(2f));
                    Debug.Log("Code A");
                }

                else if (BattleManager.instances.allMonsterOrder[0].team == "Team 2" ||
                         BattleManager.instances.allMonsterOrder[0].team == "Team 1")
                {
                    StartCoroutine(ActionLogic.instances.CheckNextSkill(2f));
                    Debug.Log("Code B");
                }
            }
            else
            {
                // One death still pending while the first two team members have not all fainted
                // opens another switch prompt after a delay. Otherwise the count is reduced again,
                // the first team 1 monster is destroyed and processing resumes after half a
                // second.
                if (ActionLogic.instances.PlayerOneMonsterDiedCount == 1 && !MockReferenceManager.instances.thisPlayerTeam.CheckIfFirstTwoFainted())
                {
                    StartCoroutine(SwitchMonster());
                }
                else
                {
                    Debug.Log("Should Insert NBMon Destroy");
                    ActionLogic.instances.PlayerOneMonsterDiedCount--;
                    BattleManager.instances.allMonsterTeam1[0].Destroy();
                    StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));
                    Debug.Log("Code C");
                }
            }
        }
    }

    /// <summary>
    /// Waits two seconds, prepares the switch menu again, then lowers MonsterDiedIndex so the next
    /// replacement targets the previous slot, for example from 1 to 0.
    /// </summary>
    private IEnumerator SwitchMonster()
    {
        yield return new WaitForSeconds(2);
        BattleMenuInputSwitchCanvas.instances.PreparehMonsterViaTeamManager();
        BattleMenuInputSwitchCanvas.instances.MonsterDiedIndex--;
    }

    /// <summary>
    /// Team 2 switch. The old entry is not removed from the lists here.
    /// </summary>
    public void ReplaceNBMonPlayer2(NBMonOnScreen inputMonsterOnScreen, NBMonDataSave newMonsterData)
    {
        // Snapshot of the outgoing wrapper's slot data, used for the spawn below.
        var oldNBMonOnScreen = new NBMonOnScreen();

        var indexLocation = inputMonsterOnScreen.indexLocation;

        oldNBMonOnScreen.indexLocation = inputMonsterOnScreen.indexLocation;
        oldNBMonOnScreen.playerManagerPrefab = inputMonsterOnScreen.playerManagerPrefab;
        oldNBMonOnScreen.nBMonSpawnLocation = inputMonsterOnScreen.nBMonSpawnLocation;
        oldNBMonOnScreen.team = inputMonsterOnScreen.team;

        // Captured before the spawn appends the new wrapper to allMonsterTeam2, so this index
        // still refers to the outgoing monster.
        var ReplacedMonsterInAllMonsterList = BattleManager.instances.allMonsterTeam2.IndexOf(inputMonsterOnScreen);

        Debug.Log("MBMon's Location replaced! " + indexLocation);

        TeamManager teamManager = oldNBMonOnScreen.playerManagerPrefab.GetComponent<TeamManager>();

        SpawnNBMon(oldNBMonOnScreen.nBMonSpawnLocation, teamManager.monsterTemplate,
            oldNBMonOnScreen.playerManagerPrefab, indexLocation, oldNBMonOnScreen.team, newMonsterData, teamManager);

        Debug.Log(BattleManager.instances.allMonsterTeam2[ReplacedMonsterInAllMonsterList].monsterBridge.ThisMonsterData().nickName +
                  " has been destroyed!");

        Destroy(BattleManager.instances.allMonsterTeam2[ReplacedMonsterInAllMonsterList].monsterBridge.gameObject);
        Destroy(BattleManager.instances.allMonsterTeam2[ReplacedMonsterInAllMonsterList].gameObject);

        BattleCanvasManager.instances.UpdateAllMonsterLabel();
        BattleDescriptionManager.instance.NBMonSwitchingDescription(newMonsterData.owner, "Team 2", newMonsterData.nickName);

        BattleTurnManager.instances.TurnPlayer2.disableSwitchIndexList.Clear();

        // Team 2 uses a half-second delay throughout, where the team 1 path waits two seconds.
        if (!ActionLogic.instances.MonsterDied)
        {
            StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));
        }

        if (ActionLogic.instances.MonsterDied)
        {
            ActionLogic.instances.PlayerTwoMonsterDiedCount--;

            if (ActionLogic.instances.PlayerTwoMonsterDiedCount == 0)
            {
                // MonsterDied is cleared only once neither side has a pending death. The null
                // check also skips destroyed wrappers, because Unity objects compare equal to null
                // after destruction.
                if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
                {
                    ActionLogic.instances.MonsterDied = false;

                    foreach (var nbMonOnScreen in BattleManager.instances.allMonsterTeam2)
                    {
                        if (nbMonOnScreen == null) continue;

                        nbMonOnScreen.switchMonstersThisTurn = null;
                    }

                    if (BattleManager.instances.allMonsterOrder.Count == 1)
                    {
                        StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));
                    }

                    else if (BattleManager.instances.allMonsterOrder[0].team == "Team 2" ||
                             BattleManager.instances.allMonsterOrder[0].team == "Team 1")
                    {
                        StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));
                    }
                }
            }
            else
            {
                // With one death pending and a usable enemy monster left, the AI picks the
                // replacement after a delay. Otherwise the count is reduced again and the first
                // team 2 monster is destroyed; processing resumes only if player one has no
                // pending deaths.
                if (ActionLogic.instances.PlayerTwoMonsterDiedCount == 1 && !MockReferenceManager.instances.enemyPlayerTeam.CheckIfFirstTwoFainted())
                {
                    Debug.Log("This Code is working!");
                    StartCoroutine(AINBMonSwitchingLogicCoroutine(0.5f));
                }
                else
                {
                    Debug.Log("Should Insert NBMon Destroy");
                    ActionLogic.instances.PlayerTwoMonsterDiedCount--;
                    BattleManager.instances.allMonsterTeam2[0].Destroy();

                    if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
                    {
                        StartCoroutine(ActionLogic.instances.CheckNextSkill(0.5f));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits the given time, then always hands the wrapper at index 1 of allMonsterTeam2 to the AI
    /// switching logic.
    /// </summary>
    IEnumerator AINBMonSwitchingLogicCoroutine(float time)
    {
        yield return new WaitForSeconds(time);
        BattleAIManager.instances.AINBMonSwitchingLogic(BattleManager.instances.allMonsterTeam2[1]);
    }

    /// <summary>
    /// indexLocation indexes every per-slot array of the spawner, so it must be within each array's
    /// range. The spawned object is parented to that slot and then reset to its local origin.
    /// </summary>
    void SpawnNBMon(NBMonSpawnLocation spawnerLocation, GameObject spawnObject, PlayerManagerPrefab player,
        int indexLocation, string team, NBMonDataSave monsterData, TeamManager teamManager)
    {
        // set transform values for spawned Object
        GameObject spawnedObject =
            Instantiate(spawnObject, spawnerLocation.SpawnLocation[indexLocation].transform);

        // Getting components after spawn
        NBMonBridge nBMonBridge = spawnedObject.GetComponent<NBMonBridge>();

        // Linking the monster data
        nBMonBridge.LinkReferenceId(monsterData);

        // Linking the monster to its team manager
        nBMonBridge.teamManager = teamManager;

        //Linking Spawn Point
        nBMonBridge.SpawnPoint = spawnerLocation.SpawnLocation[indexLocation];
        // The slot object is activated because the monster is placed under it.
        nBMonBridge.SpawnPoint.SetActive(true);
        nBMonBridge.SpawnMesh();

        spawnedObject.transform.localPosition = Vector3.zero;
        spawnedObject.transform.localRotation = Quaternion.identity;

        //Resgister to onScreenMon handler (player List list)
        var spawnedObjectOnScreen = RegisterNBMon(spawnedObject, player, spawnerLocation, team, indexLocation);

        // The bridge and the wrapper point at each other from here on.
        nBMonBridge.monsterOnScreen = spawnedObjectOnScreen;

        // Any monster with at least 1 hp has its fainted flag cleared; at 0 hp the flag is left as
        // it was.
        if (nBMonBridge.ThisMonsterData().hp >= 1)
        {
            nBMonBridge.ThisMonsterData().fainted = false;
        }

        // Outside PVP, each new team 1 monster makes every team 2 AI monster pick a target again,
        // but only while no team 1 death is pending; that condition is the same for each loop
        // pass.
        if (!BattleManager.instances.isPVPBattle)
        {
            if (nBMonBridge.monsterOnScreen.team == "Team 1")
            {
                foreach (NBMonOnScreen nBMonOnScreen in BattleTurnManager.instances.TurnPlayer2.monsterTeam)
                {
                    if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
                    {
                        BattleAIManager.instances.ReAssignNBMonTarget(nBMonOnScreen);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears hasMovedThisTurn on every monster currently on screen, on both teams.
    /// </summary>
    public void ResetAllMonsterMoves()
    {
        foreach (NBMonOnScreen nBMonOnScreen in BattleManager.instances.allMonsterOnScreens)
        {
            nBMonOnScreen.hasMovedThisTurn = false;
        }
    }

    /// <summary>
    /// Builds the on-screen wrapper for a spawned monster. It also sets the bridge's on-destroy
    /// counter name to the monsterId followed by "_Defeated" and points the slot's HighlightDetect
    /// back at the wrapper.
    /// </summary>
    NBMonOnScreen RegisterNBMon(GameObject monsterObject, PlayerManagerPrefab player, NBMonSpawnLocation spawner, string team, int indexLocation)
    {
        var newSpawned = Instantiate(NBMonOnScreenPrefab,
            gameObject.transform);
        var newSpawnedComponent = newSpawned.GetComponent<NBMonOnScreen>();

        newSpawnedComponent.monsterGameObject = monsterObject;
        newSpawnedComponent.monsterBridge = monsterObject.GetComponent<NBMonBridge>();

        //Incriment On Destroy
        newSpawnedComponent.monsterBridge.ThisMonsterIncrementOnDestroy.variable =
            newSpawnedComponent.monsterBridge.ThisMonsterData().monsterId + "_Defeated";

        // player owner;
        newSpawnedComponent.owner = player.playerId;

        //Team
        newSpawnedComponent.team = team;

        //Monster Location Position
        newSpawnedComponent.indexLocation = indexLocation;

        //spawner monster spawn location;
        newSpawnedComponent.nBMonSpawnLocation = spawner;

        //player components;
        newSpawnedComponent.playerManagerPrefab = player;

        //Highlight Selection
        newSpawnedComponent.highlightObject = spawner.SelectHighlight[indexLocation];

        //Character Position for attack
        newSpawnedComponent.thisNBMonAttackedPosition = spawner.AttackPosition[indexLocation];

        //Give Reference to highlight detect to get monster that got selected on skill target selection
        spawner.SelectHighlight[indexLocation].GetComponent<HighlightDetect>().baseMonster = newSpawnedComponent;

        //Floating Texts
        newSpawnedComponent.NormalDamageTakenFloatingText = spawner.NormalDamageFeedback[indexLocation];
        newSpawnedComponent.EffectiveDamageTakenFloatingText = spawner.EffectiveDamageFeedback[indexLocation];
        newSpawnedComponent.IneffectiveDamageTakenFloatingText = spawner.IneffectiveDamageFeedback[indexLocation];
        newSpawnedComponent.HPDrainOrRecoveryFloatingText = spawner.HPDrainOrRecoveryFeedback[indexLocation];
        newSpawnedComponent.ENDrainOrRecoveryFloatingText = spawner.ENDrainOrRecoveryFeedback[indexLocation];
        newSpawnedComponent.EnergyDamageTakenFloatingText = spawner.EnergyDamageFeedback[indexLocation];

        // Monster Label

        newSpawnedComponent.monsterLabel = spawner.CanvasLabelLocation[indexLocation].GetComponent<CPMonsterLabel>();

        // The label is reset to a visible, non-fainted state because the slot may have shown a
        // fainted monster before.
        newSpawnedComponent.monsterLabel.onScreenMonsterLabel.FaintedText.SetActive(false);
        newSpawnedComponent.monsterLabel.onScreenMonsterLabel.LabelParent.SetActive(true);

        //MonsterName
        newSpawned.name = newSpawnedComponent.monsterBridge.ThisMonsterData().nickName;

        //register to All Monster Pool
        BattleManager.instances.allMonsterOnScreens.Add(newSpawnedComponent);

        // Only team 1 wrappers get a current-turn highlight. A team string other than the two
        // known values is added to allMonsterOnScreens only, with no team list.
        if (team == "Team 1")
        {
            newSpawnedComponent.currentTurnHighlightObject = spawner.CurrentTurnHighlightObject[indexLocation];
            BattleManager.instances.allMonsterTeam1.Add(newSpawnedComponent);
        }
        else if (team == "Team 2")
        {
            BattleManager.instances.allMonsterTeam2.Add(newSpawnedComponent);
        }

        return newSpawnedComponent;
    }
}
