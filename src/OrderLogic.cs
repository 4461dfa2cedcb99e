/*
 * Builds the battle's turn order in BattleManager.allMonsterOrder. In local mode it appends
 * monsters that have not moved this turn, taken from team 1, team 2 or every on-screen monster. It
 * then sorts that order and both team lists by battleSpeed, fastest first. In server mode it calls
 * the PlayFab CloudScript function "EvaluateOrder" with the battle advantage and turn number. It
 * appends on-screen monsters in the returned unique-ID order, reloads both teams from user data,
 * and then calls TurnStart or SetupBattleOnlineMode. The static instances field is set in
 * OnEnable, so callers need this component to have been enabled.
 */
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrderLogic : MonoBehaviour
{
    /// <summary>
    /// Points at the most recently enabled OrderLogic; other scripts reach the turn-order logic
    /// through it.
    /// </summary>
    public static OrderLogic instances;

    void OnEnable() { instances = this; }

    /// <summary>
    /// In local mode only team 1's unmoved monsters enter the order; BattleCondition is used only
    /// in server mode.
    /// </summary>
    public void PlayerAdvantageEvaluateOrder(int BattleCondition = 1, bool ServerBattle = false)
    {
        if(ServerBattle)
        { 
            // Returns before SortOrder, so an order built from the server keeps the server's
            // sequence instead of being re-sorted by speed.
            CallAzureAPIToEvaluateOrder(BattleCondition); return; 
        }
        else
        {
            foreach (NBMonOnScreen monster in BattleManager.instances.allMonsterTeam1)
            {
                if (!monster.hasMovedThisTurn)
                {
                    BattleManager.instances.allMonsterOrder.Add(monster);
                }
            }
        }

        SortOrder();
    }

    /// <summary>
    /// Mirror of the player-advantage case, filling the order from team 2 only.
    /// </summary>
    public void EnemyAdvantageEvaluateOrder(int BattleCondition = -1, bool ServerBattle = false)
    {
        if (ServerBattle)
        {
            CallAzureAPIToEvaluateOrder(BattleCondition); return;
        }
        else
        {
            foreach (NBMonOnScreen monster in BattleManager.instances.allMonsterTeam2)
            {
                if (!monster.hasMovedThisTurn)
                {
                    BattleManager.instances.allMonsterOrder.Add(monster);
                }
            }
        }

        SortOrder();
    }

    public void EvaluateOrder(int BattleCondition = 0, bool ServerBattle = false, bool NotFirstTurn = false)
    {
        if (ServerBattle)
        {
            CallAzureAPIToEvaluateOrder(BattleCondition, NotFirstTurn); return;
        }

        // Local mode only: if an order is already pending, nothing is appended or re-sorted. The
        // server path above runs before this guard.
        if (BattleManager.instances.allMonsterOrder.Count > 0) { return; }

        foreach (NBMonOnScreen monster in BattleManager.instances.allMonsterOnScreens)
        {
            if (!monster.hasMovedThisTurn)
            {
                BattleManager.instances.allMonsterOrder.Add(monster);
            }
        }

        if (MockReferenceManager.instances.enemyPlayerTeam.isBoss && !MockReferenceManager.instances.enemyPlayerTeam.isHuman)
        {
            // The int overload of Random.Range gives 1 to 99, so a bossTeamDuplicateTurnRNG of 50
            // passes for rolls 1 to 50, which is 50 of 99. When it passes, team 2's first monster
            // is appended a second time and gets an extra slot. It is taken before SortOrder
            // re-sorts team 2, and team 2 must not be empty.
            if(MockReferenceManager.instances.enemyPlayerTeam.bossTeamDuplicateTurnRNG >= UnityEngine.Random.Range(1, 100))
            {
                BattleManager.instances.allMonsterOrder.Add(BattleManager.instances.allMonsterTeam2[0]);
            }
        }

        SortOrder();
    }


    private void CallAzureAPIToEvaluateOrder(int BattleCondition, bool NotFirstTurn = false)
    {
        BattleCanvasManager.instances.movementDescription.text = "Loading Connection ...";

        // The entity comes from PlayFab's static player settings, so the player must already be
        // logged in. On success the order is rebuilt and then the team data is refreshed.
        PlayFabCloudScriptAPI.ExecuteFunction(new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId, //Get this from when you logged in,
                Type = PlayFabSettings.staticPlayer.EntityType, //Get this from when you logged in
            },
            FunctionName = "EvaluateOrder",
            FunctionParameter = new Dictionary<string, object>() { { "BattleAdvantage", BattleCondition }, { "Turn", BattleManager.instances.turn } }, //The parameter provided to your function
            GeneratePlayStreamEvent = false, //Optional - Shows this event in PlayStream
        }, result => {
            Debug.LogError("Put the Turn Order from Azure to PlayFab Success! " + $"{result.FunctionResult}, Time Taken: {result.ExecutionTimeMilliseconds} ms");

            // FunctionResult is expected to be a JSON array of unique-ID strings, in turn order.
            List<string>OrderList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(result.FunctionResult.ToString());
            SortByUID(OrderList);
            // Team data is reloaded only after the order is built. NotFirstTurn then chooses
            // between TurnStart and the initial online setup.
            UpdateMonsterDataFromPlayFab(NotFirstTurn);
        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        });
    }

    /// <summary>
    /// The empty request reads the user's data. A missing key leaves that team's teamList as it
    /// was. On error the failure is only logged and the battle does not advance.
    /// </summary>
    void UpdateMonsterDataFromPlayFab(bool NotFirstTurn)
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest()
        {
        },
     result => {
         if (result.Data.ContainsKey("CurrentPlayerTeam"))
         {
             BattleManager.instances.PlayerTeam.GetComponent<TeamManager>().teamList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
         }
         if (result.Data.ContainsKey("EnemyTeam"))
         {
             BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().teamList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["EnemyTeam"].Value);
         }

         BattleCanvasManager.instances.UpdateAllMonsterLabel();

         if (NotFirstTurn) { BattleManager.instances.TurnStart(); } else { BattleManager.instances.SetupBattleOnlineMode(); }


     },
     error =>
     {
         Debug.LogError(error.GenerateErrorReport());
     });
    }

    /// <summary>
    /// The outer loop follows OrderList, so the result keeps the server's order. IDs with no
    /// on-screen match are skipped, and every on-screen monster with a matching ID is added. The
    /// list is appended to, not cleared.
    /// </summary>
    void SortByUID(List<string>OrderList)
    {
        List<NBMonOnScreen> OnScreenMonster = BattleManager.instances.allMonsterOnScreens;

        for (int i = 0; i < OrderList.Count; i++) 
        {
            for (int j = 0; j < OnScreenMonster.Count; j++)
            {
                if(OnScreenMonster[j].monsterBridge.ThisMonsterData().uniqueId == OrderList[i])
                {
                    BattleManager.instances.allMonsterOrder.Add(OnScreenMonster[j]);
                }
            }
        }
    }

    void SortOrder()
    {
        // OrderByDescending is a stable sort, so ties keep their insertion order. For example,
        // A(30), B(50), C(30) becomes B, A, C, and a boss's duplicate entry stays next to its
        // twin.
        BattleManager.instances.allMonsterOrder = BattleManager.instances.allMonsterOrder.OrderByDescending(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();

        // Each team list is replaced by a new sorted list; empty teams are left untouched.
        if (BattleManager.instances.allMonsterTeam1.Count > 0)
        {
            BattleManager.instances.allMonsterTeam1 = BattleManager.instances.allMonsterTeam1.OrderByDescending(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();
        }

        if (BattleManager.instances.allMonsterTeam2.Count > 0)
        {
            BattleManager.instances.allMonsterTeam2 = BattleManager.instances.allMonsterTeam2.OrderByDescending(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();
        }
    }
}
