/*
 * Represents one monster on the battlefield and ties together its scene object, its bridge to
 * saved data, its owning team and its UI feedbacks. Turn inputs are collected with AddSkillInput
 * and AddSwitchMonsterInput. When the monster faints, OnDeath marks its data fainted, may roll
 * loot, and hands off to DeathTeamLogic. That method, by team and battle type, either opens the
 * player's switch menu, asks the AI to switch, or schedules destruction after half a second.
 * Destruction pulls the monster out of the shared BattleManager lists, reassigns enemy AI targets
 * and destroys both the model and this object.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MoreMountains.Feedbacks;

public class NBMonOnScreen : MonoBehaviour
{
    public GameObject monsterGameObject;
    public NBMonBridge monsterBridge;
    public string owner;
    public string team;
    public List<SkillThisTurn> skillThisTurns;
    public BattleTurnPlayer.SwitchMonster switchMonstersThisTurn;
    public NBMonSpawnLocation nBMonSpawnLocation;
    public PlayerManagerPrefab playerManagerPrefab;
    public int indexLocation;

    public GameObject highlightObject;
    public GameObject currentTurnHighlightObject;
    public GameObject thisNBMonAttackedPosition;
    public bool hasMovedThisTurn;
    public bool haveInputSkill;
    public CPMonsterLabel monsterLabel;
    public MMFeedbacks NormalDamageTakenFloatingText;
    public MMFeedbacks EffectiveDamageTakenFloatingText;
    public MMFeedbacks IneffectiveDamageTakenFloatingText;
    public MMFeedbacks HPDrainOrRecoveryFloatingText;
    public MMFeedbacks ENDrainOrRecoveryFloatingText;
    public MMFeedbacks EnergyDamageTakenFloatingText;

    
    /// <summary>
    /// One queued skill use for the turn, with the skill, its user and its targets.
    /// </summary>
    [System.Serializable]
    public class SkillThisTurn
    { 
        public SkillsDataBase.SkillInfo skillData;
        public NBMonOnScreen originMonster;
        public List<NBMonOnScreen> targetMonster;
    }

    public void AddSwitchMonsterInput(BattleTurnPlayer.SwitchMonster switchMonster)
    {
        Debug.Log(switchMonster.removeMonster);
        switchMonstersThisTurn = switchMonster;
    }

    /// <summary>
    /// originMonster is left unset on the entry created here.
    /// </summary>
    public void AddSkillInput(SkillsDataBase.SkillInfo skill , List<NBMonOnScreen> targetMonster)
    {
        skillThisTurns.Add(new SkillThisTurn(){skillData = skill ,targetMonster = targetMonster});
    }

    /// <summary>
    /// Status effects are cleared before the team logic runs. Loot is rolled only for a Team 2
    /// death in a battle that is neither NPC nor PVP, and only when dataFromAzure is null.
    /// TryIncrement runs for every Team 2 death, whatever the battle type.
    /// </summary>
    public void OnDeath(ActionLogic.DataSendToUnity dataFromAzure)
    {   
        monsterBridge.ThisMonsterData().fainted = true;
        monsterBridge.ThisMonsterData().statusEffectList.Clear();

        if (team == "Team 2")
        {
            if (!BattleManager.instances.isNPCBattle && !BattleManager.instances.isPVPBattle)
            { 
                if (dataFromAzure == null)
                {
                    AddLootIntoBattleManagerItemDrops();
                }
            }
            
            monsterBridge.ThisMonsterIncrementOnDestroy.TryIncrement();
        }

        DeathTeamLogic();
    }

    /// <summary>
    /// Adds Random.Range rolls of realm shards and coins from the database entry to the battle
    /// totals, then rolls each loot entry. Random.Range(0, 100) with ints yields 0 to 99, so an
    /// RNGChance of 30 passes on 30 of the 100 values. Drops are merged by item name: an existing
    /// entry gains the quantity, otherwise a new entry is added with it.
    /// </summary>
    private void AddLootIntoBattleManagerItemDrops()
    {
        NBMonDatabase.MonsterInfo monsterFoundInBase =
            MockReferenceManager.instances.monsterDatabase.FindMonster(monsterBridge.ThisMonsterData().monsterId);
        BattleManager.instances.realmShardsGained +=
            Random.Range(monsterFoundInBase.RealmShardsMinimumm, monsterFoundInBase.RealmShardsMaximum);
        BattleManager.instances.realmCoinsGained +=
            Random.Range(monsterFoundInBase.RealmCoinMinimum, monsterFoundInBase.RealmCoinMaximum);

        foreach (var Loot in monsterFoundInBase.LootLists)
        {
            if (Loot.RNGChance > Random.Range(0, 100))
            {
                int itemQuantityDrop = Loot.ItemDrop.Quantity;
                PlayerItemSlotsData ItemFoundInBattleManager =
                    BattleManager.instances.FindItemDataInBattleManager(Loot.ItemDrop.ItemName);
                if (ItemFoundInBattleManager == null)
                {
                    PlayerItemSlotsData NewItemBattleManager = new PlayerItemSlotsData();
                    NewItemBattleManager.ItemName = Loot.ItemDrop.ItemName;
                    NewItemBattleManager.Quantity = Loot.ItemDrop.Quantity;
                    BattleManager.instances.ItemDrops.Add(NewItemBattleManager);
                }

                if (ItemFoundInBattleManager != null)
                {
                    ItemFoundInBattleManager.Quantity += itemQuantityDrop;
                }
            }
        }
    }

    /// <summary>
    /// Branches on team and battle type; a Team 2 death in a PVP battle matches none of the
    /// branches below.
    /// </summary>
    private void DeathTeamLogic()
    {
        if (team == "Team 1")
        {
            ActionLogic.instances.MonsterDied = true;
            ActionLogic.instances.PlayerOneMonsterDiedCount++;
            BattleMenuInputSwitchCanvas.instances.MonsterDiedIndex = indexLocation;
            // Once two Team 1 deaths are counted, the switch index is forced to 1 instead of this
            // monster's slot.
            if (ActionLogic.instances.PlayerOneMonsterDiedCount == 2)
            {
                BattleMenuInputSwitchCanvas.instances.MonsterDiedIndex = 1;
            }
            // Zeroing the bank leaves StatsAddExp nothing to add for this monster later.
            monsterBridge.ThisMonsterData().StatsResetExpStorage();
            // When the first two team slots have fainted and this is the only counted death, the
            // counter is rolled back and the monster is destroyed instead of opening the switch
            // menu.
            if (MockReferenceManager.instances.thisPlayerTeam.CheckIfFirstTwoFainted() && ActionLogic.instances.PlayerOneMonsterDiedCount == 1)
            {
                //reset death count
                ActionLogic.instances.PlayerOneMonsterDiedCount--;
                if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
                {
                    ActionLogic.instances.MonsterDied = false;
                }
                //delete monster
                StartCoroutine(DestroyThisNBMon(0.5f));
                
                if (!BattleManager.instances.isPVPBattle && team == "Team 1")
                {
                    foreach (var aliveMonster in BattleTurnManager.instances.TurnPlayer2.monsterTeam)
                    {
                        if (BattleManager.instances.allMonsterTeam1.Count != 0)
                            BattleAIManager.instances.ReAssignNBMonTarget(aliveMonster);
                    }
                }
                
                Debug.Log("Code A: Death Team 1, " + this.gameObject.name);
            }
            else
            {
                // MonsterDiedIndex changes here only if this monster is found in TurnPlayer1's
                // team.
                for (int checkingLocation = 0; checkingLocation < BattleTurnManager.instances.TurnPlayer1.monsterTeam.Count; checkingLocation++)
                {
                    if (this == BattleTurnManager.instances.TurnPlayer1.monsterTeam[checkingLocation])
                    {
                        BattleMenuInputSwitchCanvas.instances.MonsterDiedIndex = BattleTurnManager.instances.TurnPlayer1.monsterTeam[checkingLocation].indexLocation;
                    }
                }

                // The switch menu opens only while no Team 2 death is pending.
                if (ActionLogic.instances.PlayerTwoMonsterDiedCount == 0)
                {
                    //call switch monster canvas
                    StartCoroutine(CallMonsterViaTeamManagerCanvas(0.5f));
                }
            }
        }
        if (team == "Team 2" && BattleManager.instances.isNPCBattle)
        {
            // With two or fewer enemy monsters, or both front slots fainted, the enemy is removed.
            // Otherwise the first pending enemy death triggers AI switching, and later ones only
            // raise the counter.
            if (MockReferenceManager.instances.enemyPlayerTeam.CheckIfFirstTwoFainted() || MockReferenceManager.instances.enemyPlayerTeam.teamList.Count <= 2)
            {
                Debug.Log("Code B: Death Team 2, " + this.gameObject.name);
                StartCoroutine(DestroyThisNBMon_WildBattle(0.5f));
            }
            else
            {
                ActionLogic.instances.PlayerTwoMonsterDiedCount++;
                if (ActionLogic.instances.PlayerTwoMonsterDiedCount == 1)
                {
                    ActionLogic.instances.MonsterDied = true;
                    Debug.Log("Insert AILogic for NBMonSwitching here!");
                    BattleAIManager.instances.AINBMonSwitchingLogic(this);
                }
            }
        }

        // In a wild battle, every enemy death is removed after the delay.
        if (team == "Team 2" && !BattleManager.instances.isNPCBattle && !BattleManager.instances.isPVPBattle)
        {
            StartCoroutine(DestroyThisNBMon_WildBattle(0.5f));
        }
    }

    public IEnumerator CallMonsterViaTeamManagerCanvas(float time)
    {
        yield return new WaitForSeconds(time);
        BattleMenuInputSwitchCanvas.instances.PreparehMonsterViaTeamManager();

    }

    /// <summary>
    /// Removes the monster from the team and order lists after the wait, and Destroy then removes
    /// it from them again; Remove on an absent item just returns false. MonsterDied is cleared
    /// afterwards without checking any counter.
    /// </summary>
    public IEnumerator DestroyThisNBMon(float time)
    {
        yield return new WaitForSeconds(time);
        if (team == "Team 1")
        {
            BattleManager.instances.allMonsterTeam1.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        }

        if (team == "Team 2")
        {
            BattleManager.instances.allMonsterTeam2.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        }
        BattleManager.instances.allMonsterOrder.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        Destroy();
        ActionLogic.instances.MonsterDied = false;
    }

    /// <summary>
    /// The Team 2 death counter drops before the wait and is clamped at zero. MonsterDied is
    /// cleared only when no Team 1 death is pending.
    /// </summary>
    public IEnumerator DestroyThisNBMon_WildBattle(float time)
    {
        ActionLogic.instances.PlayerTwoMonsterDiedCount--;
        if (ActionLogic.instances.PlayerTwoMonsterDiedCount < 0)
        {
            ActionLogic.instances.PlayerTwoMonsterDiedCount = 0;
        }

        yield return new WaitForSeconds(time);
        if (team == "Team 1")
        {
            BattleManager.instances.allMonsterTeam1.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        }

        if (team == "Team 2")
        {
            BattleManager.instances.allMonsterTeam2.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        }
        BattleManager.instances.allMonsterOrder.Remove(this.gameObject.GetComponent<NBMonOnScreen>());
        Destroy();
        if (ActionLogic.instances.PlayerOneMonsterDiedCount == 0)
        {
            ActionLogic.instances.MonsterDied = false;
        }
    }

    /// <summary>
    /// Hides the label, shows the fainted text and deactivates the spawn point. It removes this
    /// monster from the BattleManager lists before AI targets are reassigned, so the reassignment
    /// sees the lists without it.
    /// </summary>
    public void Destroy()
    {
        NBMonOnScreen thisMonOnScreen = this.gameObject.GetComponent<NBMonOnScreen>();
        monsterLabel.onScreenMonsterLabel.LabelParent.SetActive(false);
        monsterLabel.onScreenMonsterLabel.FaintedText.SetActive(true);
        monsterBridge.SpawnPoint.SetActive(false);
        BattleManager.instances.allMonsterOrder.Remove(thisMonOnScreen);
        BattleManager.instances.allMonsterOnScreens.Remove(thisMonOnScreen);
        if (team == "Team 1")
        {
            BattleManager.instances.allMonsterTeam1.Remove(thisMonOnScreen);
        } else if (team == "Team 2")
        {
            BattleManager.instances.allMonsterTeam2.Remove(thisMonOnScreen);
        }
        
        foreach (var aliveMonster in BattleTurnManager.instances.TurnPlayer2.monsterTeam)
        {
            // To prevent null error, if all Player 1 monster slot is occupied. 
            if (BattleManager.instances.allMonsterTeam1.Count != 0)
                BattleAIManager.instances.ReAssignNBMonTarget(aliveMonster);
        }
        // These one-argument calls are Unity's Object.Destroy, not this method; Unity removes the
        // objects at the end of the frame, so this method still runs to completion.
        Destroy(monsterGameObject);
        Destroy(this.gameObject);
    }
}
