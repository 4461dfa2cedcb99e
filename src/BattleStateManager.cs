/*
 * Decides at battle start which side gets the opening advantage, then asks OrderLogic to build the
 * turn order with a matching value (1 for the player, 0 for neutral, -1 for the enemy). It also
 * sends the matching encounter text to BattleDescriptionManager and starts FirstEncounterText. NPC
 * battles against a non-human team and non-human boss battles always take the neutral order. Other
 * battles use the advantage flags on the MockReferenceManager found by tag, and fall back to a
 * random roll when none is set. Every collaborator is reached through a static singleton, so
 * BattleState must only be called after those components have been enabled.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class BattleStateManager : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in OnEnable, so the most recently enabled BattleStateManager is the
    /// one other code reaches.
    /// </summary>
    public static BattleStateManager instances;

    /// <summary>
    /// Set to true only by the two enemy-advantage branches of BattleState and never cleared here,
    /// so it stays true for the rest of this component's life.
    /// </summary>
    public bool enemyAdvantage;

    /// <summary>
    /// Becomes true only when FirstEncounterText finishes its wait, and it is never reset here.
    /// </summary>
    public bool firstEncounterDescription;

    void OnEnable()
    {
        instances = this;
    }


    /// <summary>
    /// ServerBattle is passed unchanged to whichever OrderLogic method the chosen branch calls.
    /// </summary>
    public void BattleState(bool ServerBattle = false)
    {
        Debug.Log($"{BattleManager.instances.isNPCBattle}/" +
                  $"{!MockReferenceManager.instances.enemyPlayerTeam.isHuman}");

        // An NPC battle only takes this branch when the enemy team is not human; a human enemy
        // falls through to the boss check and then to the advantage logic.
        if (BattleManager.instances.isNPCBattle &&
            !MockReferenceManager.instances.enemyPlayerTeam.isHuman)
        {
            // The NPC branch always uses the neutral order value 0, whatever the advantage flags
            // say.
            OrderLogic.instances.EvaluateOrder(0, ServerBattle);

            // A single-member NPC team sends an empty second name; the fourth flag is the one set
            // only on this NPC path, together with the owner of the first team member.
            if (MockReferenceManager.instances.enemyPlayerTeam.teamList.Count == 1)
            {
                BattleDescriptionManager.instance.EncounterDescription
                    (
                        false,
                        false,
                        false,
                        true,
                        MockReferenceManager.instances.enemyPlayerTeam.teamList[0].owner,
                        MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                        String.Empty
                    );
            }

            // Any count other than one reads teamList[1], so this path expects the NPC team to
            // hold at least two entries.
            if (MockReferenceManager.instances.enemyPlayerTeam.teamList.Count != 1)
            {
                BattleDescriptionManager.instance.EncounterDescription
                    (
                        false,
                        false,
                        false,
                        true,
                        MockReferenceManager.instances.enemyPlayerTeam.teamList[0].owner,
                        MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                        MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                    );
            }

            StartCoroutine(FirstEncounterText());
        }
        else if (MockReferenceManager.instances.enemyPlayerTeam.isBoss && !MockReferenceManager.instances.enemyPlayerTeam.isHuman)
        {
            OrderLogic.instances.EvaluateOrder(0, ServerBattle);
            // Only the first flag is set, and the name comes from the first spawned enemy in
            // allMonsterTeam2 through its bridge rather than from teamList.
            BattleDescriptionManager.instance.EncounterDescription
                (
                    true,
                    false,
                    false,
                    false,
                    string.Empty,
                    BattleManager.instances.allMonsterTeam2[0].monsterBridge.ThisMonsterData().nickName,
                    string.Empty
                );
            StartCoroutine(FirstEncounterText());
        }
        else
        {
            // This branch looks the manager up by tag instead of using
            // MockReferenceManager.instances; FindGameObjectWithTag returns null when nothing
            // carries the tag, so the GetComponent call would then throw.
            MockReferenceManager mockDatabaseManager =
                GameObject.FindGameObjectWithTag("MockDatabase Manager")
                    .GetComponent<MockReferenceManager>();

            // The three flags are tested in the order player, neutral, enemy, and the first true
            // one wins, so the random roll only happens when all three are false.
            if (mockDatabaseManager.IsPlayerBattleAdvantage)
            {
                OrderLogic.instances.PlayerAdvantageEvaluateOrder(1, ServerBattle);
                
                // The count check uses the spawned allMonsterTeam2, but the names come from
                // enemyPlayerTeam.teamList. A count other than 1 or 2 sends no description, yet
                // the coroutine still starts.
                if (BattleManager.instances.allMonsterTeam2.Count == 1)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            true,
                            false,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            string.Empty
                        );
                }

                if (BattleManager.instances.allMonsterTeam2.Count == 2)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            true,
                            false,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                        );
                }

                
                Debug.Log("Player's Battle Advantage!");
                StartCoroutine(FirstEncounterText());
                
            }

            else if (mockDatabaseManager.NoOneHasAdvantage)
            {
                OrderLogic.instances.EvaluateOrder(0, ServerBattle);
                
                if (BattleManager.instances.allMonsterTeam2.Count == 1)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            false,
                            false,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            string.Empty
                        );
                }

                if (BattleManager.instances.allMonsterTeam2.Count == 2)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            false,
                            false,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                        );
                }
                
                Debug.Log("Normal Battle!");
                StartCoroutine(FirstEncounterText());
            }

            else if (mockDatabaseManager.IsEnemyBattleAdvantage)
            {
                // The enemy-advantage order value is -1, and the flag set on the next line records
                // this outcome for other code to read.
                OrderLogic.instances.EnemyAdvantageEvaluateOrder(-1, ServerBattle);
                enemyAdvantage = true;
                
                if (BattleManager.instances.allMonsterTeam2.Count == 1)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            false,
                            true,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            string.Empty
                        );
                }

                if (BattleManager.instances.allMonsterTeam2.Count == 2)
                {
                    BattleDescriptionManager.instance.EncounterDescription
                        (
                            false,
                            false,
                            true,
                            false,
                            string.Empty,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                            MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                        );
                }
                
                Debug.Log("Enemy Advantage Battle!");
                StartCoroutine(FirstEncounterText());
            }
            else
            {
                // The int overload of Random.Range excludes the upper bound, so the roll lies in 0
                // to 999 and every value falls into exactly one of the three branches below.
                int RandomAdvantage = Random.Range(0, 1000);

                // 668–999 is 332 values for the player, 334–667 is 334 for neutral and 0–333 is
                // 334 for the enemy.
                if (RandomAdvantage > 667)
                {
                    OrderLogic.instances.PlayerAdvantageEvaluateOrder(1, ServerBattle);

                    if (BattleManager.instances.allMonsterTeam2.Count == 1)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                true,
                                false,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                string.Empty
                            );
                    }

                    if (BattleManager.instances.allMonsterTeam2.Count == 2)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                true,
                                false,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                            );
                    }
                    
                    Debug.Log("Player's Battle Advantage!");
                    StartCoroutine(FirstEncounterText());
                }

                else if (RandomAdvantage >= 334 && RandomAdvantage <= 667)
                {
                    OrderLogic.instances.EvaluateOrder(0, ServerBattle);

                    if (BattleManager.instances.allMonsterTeam2.Count == 1)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                false,
                                false,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                string.Empty
                            );
                    }

                    if (BattleManager.instances.allMonsterTeam2.Count == 2)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                false,
                                false,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                            );
                    }
                    
                    Debug.Log("Normal Battle!");
                    StartCoroutine(FirstEncounterText());
                }

                else if (RandomAdvantage < 334)
                {
                    OrderLogic.instances.EnemyAdvantageEvaluateOrder(-1, ServerBattle);
                    enemyAdvantage = true;
                    
                    if (BattleManager.instances.allMonsterTeam2.Count == 1)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                false,
                                true,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                string.Empty
                            );
                    }

                    if (BattleManager.instances.allMonsterTeam2.Count == 2)
                    {
                        BattleDescriptionManager.instance.EncounterDescription
                            (
                                false,
                                false,
                                true,
                                false,
                                string.Empty,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[0].nickName,
                                MockReferenceManager.instances.enemyPlayerTeam.teamList[1].nickName
                            );
                    }
                    
                    Debug.Log("Enemy Advantage Battle!");
                    StartCoroutine(FirstEncounterText());
                }
            }
        }
    }

    /// <summary>
    /// Runs after the order has been evaluated. It hides the input menu, shows the message menu and
    /// sorts the turn order, then keeps the battle buttons disabled for the canvas wait before
    /// marking the first description as shown.
    /// </summary>
    private IEnumerator FirstEncounterText()
    {
        BattleCanvasManager.instances.InputMenuSetActive(false);
        BattleCanvasManager.instances.MessageMenuSetActive(true);
        // The sort replaces allMonsterOrder with a new list ordered by battleSpeed from highest to
        // lowest. OrderByDescending is stable, so monsters with equal speed keep the order
        // OrderLogic gave them; for example, speeds 5, 9, 5 become 9, 5, 5.
        BattleManager.instances.allMonsterOrder = BattleManager.instances.allMonsterOrder
            .OrderByDescending(f => f.monsterBridge.ThisMonsterData().battleSpeed).ToList();
        AllBattleButtonsScript.instance.DisableAllButtons();
        // Buttons stay disabled for timeToWaitForCanvas seconds so the player cannot act while the
        // encounter text is on screen.
        yield return new WaitForSeconds(BattleManager.instances.timeToWaitForCanvas);
        AllBattleButtonsScript.instance.EnableAllButtons();
        firstEncounterDescription = true;
    }
}
