/*
 * Builds the end-of-battle screen for the player's team: one EXP card per team monster, realm coin
 * and shard totals, and one reward card per item drop, while crediting those rewards to
 * PlayerInventory. BattleCanvasManager.TriggerBattleEndCanvas calls GenerateStuffs, which fills
 * the cards with before-battle EXP values and then grants rewards; the AfterBattle methods later
 * refill the same cards with post-battle values. OnEnable resolves the stats calculator and the
 * player's TeamManager and destroys reward cards left from an earlier showing, so it must run
 * before any fill method.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Opsive.UltimateCharacterController.Demo.UI;
using UnityEngine.Events;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;

public class BattleEndCanvas : MonoBehaviour
{
    [Header("EXP Cards")]
    public List<GameObject> EXPCards;

    [Header("Stats Calculation")]
    public NBMonStatsCalculation NBMonStatsCalculation;

    [Header("RES and REC Texts")]
    public TextMeshProUGUI RES_Text;
    public TextMeshProUGUI REC_Text;

    [Header("Mock Reference Manager Component")]
    [SerializeField] private GameObject PlayerComponent;
    [SerializeField] private InventoryItems ItemDatabase;
    public PlayerInventoryData PlayerInventory;
    private TeamManager ThisPlayerTeam;

    [Header("Reward Components")]
    public Transform RewardTransform;
    public GameObject RewardCardPrefab;
    public List<GameObject> RewardCards;

    public static BattleEndCanvas instance;
    /// <summary>
    /// Static access point used by BattleCanvasManager; set in Awake rather than on each enable.
    /// </summary>
    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        if (this.NBMonStatsCalculation == null)
        {
            // Fallback lookup by tag; if no active object carries the tag the lookup yields null
            // and GetComponent throws.
            this.NBMonStatsCalculation = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<NBMonStatsCalculation>();
        }

        ThisPlayerTeam = PlayerComponent.GetComponent<TeamManager>();
        ClearRewardCards();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, but the list is emptied at once, so new cards
    /// can be added in the same frame.
    /// </summary>
    public void ClearRewardCards()
    {
        foreach(GameObject item in RewardCards)
        {
            Destroy(item);
        }
        RewardCards.Clear();
    }


    public void GenerateStuffs()
    {
        BeforeBattleEXPUICanvasFunction();
        GenerateRewardCardsAndDeductEnergy();
    }

    /// <summary>
    /// EXPCards is indexed in step with teamList, so it needs at least as many entries as the team
    /// has monsters; cards beyond the team size keep whatever active state they had.
    /// </summary>
    public void BeforeBattleEXPUICanvasFunction()
    {
        int counter = 0;
        
        foreach (NBMonDataSave data in ThisPlayerTeam.teamList)
        {
            EXPCards[counter].gameObject.SetActive(true);
            EXPCards[counter].GetComponent<NBMonEXPCard>().InsertBeforeBattleEXPValues(data);
            counter++;
        }
    }
    public void AfterBattleEXPUICanvasFunction()
    {
        int counter = 0;

        foreach(NBMonDataSave data in ThisPlayerTeam.teamList)
        {
            EXPCards[counter].gameObject.SetActive(true);
            EXPCards[counter].GetComponent<NBMonEXPCard>().InsertAfterBattleEXPValues(data);
            counter++;
        }

        // Stats are recalculated only after the cards have read the new EXP, then every on-screen
        // label is refreshed.
        NBMonStatsCalculation.LevelUpCalculateStats();
        BattleCanvasManager.instances.UpdateAllMonsterLabel();
    }

    /// <summary>
    /// Same card refill as the offline path, without the LevelUpCalculateStats call.
    /// </summary>
    public void AfterBattleEXPUICanvasFunctionOnlineMode(BattleManager.EXPDataAndItemDropData DataFromAzure)
    {
        int counter = 0;

        foreach (NBMonDataSave data in ThisPlayerTeam.teamList)
        {
            EXPCards[counter].gameObject.SetActive(true);
            EXPCards[counter].GetComponent<NBMonEXPCard>().InsertAfterBattleEXPValues(data);
            counter++;
        }

        BattleCanvasManager.instances.UpdateAllMonsterLabel();
    }

    /// <summary>
    /// Credits and displays realm coins, realm shards and item drops from BattleManager's totals
    /// for this battle.
    /// </summary>
    public void GenerateRewardCardsAndDeductEnergy()
    {
        if (BattleManager.instances.realmCoinsGained != 0)
        {
            REC_Text.text = "+" + BattleManager.instances.realmCoinsGained.ToString();
            PlayerInventory.ChangeREC(BattleManager.instances.realmCoinsGained);
        }
        else
        {
            REC_Text.text = "+" + "0";
        }

        // Against an NPC team its RECGained is credited on top of realmCoinsGained and replaces
        // the label text; with 50 gained and an NPC reward of 20, the inventory gets 70 while
        // REC_Text reads +20.
        if (BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().isNPC)
        {
            REC_Text.text = "+" + BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().RECGained;
            PlayerInventory.ChangeREC(BattleManager.instances.EnemyTeam.GetComponent<TeamManager>().RECGained);
        }

        if (BattleManager.instances.realmShardsGained != 0)
        {
            RES_Text.text = "+" + BattleManager.instances.realmShardsGained.ToString();
            PlayerInventory.ChangeRES(BattleManager.instances.realmShardsGained);
        }
        else
        {
            RES_Text.text = "+" + "0";
        }

        // Each drop's icon is looked up in ItemDatabase by ItemName, its quantity shown, and the
        // slot then added to the inventory.
        foreach (PlayerItemSlotsData ItemSlot in BattleManager.instances.ItemDrops)
        {
            GameObject Frame = Instantiate(RewardCardPrefab, RewardTransform);
            RewardCards.Add(Frame);

            Frame.GetComponent<RewardFramesComponent>().ThisFrameImage.sprite = ItemDatabase.FindItemFromDataBase(ItemSlot.ItemName).Icon;
            Frame.GetComponent<RewardFramesComponent>().Text.text = ItemSlot.Quantity.ToString();

            PlayerInventory.AddItemIntoInventorySlot(ItemSlot, ItemDatabase);
        }
    }
}
