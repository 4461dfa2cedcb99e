/*
 * Logs into PlayFab with fixed credentials and keeps the session values in static fields. Once the
 * IsNewAccount cloud function answers, keyboard keys drive inventory and item-drop requests. Start
 * also serializes the item-drop list and both teams to JSON, and UpdatePlayerData sends the stored
 * team strings as user data. CanDoStuffs works as a lock: each key action clears it, sends one
 * asynchronous request and sets it again in the callback. Actions that change the inventory end by
 * calling GetPlayerInventory, which rebuilds PlayFabItemData before reopening the keys.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using System.Linq;
public class LoginPlayFabForTesting : MonoBehaviour
{
    /// <summary>
    /// Because Update checks this before any key, a press made while a request is still waiting for
    /// its answer is ignored rather than starting a second, overlapping request.
    /// </summary>
    bool CanDoStuffs;
    private string Email = "test.player@example.com";
    private string Password = "YOUR_PASSWORD";
    /// <summary>
    /// These four static values are set only in Login's success callback, so they stay null until
    /// that answer arrives.
    /// </summary>
    public static string SessionTicket;
    public static string EntityID;
    public static string PlayerStaticUsername;
    public static string PlayFabID;

    /// <summary>
    /// Rebuilt from scratch by AssignIntoInventory on every inventory reload, so edits made to it
    /// in the inspector do not survive a reload.
    /// </summary>
    public List<PlayerItemSlotsDataPlayFab> PlayFabItemData;
    /// <summary>
    /// Position in PlayFabItemData after its ItemId sort; out-of-range values are clamped by
    /// ConsumeItem and GrandItem.
    /// </summary>
    public int WhichItem;

    public List<string> ItemDrops;
    /// <summary>
    /// Filled once in Start; later changes to ItemDrops are not written back into this string.
    /// </summary>
    public string JsonString;

    [Header("Team Managers")]
    public TeamManager PlayerTeam;
    public TeamManager EnemyTeam;
    [SerializeField]
    PlayFabTeamManager PlayFabTeamManager;
    // Start is called before the first frame update
    private void Start()
    {
        // Login only sends the request, so the serialization below runs before the login answer
        // arrives.
        Login();

        JsonString = JsonConvert.SerializeObject(ItemDrops);

        // The strings are taken here once; UpdatePlayerData sends these stored strings, not the
        // current team lists.
        PlayFabTeamManager.PlayerTeamJsonString = JsonConvert.SerializeObject(PlayerTeam.teamList);
        PlayFabTeamManager.EnemyTeamJsonString = JsonConvert.SerializeObject(EnemyTeam.teamList);
    }

    /// <summary>
    /// Writes the team JSON under the user data keys CurrentPlayerTeam and EnemyTeam; the result
    /// and error are only logged.
    /// </summary>
    void UpdatePlayerData()
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"CurrentPlayerTeam", PlayFabTeamManager.PlayerTeamJsonString },
                {"EnemyTeam", PlayFabTeamManager.EnemyTeamJsonString }
            }
        };
        PlayFabClientAPI.UpdateUserData(request, result => {
            Debug.Log("Updating Player Team done!");
        }, error => {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    void Update()
    {
        // All key handlers below are ignored until CanDoStuffs is true, which CheckAccount sets
        // when its answer comes.
        if(CanDoStuffs)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                ConsumeItem();
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                GrandItem();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                GetItemDrops();
            }

            if (Input.GetKeyDown(KeyCode.A))
            {
                AddItemDrop();
            }
            // GetKey fires every frame while S is held, but the first call clears CanDoStuffs, so
            // the next call waits until the previous answer has set it again.
            if(Input.GetKey(KeyCode.S))
            {
                AddItemDrop_MK2();
            }
        }
    }

    public void Login()
    {
        // GetPlayerProfile is requested because the success callback reads the profile's
        // DisplayName.
        var request = new LoginWithEmailAddressRequest 
        {
            Email = Email,
            Password = Password,

            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams()
            {
                GetPlayerProfile = true,
                GetUserAccountInfo = true
            }
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, result => {
            SessionTicket = result.SessionTicket;
            EntityID = result.EntityToken.Entity.Id;
            PlayFabID = result.PlayFabId;
            PlayerStaticUsername = result.InfoResultPayload.PlayerProfile.DisplayName;
            Debug.Log("Successfully logged in as " + result.InfoResultPayload.PlayerProfile.DisplayName);
            

            // CheckAccount is sent only after login succeeds, since its request takes the
            // logged-in entity from PlayFabSettings.staticPlayer; if login fails, CanDoStuffs
            // stays false and no key works.
            CheckAccount();
        }, error => {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    void CheckAccount()
    {
        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "IsNewAccount", // Arbitrary function name (must exist in your uploaded cloud.js file)
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            Debug.Log(string.Format("{0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));
            CanDoStuffs = true;
        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            // The keys are unlocked on failure too, so a failing IsNewAccount call does not block
            // testing.
            CanDoStuffs = true;
        });
    }

    /// <summary>
    /// Reloads the inventory; the item actions call it as their last step so that the keys reopen
    /// only after PlayFabItemData is current.
    /// </summary>
    void GetPlayerInventory()
    {
        CanDoStuffs = false;
        var request = new GetUserInventoryRequest {};



        PlayFabClientAPI.GetUserInventory(request, result => {
            Debug.Log("Successfully obtaining or refresh Player's Inventory.");

            //Assign GetUserInventoryResult to Custom Data List
            AssignIntoInventory(result);
            CanDoStuffs = true;

        }, error => {
            Debug.LogError(error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }

    void AssignIntoInventory(GetUserInventoryResult Result)
    {
        // Each returned item instance becomes its own entry, so two instances of the same ItemId
        // give two entries.
        PlayFabItemData.Clear();
        foreach (ItemInstance item in Result.Inventory)
        {
            PlayerItemSlotsDataPlayFab itemData = new PlayerItemSlotsDataPlayFab();

            itemData.ItemName = item.DisplayName;
            // An item with no use count (one that is not used up, e.g. a key item) counts as one.
            itemData.Quantity = item.RemainingUses ?? 1;
            itemData.PlayFabInstance = item;

            PlayFabItemData.Add(itemData);
        }
        // Sorting makes WhichItem independent of the order the server returns items in; OrderBy is
        // stable, so entries sharing an ItemId keep their returned order. It also replaces the
        // list with a new one.
        PlayFabItemData = PlayFabItemData.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
    }

    void ConsumeItem()
    {
        CanDoStuffs = false;
        int CurrentSelectedItem = WhichItem;
        // An index past the end is clamped to the last item, e.g. WhichItem 7 with 3 items uses
        // index 2. An empty list gives -1: there is nothing to use, and the keys work again.
        if (PlayFabItemData.Count <= CurrentSelectedItem)
        {
            //Is not 0 
            CurrentSelectedItem = PlayFabItemData.Count - 1;
        }
        if (CurrentSelectedItem < 0)
        {
            CanDoStuffs = true;
            return;
        }

        // The instance ID names one exact inventory instance; on success, the inventory reload
        // reopens the keys.
        var request = new ConsumeItemRequest
        {
            ConsumeCount = 1, //For now only using 1, this method can be use for multiple stackable item in the future
            ItemInstanceId = PlayFabItemData[CurrentSelectedItem].PlayFabInstance.ItemInstanceId //But this is the only one required.
        };

        PlayFabClientAPI.ConsumeItem(request, result => {
            Debug.Log("Item has been succesfully used.");

            GetPlayerInventory();
        }, error => {
            Debug.LogError(error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }

    /// <summary>
    /// Runs the AddItemToItemDrops_MK2 cloud function with no parameters and no local state change;
    /// the inventory is not reloaded here.
    /// </summary>
    void AddItemDrop_MK2()
    {
        CanDoStuffs = false;
        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "AddItemToItemDrops_MK2", // Arbitrary function name (must exist in your uploaded cloud.js file)
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            Debug.Log(string.Format("{0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));

            // A null FunctionResult counts as nothing added, and only the success message is
            // skipped; the keys reopen either way.
            if(result.FunctionResult == null)
            {
                CanDoStuffs = true;
                return;
            }

            Debug.Log("Dropped Item added into the Player Internal Data!");
            CanDoStuffs = true;

        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }

    /// <summary>
    /// Same flow as AddItemDrop_MK2, but calls the AddItemToItemDrops cloud function.
    /// </summary>
    void AddItemDrop()
    {
        CanDoStuffs = false;
        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "AddItemToItemDrops", // Arbitrary function name (must exist in your uploaded cloud.js file)
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            Debug.Log(string.Format("{0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));

            if(result.FunctionResult == null)
            {
                CanDoStuffs = true;
                return;
            }

            Debug.Log("Dropped Item added into the Player Internal Data!");
            CanDoStuffs = true;

        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }

    /// <summary>
    /// Asks the GetItemDrops cloud function for this player's drops, sending the PlayFabID stored
    /// by Login, then reloads the inventory so the list reflects the result.
    /// </summary>
    void GetItemDrops()
    {
        CanDoStuffs = false;
        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "GetItemDrops", // Arbitrary function name (must exist in your uploaded cloud.js file)
            FunctionParameter = new Dictionary<string, object>() { {"PlayFabID", PlayFabID }},
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            // FunctionResultTooLarge is a nullable bool; a null value counts as false.
            if (result.FunctionResultTooLarge ?? false)
            {
                Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
                return;
            }
            Debug.Log(string.Format("{0}, Time Taken: {1} ms", result.FunctionResult, result.ExecutionTimeMilliseconds));
           
            GetPlayerInventory();

        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }

    /// <summary>
    /// Sends the selected item's ItemId to the "GrandItem" cloud function, using the same index
    /// clamping (and empty-list return) as ConsumeItem.
    /// </summary>
    void GrandItem()
    {
        CanDoStuffs = false;
        int CurrentSelectedItem = WhichItem;
        if (PlayFabItemData.Count <= CurrentSelectedItem)
        {
            //Is not 0 
            CurrentSelectedItem = PlayFabItemData.Count - 1;
        }
        if (CurrentSelectedItem < 0)
        {
            CanDoStuffs = true;
            return;
        }

        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "GrandItem", // Arbitrary function name (must exist in your uploaded cloud.js file)
            FunctionParameter = new Dictionary<string, object>() { { "Data", PlayFabItemData[CurrentSelectedItem].PlayFabInstance.ItemId } },
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            if (result.FunctionResultTooLarge ?? false)
            {
                Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
                return;
            }
            // CurrentSelectedItem is captured by the lambda, and this log reads PlayFabItemData
            // before GetPlayerInventory replaces it, so the name matches the item sent.
            Debug.Log(PlayFabItemData[CurrentSelectedItem].ItemName + " has been added!");

            GetPlayerInventory();

        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            CanDoStuffs = true;
        });
    }
}
