/*
 * Starts an NPC battle. With no logged-in PlayFab entity it copies this NPC's team into the enemy
 * team locally; otherwise it calls the cloud function "GenerateEnemyTeamData" with battle category
 * 1 and this NPC's index. Either way it then sets the NPC flags, turn limit and music on the enemy
 * team, sets the environment and starts the "NPCBattle" game. It does not wait for the cloud call,
 * whose result is only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;

public class NPCBattleTrigger : MonoBehaviour
{
    public BattleTrigger ThisNPCBattleTrigger;

    public TeamManager ThisNPCTeam;
    public TeamManager EnemyInformation;

    public int NPCBattleIndex;

    public void FindThisObject()
    {
        // Find by this object's own name returns the first active object with that name, which can
        // be another NPC sharing the name.
        NPCBattleTrigger npcData = GameObject.Find(gameObject.name).GetComponent<NPCBattleTrigger>();
        if (npcData != null)
        {
            npcData.TriggerBattle();
        }
    }

    public void TransferDataToEnemyTeam()
    {
        // The field is assigned directly; no per-element copy is made here.
        EnemyInformation.teamList = ThisNPCTeam.teamList;
    }

    #region Requests from Azure
    public void GetEnemyInformationOnline()
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "GenerateEnemyTeamData",
            FunctionParameter = new Dictionary<string, object>()
                {
                    { "BattleCategory", 1 },
                    { "DataID", NPCBattleIndex }
                 },
            GeneratePlayStreamEvent = false,
        }, (ExecuteFunctionResult result) =>
        {
            Debug.Log(string.Format("Generate Enemy NPC Team Data in Azure success! Time Taken: {0} ms", result.ExecutionTimeMilliseconds));
        }, (PlayFabError error) =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        });
    }
    #endregion

    public void TriggerBattle()
    {
        // An empty EntityId means no player is logged in to PlayFab, so the team comes from local
        // data.
        if(string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            TransferDataToEnemyTeam();
        }

        else
        {
            GetEnemyInformationOnline();
        }

        // These run after either branch.
        EnemyInformation.isNPC = true;
        EnemyInformation.isBoss = false;
        EnemyInformation.BattleTurnLimit = ThisNPCTeam.BattleTurnLimit;
        EnemyInformation.MusicName = ThisNPCTeam.MusicName;

        MockReferenceManager.instances.Environment = ThisNPCTeam.Environment;
        ThisNPCBattleTrigger.StartGame("NPCBattle");
    }
}
