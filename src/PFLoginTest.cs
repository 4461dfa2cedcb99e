using System.Collections;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using System.Collections.Generic;

/// <summary>
/// Test flow. It logs in to the Moralis server over HTTP, then logs in to PlayFab by custom ID,
/// runs the UserSetNBMons cloud function and lists the characters.
/// </summary>
public class PFLoginTest : MonoBehaviour
{
    public NBMons myNBMons = new NBMons();
    private MoralisLogin loginReply = new MoralisLogin();

    public string username;
    public string password;

    /// <summary>
    /// The Application ID of the Moralis Application's Server
    /// </summary>
    private string MoralisApplicationId = "YOUR_MORALIS_APPLICATION_ID";

    /// <summary>
    /// The Initial Server URL of the Moralis Application's Server
    /// </summary>
    public string MoralisServerURI = "https://moralis-server.example:2053/server";

    private void CloudGetNBMons()
    {
        var request = new ListUsersCharactersRequest
        {
            PlayFabId = PlayFabSettings.staticPlayer.PlayFabId
        };
        PlayFabClientAPI.GetAllUsersCharacters(request, result =>
        {
            Debug.Log(result.Characters);
        }, error =>
        {
            Debug.Log(error.GenerateErrorReport());
        });
    }
    private void CloudSetNBMons(string _username, string _password)
    {
        // The entity comes from the PlayFab login, so this is called only from OnLoginSuccess.
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey() // Get this from when PlayFabClientAPI.LoginWithCustomID(...) is called.
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType
            },
            // This tells the server to Execute the function "UserSetNBMons"
            FunctionName = "UserSetNBMons",

            // This is the data that will be passed into "UserSetNBMons"
            FunctionParameter = new Dictionary<string, object>() { { "username", _username }, { "password", _password } },
            GeneratePlayStreamEvent = false, // Optional – Shows this event in PlayStream
        };

        PlayFabCloudScriptAPI.ExecuteFunction(request, result =>
        {
            // A null flag is treated as not too large.
            if (result.FunctionResultTooLarge ?? false)
            {
                Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
                return;
            }
            Debug.Log($"The {result.FunctionName} function took {result.ExecutionTimeMilliseconds} to complete");
            Debug.Log($"Result: {result.FunctionResult}");
            //Get the NBMon data from PlayFab only after new NBMons are added from Moralis
            CloudGetNBMons();
        }, error =>
        {
            Debug.Log($"Opps Something went wrong: {error.GenerateErrorReport()}");
        });
    }

    /// <summary>
    /// Calls the login function to confirm whether a current user can log in to the Moralis application's server.
    /// A coroutine, so the game goes on while the server answers; the username and password go in the body.
    /// </summary>
    public IEnumerator Start()
    {
        // These override any values set in the inspector.
        username = "sampleemail@example.com";
        password = "samplepassword";
        string url = MoralisServerURI + "/functions/moralisUserLogin";
        string body = JsonUtility.ToJson(new PlayFabLogin.MoralisLoginForm { _ApplicationId = this.MoralisApplicationId, username = username, password = password });
        // This logs the username in a query-string form, but the request sends it only in the JSON
        // body.
        Debug.Log(MoralisServerURI + "/functions/moralisUserLogin?username=" + username);
        var httpWebRequest = new UnityWebRequest(url, "POST");
        httpWebRequest.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(body));
        httpWebRequest.downloadHandler = new DownloadHandlerBuffer();
        httpWebRequest.SetRequestHeader("Content-Type", "application/json");
        // Network errors are not checked here. An unreachable server leaves the text empty, which
        // the line below treats as no login.
        yield return httpWebRequest.SendWebRequest();
        string ResultSuccessOrNot = httpWebRequest.downloadHandler.text;

        Debug.Log(ResultSuccessOrNot);
        // No answer (the server cannot be reached) is no login.
        loginReply = JsonUtility.FromJson<MoralisLogin>(ResultSuccessOrNot) ?? new MoralisLogin();
        //Convert Back to PlayFab
        Debug.Log(loginReply.result);

        // Check that the title has been given a valid PlayFab Title Id
        if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
        {
            // A title id must be set before the PlayFab login call, and it is only filled in when
            // empty.
            PlayFabSettings.staticSettings.TitleId = "42";
        }
        // The server's result is compared as the exact string "true".
        if (loginReply.result == "true")
        {
            // The account the server's hash names: it comes only with the right password.
            var request_login = new LoginWithCustomIDRequest { CustomId = loginReply.userUniqueHash, CreateAccount = true };
            PlayFabClientAPI.LoginWithCustomID(request_login, OnLoginSuccess, OnLoginFailure);
        }
        else
        {
            Debug.Log("The username or password is incorrect");
        }
    }

    void OnLoginSuccess(LoginResult result)
    {
        CloudSetNBMons(username, password);
    }

    void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }

    /// <summary>
    /// Public fields are needed so JsonUtility can fill them from the server reply.
    /// </summary>
    [System.Serializable]
    public class MoralisLogin
    {
        public string result;
        public string userUniqueHash;
    }

    [System.Serializable]
    public class NBMons
    {
        public NBMon[] result;
    }

    /// <summary>
    /// Every numeric stat arrives as a string and must be parsed by whoever reads it.
    /// </summary>
    [System.Serializable]
    public class NBMon
    {
        public string[] inheritedMoves;
        public string[] inheritedPassives;
        public bool isEgg;
        public string nbmonId;
        public string[] nbmonStats;
        public string owner;
        public string[] passives;
        public string[] potential;
        public string transferredAt;
        public string[] types;

    }
}
