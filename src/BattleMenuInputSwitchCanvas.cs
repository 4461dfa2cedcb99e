/*
 * Handles team one bringing a monster in, either by choice during input or to replace one that
 * fainted. PreparehMonsterViaTeamManager opens the team canvas in switch-in mode; a swap-in button
 * then calls OnClickSwitch, which picks the outgoing monster and, when a PlayFab entity is logged
 * in, first reports the swap to a cloud function and continues only on success.
 * SecondPartOfOnClickSwitch queues the switch: a voluntary swap becomes the acting monster's turn
 * input and the turn advances, while a fainted monster is replaced after a short delay.
 */
using Newtonsoft.Json;
using PlayFab;
using PlayFab.CloudScriptModels;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleMenuInputSwitchCanvas : MonoBehaviour
{
    public static BattleMenuInputSwitchCanvas instances;
    /// <summary>
    /// Cleared when the team canvas opens and by CancelInput; not read in this class.
    /// </summary>
    public bool prepareToSwitchModeOn;

    /// <summary>
    /// Turn loop index stored in a fainted-replacement switch; it is not assigned in this class.
    /// </summary>
    public int MonsterDiedIndex;

    private void OnEnable()
    {
        instances = this;
    }

    public void PreparehMonsterViaTeamManager()
    {
        // Drops entries whose on-screen object was destroyed, which compare equal to null under
        // Unity's overloaded equality, so later index lookups skip them.
        BattleManager.instances.allMonsterOnScreens.RemoveAll(x => x == null);
        BattleManager.instances.allMonsterTeam1.RemoveAll(x => x == null);
        BattleManager.instances.allMonsterTeam2.RemoveAll(x => x == null);

        PlayerCanvasManager.instances.ToggleTeamCanvasManagerParent(true);
        prepareToSwitchModeOn = false;
        TeamCanvasManager.instances.canvasStatus = TeamCanvasManager.CanvasStatus.SwitchMonsterIn;
        TeamCanvasManager.instances.Refresh();

        // After a faint the close button is hidden, so the canvas cannot be dismissed without
        // picking a replacement.
        if (ActionLogic.instances.MonsterDied)
        {
            PlayerCanvasManager.instances.TeamCanvasCloseButton.gameObject.SetActive(false);
        }

        if (ItemBattleManager.instance.ItemBattleInventoryCanvas.activeInHierarchy == true)
        {
            ItemBattleManager.instance.CloseItemCanvas();
        }
    }

    public void OnClickSwitch(int monsterIndexLocationToEnter)
    {
        // By default the outgoing monster is the one whose turn it is; when any team-one monster
        // has died this turn, the last fainted one in the list is taken instead.
        int turnPlayerIndex = BattleTurnManager.instances.TurnPlayer1.currentLoop;
        NBMonOnScreen monsterToRemove = BattleManager.instances.allMonsterTeam1[turnPlayerIndex];

        if (ActionLogic.instances.PlayerOneMonsterDiedCount != 0)
        {
            monsterToRemove = FindFaintedNBMonFromTeam(BattleManager.instances.allMonsterTeam1);
        }

        BattleTurnPlayer turnPlayerOne = BattleTurnManager.instances.TurnPlayer1;
        NBMonDataSave enterMonster = MockReferenceManager.instances.thisPlayerTeam.teamList[monsterIndexLocationToEnter];
        // A non-empty PlayFab entity id is treated as online mode.
        bool IsPlayFabServer = !string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId);

        if (IsPlayFabServer)
        {
            Debug.Log($"Is ServerMode? {IsPlayFabServer}, Monster Switching {enterMonster.nickName}, Monster that will be Switched {monsterToRemove.monsterBridge.ThisMonsterData().nickName}");

            NBMonSwitchingInput monsterSwitchingInput = new NBMonSwitchingInput()
            {
                MonsterUniqueID_Switch = enterMonster.uniqueId,
                MonsterUniqueID_TargetSwitched = monsterToRemove.monsterBridge.ThisMonsterData().uniqueId,
                TeamCredential = "Team 1",
            };

            // The public field names become the JSON keys the cloud function receives inside
            // SwitchInput.
            string Json = JsonConvert.SerializeObject(monsterSwitchingInput);
            Debug.Log(Json);

            PlayerSwitchingInput(Json, turnPlayerOne, monsterToRemove, enterMonster, monsterIndexLocationToEnter);
        }
        else
        {
            SecondPartOfOnClickSwitch(turnPlayerOne, monsterToRemove, enterMonster, monsterIndexLocationToEnter);
        }
    }

    /// <summary>
    /// monsterToSwitchOut is the monster leaving the field.
    /// </summary>
    public void SecondPartOfOnClickSwitch(BattleTurnPlayer turnPlayerOne, NBMonOnScreen monsterToSwitchOut, NBMonDataSave monsterDataToEnter, int monsterIndexLocationToEnter)
    {
        // The fainted check comes after the cutscene stops but before the team canvas is hidden,
        // so choosing a fainted monster leaves the canvas open and queues nothing.
        BattleCutsceneManager.instances.StopCutscene();

        if (monsterDataToEnter.fainted == true)
        {
            Debug.Log("You are choosing an NBMon that already fainted!");
            return;
        }
        //Hide The UI of Team when the cutscene start
        PlayerCanvasManager.instances.ToggleTeamCanvasManagerParent(false);

        // From here the switch is committed: the team button is flagged for this turn and the
        // battle buttons are disabled here.
        TeamButtonScript.instance.SwitchedThisTurn = true;

        AllBattleButtonsScript.instance.DisableAllButtons(); // we need to disable the buttonto prevent second command from the player, player Cant Just Switch multiple time

        Debug.LogError($"Monster has Died? {ActionLogic.instances.MonsterDied}");

        if (ActionLogic.instances.MonsterDied == false)
        {
            //ini kalo monster belum fainted, tapi mau ganti monster
            turnPlayerOne.selectedMonsterToSwitch = new BattleTurnPlayer.SwitchMonster()
            {
                removeMonster = monsterToSwitchOut,
                switchMonsterTeamLocation = monsterIndexLocationToEnter,
                team = BattleManager.instances.currentSelectingTeam,
                loopIndex = BattleTurnManager.instances.TurnPlayer1.currentLoop,
                TriggerSwitchMonster = true,
                enterMonsterData = monsterDataToEnter
            };

            // The switch is recorded as this turn's input for the monster at currentLoop before
            // the turn advances.
            BattleManager.instances.allMonsterTeam1[turnPlayerOne.currentLoop].AddSwitchMonsterInput(turnPlayerOne.selectedMonsterToSwitch);
            turnPlayerOne.GoNextMonster();
            BattleManager.instances.DoBattle();
        }
        else
        {
            //ini kalo monster udah fainted dan harus ganti monster
            BattleManager.instances.allMonsterTeam1 = BattleManager.instances.allMonsterTeam1.OrderBy(f => f.indexLocation).ToList();

            turnPlayerOne.selectedMonsterToSwitch = new BattleTurnPlayer.SwitchMonster()
            {
                removeMonster = monsterToSwitchOut,
                switchMonsterTeamLocation = monsterIndexLocationToEnter,
                team = BattleManager.instances.currentSelectingTeam,
                loopIndex = MonsterDiedIndex,
                TriggerSwitchMonster = true,
                enterMonsterData = monsterDataToEnter
            };

            // The switch is attached to the fainted monster itself and carried out by
            // ReplaceFaintedNBMon after 0.5 seconds, without going through DoBattle.
            monsterToSwitchOut.AddSwitchMonsterInput(turnPlayerOne.selectedMonsterToSwitch);
            Debug.Log($"Monster want to Switch because Fainted: {monsterToSwitchOut.monsterBridge.ThisMonsterData().nickName}");
            StartCoroutine(ReplaceFaintedNBMon(0.5f, monsterToSwitchOut));
        }

        turnPlayerOne.disableSwitchIndexList.Add(monsterIndexLocationToEnter); //for disabling this monster to appear on switch canvas
    }

    /// <summary>
    /// After the delay, reads removeMonster and enterMonsterData back from the monster's
    /// switchMonstersThisTurn. It runs as a coroutine on this component, so disabling it before the
    /// delay ends skips the replacement.
    /// </summary>
    IEnumerator ReplaceFaintedNBMon(float time, NBMonOnScreen monsterToSwitchOut)
    {
        yield return new WaitForSeconds(time);
        BattleTeamManager.instances.ReplaceNBMon(monsterToSwitchOut.switchMonstersThisTurn.removeMonster, monsterToSwitchOut.switchMonstersThisTurn.enterMonsterData);
    }

    public void CancelInput()
    {
        prepareToSwitchModeOn = false;
    }

    /// <summary>
    /// Calls the NBMonSwitching cloud function as the logged-in entity. Only the success callback
    /// continues to SecondPartOfOnClickSwitch; on error the report is logged and no switch is
    /// queued.
    /// </summary>
    public void PlayerSwitchingInput(string InputJsonString, BattleTurnPlayer turnPlayerOne, NBMonOnScreen monsterToSwitchOut, NBMonDataSave monsterDataToEnter, int monsterIndexLocationToEnter)
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType
            },
            FunctionName = "NBMonSwitching",
            FunctionParameter = new Dictionary<string, object>()
            {
                {"SwitchInput", InputJsonString}
            },
            GeneratePlayStreamEvent = false

        }, (result) =>
        {
            SecondPartOfOnClickSwitch(turnPlayerOne, monsterToSwitchOut, monsterDataToEnter, monsterIndexLocationToEnter);
        }, (error) =>
        {
            Debug.Log($"Opps Something went wrong: {error.GenerateErrorReport()}");
        });
    }

    /// <summary>
    /// Scans from the end, so the fainted monster with the highest list index is returned; for [A,
    /// B fainted, C fainted] it returns C. Returns null when none has fainted.
    /// </summary>
    public NBMonOnScreen FindFaintedNBMonFromTeam(List<NBMonOnScreen> Team)
    {
        for(int i = Team.Count - 1; i >= 0; i--)
        {
            if (Team[i].monsterBridge.ThisMonsterData().fainted == true)
            {
                return Team[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Payload for the cloud function; this class always sends Team 1 as TeamCredential.
    /// </summary>
    public class NBMonSwitchingInput
    {
        public string MonsterUniqueID_Switch;
        public string MonsterUniqueID_TargetSwitched;
        public string TeamCredential;
    }
}
