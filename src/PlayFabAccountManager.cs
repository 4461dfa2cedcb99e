using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;

/// <summary>
/// Signs in with email, loads both teams and the inventory, then starts the battle once both loads
/// have finished.
/// </summary>
public class PlayFabAccountManager : MonoBehaviour
{
    [Header("Credential Components")]
    public string Email;
    public string Password;
    public string SessionTicket;
    public string EntityID;
    public string PlayerStaticUsername;
    public string PlayFabID;

    [Header("Battle Managers")]
    public BattleManager BattleManager;
    public ItemBattleManager ItemBattleManager;

    [Header("Player Inventory")]
    public PlayerInventoryData ThisPlayerInventory;

    [Header("Booleans")]
    [SerializeField]
    bool SetTeamDone;
    [SerializeField]
    bool ConsumableItemDone;

    void Start()
    {        
        // An existing entity id means a session is already active, so login is skipped; with no
        // session and no account to sign in with, the battle starts offline with the carried teams.
        if(string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId) && string.IsNullOrEmpty(Email))
        {
            BattleManager.InitializeTheTurnBasedGame();
        }
        else if(string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            Login();
        }
        else
        {
            GetPlayerAndEnemyData();
            GetPlayerItemFromPlayFab();
        }
    }

    public void Login()
    {
        var request = new LoginWithEmailAddressRequest()
        {
            Email = Email,
            Password = Password,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
            {
                GetPlayerProfile = true,
                GetUserAccountInfo = true
            }
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, result =>
        {
            SessionTicket = result.SessionTicket;
            EntityID = result.EntityToken.Entity.Id;
            PlayFabID = result.PlayFabId;
            // Requires the profile in the login payload, which GetPlayerProfile requests.
            PlayerStaticUsername = result.InfoResultPayload.PlayerProfile.DisplayName;
            Debug.Log("Successfully logged in as " + result.InfoResultPayload.PlayerProfile.DisplayName);
            GetPlayerAndEnemyData();
            GetPlayerItemFromPlayFab();
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        }
        );
    }

    public void GetPlayerAndEnemyData()
    {
        var request = new GetUserDataRequest()
        {

        };

        PlayFabClientAPI.GetUserData(request, OnSuccess, OnError);

        // A missing key keeps the current team list; SetTeamDone is set either way.
        void OnSuccess(GetUserDataResult result)
        {
            if (result.Data.ContainsKey("CurrentPlayerTeam"))
            {
                this.BattleManager.PlayerTeam.GetComponent<TeamManager>().teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
            }

            if (result.Data.ContainsKey("EnemyTeam"))
            {                
                this.BattleManager.EnemyTeam.GetComponent<TeamManager>().teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["EnemyTeam"].Value);
            }
            
            SetTeamDone = true;
            CheckCondition();
        }

        void OnError(PlayFabError error)
        {
            Debug.LogError(error.GenerateErrorReport());
        }
    }

    public void GetPlayerItemFromPlayFab(bool SetupBattle = true)
    {
        PlayFab.PlayFabClientAPI.GetUserInventory(new PlayFab.ClientModels.GetUserInventoryRequest(), result =>
        {
            Debug.Log("Successfully obtaining or refresh Player's Inventory.");

            AssignIntoInventory(result, SetupBattle);
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        }
        );
    }

    private void AssignIntoInventory(GetUserInventoryResult Result, bool SetupBattle)
    {
        ThisPlayerInventory.ItemSlots.Clear();
        ThisPlayerInventory.CaptureItemSlots.Clear();
        ThisPlayerInventory.KeyItemSlots.Clear();

        foreach (ItemInstance item in Result.Inventory)
        {
            PlayerItemSlotsData playerItemSlotsData = new PlayerItemSlotsData();
            playerItemSlotsData.ItemName = item.DisplayName;
            // An item with no use count (one that is not used up, e.g. a key item) counts as one.
            playerItemSlotsData.Quantity = item.RemainingUses ?? 1;
            playerItemSlotsData.PlayFabInstance = item;

            // Items whose class matches no category are dropped.
            if (item.ItemClass == ItemCategory.Usable.ToString())
            {                
                ThisPlayerInventory.ItemSlots.Add(playerItemSlotsData);
            }

            else if(item.ItemClass == ItemCategory.Capture.ToString())
            {                
                ThisPlayerInventory.CaptureItemSlots.Add(playerItemSlotsData);
            }

            else if (item.ItemClass == ItemCategory.Key.ToString())
            {                
                ThisPlayerInventory.KeyItemSlots.Add(playerItemSlotsData);
            }
        }        

        // Sorting by ItemId gives a stable slot order between refreshes.
        ThisPlayerInventory.ItemSlots = ThisPlayerInventory.ItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();        
        ThisPlayerInventory.CaptureItemSlots = ThisPlayerInventory.CaptureItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        ThisPlayerInventory.KeyItemSlots = ThisPlayerInventory.KeyItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        ItemBattleManager.instance.InitializeItem();
        ConsumableItemDone = true;

        // A refresh with SetupBattle false updates the slots without starting a battle.
        if (SetupBattle)
        {
            CheckCondition();
        }
    }

    //Run battle only if both team and consumable item is done.
    private void CheckCondition()
    {        
        // Called by both callbacks; whichever finishes second starts the battle.
        if (ConsumableItemDone == true && SetTeamDone == true)
        {
            BattleManager.instances.InitializeTheTurnBasedGame();
        }
    }

    //Setup Team in the battle.
    public void SetupTeamAzure()
    {
        //Run init player sample pokemon function again using cloud script from azure PlayFab cloud script handle.
        PlayFabCloudScriptAPI.ExecuteFunction(new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId, //Get this from when you logged in,
                Type = PlayFabSettings.staticPlayer.EntityType, //Get this from when you logged in
            },
            FunctionName = "InitialTeamSetupAzure", //The name you defined for the Function you made earlier
            GeneratePlayStreamEvent = false // We only wish to call and wait a single result and not generate a PlayStream event for this call.
        }, result =>
        {
            Debug.Log(string.Format("Setup Team in Azure success! {0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));
            BattleManager.instances.SetupBattleInClient();
            ActionLogic.instances.IsOnlineMode = true;
        },
        error =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            // Retries a second later while the call keeps failing.
            Invoke("SetupTeamAzure", 1f);
        });               
    }
}
