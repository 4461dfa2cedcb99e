/*
 * Starts a PlayFab session for the scene, logging in with fixed credentials only when no entity ID
 * is set yet. After that it runs the CheckPlayerRealmData cloud function for
 * MockReferenceManager's realm ID and asks PlayFabQuest for its data. When the cloud call
 * succeeds, LoadNewScene_NBMonUICanvas loads the team and item data.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using Newtonsoft.Json;
using PixelCrushers.DialogueSystem;
using System.Linq;
public class PlayFabLogin_SelnoRia : MonoBehaviour
{
    private string Email = "second.tester@example.com";
    private string Password = "YOUR_PASSWORD";
    public TeamManager PlayerTeam; //This is the player local data
    public TeamManager StellaPC;
    public TeamManager BlockChainPC;
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(PlayFabSettings.staticPlayer.EntityId);
        // An entity ID left from an earlier login is reused, and the same two follow-up calls run
        // straight away without logging in again.
        if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
        {
            Login();
        }
        else
        {
            CheckPlayerRealmData();


            PlayFabQuest.instance.GetDataFromPlayFab();
        }
    }

    void Login()
    {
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
            Debug.Log("Successfully logged in as " + result.InfoResultPayload.PlayerProfile.DisplayName);

            // Both follow-up calls wait for login success; if login fails, only the error is
            // logged and neither runs.
            CheckPlayerRealmData();

            PlayFabQuest.instance.GetDataFromPlayFab();
        }, error => {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    public void CheckPlayerRealmData()
    {
        var request = new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFab.PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFab.PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "CheckPlayerRealmData", // Arbitrary function name (must exist in your uploaded cloud.js file)
            FunctionParameter = new Dictionary<string, object>() { { "RealmID", MockReferenceManager.instances.RealmID } },
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        // The team and item loads run only in this success callback; an error is only logged, so
        // neither load runs.
        PlayFabCloudScriptAPI.ExecuteFunction(request, result => {
            Debug.Log(string.Format("{0} in Miliseconds, Success", result.ExecutionTimeMilliseconds));

            //We can use the item data or team data from here
            LoadNewScene_NBMonUICanvas.instance.LoadPlayerTeamData();
            // Team data is loaded before item data.
            LoadNewScene_NBMonUICanvas.instance.LoadPlayerItemData();
        }, error => {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        });
    }
}
