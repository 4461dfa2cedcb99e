/*
 * Runs a chained login. The form's login and password are posted as JSON to a login server, and
 * the hash in its reply becomes a PlayFab custom ID. Each successful step then starts the next:
 * storing the session token through a CloudScript function, adding genesis monsters, converting
 * monster data, checking the account, loading the saved teams, and loading the inventory, after
 * which the EarthPortal scene opens. A static instance lets the static callbacks reach the
 * persistent component. The form is hidden while requests are pending, and any failed PlayFab step
 * shows its error and brings the form back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.CloudScriptModels;
using PlayFab.ClientModels;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Text;

public class PlayFabLoginMain : MonoBehaviour
{
    public TMP_InputField loginInput;
    public TMP_InputField passwordInput;
    public string sessionToken;
    public string userUniqueHash;
    /// <summary>
    /// Set by the first Awake; later copies destroy their own object, so the static callbacks below
    /// reach this first instance.
    /// </summary>
    public static PlayFabLoginMain instance;
    
    [Header("Canvas Group")]
    public CanvasGroup LoginCanvasGroup;
    
    [Header("Log Message")]
    public TextMeshProUGUI LogMessage;
    
    [Header("Components Used To Load Player Data")]
    public TeamManager PlayerTeam;
    public TeamManager StellaPC;
    public TeamManager StellaBlockChainPC;
    public PlayerInventoryData PlayerInventoryData;
    /// <summary>
    /// Target of the POST made by LoginPOST; the body is the LoginForm JSON.
    /// </summary>
    public string LoginServerURL = "https://api.game-login.example/account/login/";

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void Start()
    {
        // Keeps the component alive across the EarthPortal scene load at the end of the chain, so
        // the static instance stays valid.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// FadeInLoginUI hides the form and blocks input while the reply is pending. It is shown again
    /// when the login fails at any step.
    /// </summary>
    public void LoginHeroku()
    {
        var login = loginInput.text;
        var password = passwordInput.text;
        var form = new LoginForm { login = login, password = password };
        // JsonUtility writes the public fields, giving e.g. {"login":"a","password":"b"} for login
        // a and password b.
        var jsonString = JsonUtility.ToJson(form);

        var url = LoginServerURL;
        Debug.Log(url);
        StartCoroutine(LoginPOST(url, jsonString));
        // LoginPOST suspends on its request, so the form is hidden in this same frame, before any
        // reply arrives.
        FadeInLoginUI();
    }

    public void LoginAfterHeroku(string response)
    {
        HerokuResponse herokuResponse = new HerokuResponse();
        // No body (no connection) or one that is not JSON (an error page) leaves the empty answer.
        try
        {
            // JsonUtility leaves fields that are absent from the reply null, so a reply like
            // {"status":"ok"} reaches the hash check with a null hash.
            herokuResponse = JsonUtility.FromJson<HerokuResponse>(response) ?? herokuResponse;
        }
        catch (Exception) { }
        
        // A status of exactly "error" is a refused login. Any other answer goes on to the PlayFab
        // login only with the account's hash; without one the form comes back, the status code shown.
        if (herokuResponse.status == "error")
        {
            LogMessage.text = "Invalid Email or Password!";
            FadeOutLoginUI();
            // Clears the refusal message after two seconds; it replaces the status-code text set
            // by LoginPOST.
            StartCoroutine(HideAfterTime(2f));
            return;
        }
        if (string.IsNullOrEmpty(herokuResponse.userUniqueHash))
        {
            FadeOutLoginUI();
            return;
        }

        // A placeholder title ID is filled in only when none is configured; a configured one is
        // kept.
        if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
        {
            PlayFabSettings.staticSettings.TitleId = "YOUR_TITLE_ID";
        }

        // Stored for OnLoginSuccess, which sends the token to the SetSessionToken function once
        // the PlayFab login succeeds.
        sessionToken = herokuResponse.sessionToken;
        userUniqueHash = herokuResponse.userUniqueHash;
        // With CreateAccount true, the first login with a given hash creates the PlayFab account,
        // and later logins with the same hash reach that same account.
        var PlayFabLoginRequest = new LoginWithCustomIDRequest { CustomId = herokuResponse.userUniqueHash, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(PlayFabLoginRequest, OnLoginSuccess, OnLoginFailure);
    }

    /// <summary>
    /// Sends the token as the sessionToken parameter of the named CloudScript function for the
    /// logged-in entity; on success OnSessionTokenSet starts the genesis step.
    /// </summary>
    public void SetSessionToken(string FunctionName, string SessionToken)
    {
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = FunctionName,
            FunctionParameter = new Dictionary<string, object>() { { "sessionToken", SessionToken } }, // The parameter provided to your function
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        // On error the form comes back, so the player can log in again.
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnSessionTokenSet, error =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
            LogMessage.text = "Set Session Token failed, redo the process...";
            FadeOutLoginUI();
        });
    }
    
    /// <summary>
    /// A failed step stops the login: its error is shown and the form comes back.
    /// </summary>
    void OnErrorShared(PlayFabError error)
    {
        Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        LogMessage.text = error.ErrorMessage;
        FadeOutLoginUI();
    }

    /// <summary>
    /// Called from OnSessionTokenSet with an empty parameter dictionary; on success
    /// OnGenesisNBMonsAdded moves on to the conversion.
    /// </summary>
    public void HerokuAddGenesisNBMons()
    {
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "HerokuAddGenesisNBMons",
            FunctionParameter = new Dictionary<string, object>() {  }, // The parameter provided to your function
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnGenesisNBMonsAdded, OnErrorShared);
    }

    /// <summary>
    /// Clears the log message after the given number of seconds; it is started here only for a
    /// refused login.
    /// </summary>
    IEnumerator HideAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        LogMessage.text = string.Empty;
    }

    /// <summary>
    /// Posts the JSON body to the login server and hands the reply text to LoginAfterHeroku after
    /// showing the status code.
    /// </summary>
    IEnumerator LoginPOST(string url, string bodyJsonString)
    {
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = Encoding.UTF8.GetBytes(bodyJsonString);
        // The upload handler sends the UTF-8 bytes as the raw body, and the buffering download
        // handler keeps the reply so its text can be read after the yield.
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        // The body is passed on whatever the status code. LoginAfterHeroku decides from its status
        // field and its hash.
        yield return request.SendWebRequest();

        Debug.Log("Status Code: " + request.responseCode);
        LogMessage.text = "Status Code: " + request.responseCode;
        LoginAfterHeroku(request.downloadHandler.text);
    }

    public string LoginId = "";
    public string sessionID = "";
    /// <summary>
    /// Static, so other code can read the ticket from the last PlayFab login without a reference to
    /// this instance.
    /// </summary>
    public static string SessionTicket;

    /// <summary>
    /// Starts the session-token step before storing the IDs; the call returns before its callback
    /// runs, so LoginId and SessionTicket are set by then.
    /// </summary>
    private void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("Session token received.");
        SetSessionToken("SetSessionToken",sessionToken);
        
        Debug.Log("Congratulations, you made your first successful API call!");
        LogMessage.text = "Session Token Generated";
        LoginId = result.EntityToken.Entity.Id;
        SessionTicket = result.SessionTicket;        
    }

    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
        // After the full report is logged, OnErrorShared shows error.ErrorMessage and brings the
        // form back.
        OnErrorShared(error);
    }

    /// <summary>
    /// Fades the form's alpha to 0 over half a second and stops it taking clicks and input; a
    /// missing canvas group is skipped.
    /// </summary>
    void FadeInLoginUI()
    {
        if (LoginCanvasGroup != null)
        {
            LoginCanvasGroup.DOFade(0f, 0.5f);
            LoginCanvasGroup.blocksRaycasts = false;
            LoginCanvasGroup.interactable = false;        
        }
        
    }
    /// <summary>
    /// Reverses FadeInLoginUI, fading alpha back to 1 and turning input on so the player can try
    /// again.
    /// </summary>
    void FadeOutLoginUI()
    {
        if (LoginCanvasGroup != null)
        {
            LoginCanvasGroup.DOFade(1f, 0.5f);
            LoginCanvasGroup.blocksRaycasts = true;
            LoginCanvasGroup.interactable = true;
        }
    }

    /// <summary>
    /// Called from OnGenesisNBMonsAdded; no FunctionParameter is set, and on success
    /// OnNBMonConvertedFromMoralis starts the account check.
    /// </summary>
    public void ConvertNBMonDataFromMoralis()
    {
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "ConvertNBMonFromMoralis",
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnNBMonConvertedFromMoralis, OnErrorShared);
    }
    /// <summary>
    /// Its result is only logged by OnCheckPlayerNewAccount, which then loads the teams whatever
    /// the result says.
    /// </summary>
    public void CheckPlayerAccount()
    {
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "IsNewAccount",
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnCheckPlayerNewAccount, OnErrorShared);
    }

    /// <summary>
    /// Each of the three user-data keys, when present, holds a JSON array of NBMonDataSave that
    /// replaces the matching TeamManager list; a missing key leaves that list unchanged.
    /// </summary>
    private void LoadPlayerMonsterData()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result => {
            if(result.Data.ContainsKey("CurrentPlayerTeam"))
            {
                PlayerTeam.teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
            }
            if(result.Data.ContainsKey("StellaPC"))
            {
                StellaPC.teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["StellaPC"].Value);
            }
            if (result.Data.ContainsKey("StellaBlockChainPC"))
            {
                StellaBlockChainPC.teamList = JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["StellaBlockChainPC"].Value);
            }
            
            Debug.Log("Getting Player Team and Stella PC done!");
            LogMessage.text = "Getting Player Monsters Done!";
            // The inventory load starts only after the team data has been applied.
            LoadPlayerInventoryData();
        }, error => {
            Debug.LogError(error.GenerateErrorReport());
            OnErrorShared(error);
        }, null, null);
    }
    
    private void LoadPlayerInventoryData()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(), result =>
        {
            AssignIntoInventory(result);
            Debug.Log("Successfully obtaining or refresh Player's Inventory.");
            LogMessage.text = "Successfully obtaining or refresh Player's Inventory.";
            // The scene changes after AssignIntoInventory, so the inventory data already holds the
            // new lists when EarthPortal loads.
            SceneManager.LoadScene("EarthPortal");
        }, error =>
        {
            Debug.LogError(error.GenerateErrorReport());
            OnErrorShared(error);
        }, null, null);
    }
    
    /// <summary>
    /// Sorts each PlayFab inventory item into usable, capture or key slots when its ItemClass
    /// equals the ItemCategory name, and drops items of any other class. For example, two items of
    /// class "Usable" with ItemIds "B" and "A" end up in ItemSlots as A then B.
    /// </summary>
    private void AssignIntoInventory(GetUserInventoryResult Result)
    {
        // Cleared first, so a refresh does not add the items again next to the ones already
        // listed.
        this.PlayerInventoryData.ItemSlots.Clear();
        this.PlayerInventoryData.CaptureItemSlots.Clear();
        this.PlayerInventoryData.KeyItemSlots.Clear();
        
        foreach (var item in Result.Inventory)
        {
            var defaultData = new PlayerItemSlotsData();
            defaultData.ItemName = item.DisplayName;
            // An item with no use count (one that is not used up, e.g. a key item) counts as one.
            defaultData.Quantity = item.RemainingUses ?? 1;
            defaultData.PlayFabInstance = item;

            if (item.ItemClass == ItemCategory.Usable.ToString())
            {
                this.PlayerInventoryData.ItemSlots.Add(defaultData);
            }
            else if(item.ItemClass == ItemCategory.Capture.ToString())
            {
                this.PlayerInventoryData.CaptureItemSlots.Add(defaultData);
            }
            else if (item.ItemClass == ItemCategory.Key.ToString())
            {
                this.PlayerInventoryData.KeyItemSlots.Add(defaultData);
            }
        }

        // OrderBy is stable, so items with the same ItemId keep their inventory order.
        this.PlayerInventoryData.ItemSlots = this.PlayerInventoryData.ItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        this.PlayerInventoryData.CaptureItemSlots = this.PlayerInventoryData.CaptureItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        this.PlayerInventoryData.KeyItemSlots = this.PlayerInventoryData.KeyItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
    }

    /// <summary>
    /// The field names become the JSON keys of the login body, so renaming them changes what the
    /// server receives.
    /// </summary>
    [Serializable]
    private class LoginForm
    {
        public string login;
        public string password;
    }

    /// <summary>
    /// The field names must match the reply's JSON keys; a field with no matching key stays null.
    /// </summary>
    [Serializable]
    private class HerokuResponse
    {
        public string status;
        public string sessionToken;
        public string userUniqueHash;
    }

    /// <summary>
    /// Static, so it reaches the component through instance; on success it starts the genesis step,
    /// and a too-large result returns before that step.
    /// </summary>
    private static void OnSessionTokenSet(ExecuteFunctionResult result)
    {
        if (result.FunctionResultTooLarge ?? false)
        {
            Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
            return;
        }
        Debug.Log(string.Format("The {0} function took {1} to complete", result.FunctionName, result.ExecutionTimeMilliseconds));
        PlayFabLoginMain.instance.LogMessage.text = result.FunctionName + " function done";
        Debug.Log("Result: " + result.FunctionResult.ToString());
        PlayFabLoginMain.instance.HerokuAddGenesisNBMons();
    }

    /// <summary>
    /// Logs the result and starts the Moralis conversion unless the result was too large.
    /// </summary>
    private void OnGenesisNBMonsAdded(ExecuteFunctionResult result)
    {
        if (result.FunctionResultTooLarge ?? false)
        {
            Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
            return;
        }
        Debug.Log(string.Format("The {0} function took {1} to complete", result.FunctionName, result.ExecutionTimeMilliseconds));
        Debug.Log("Result: " + result.FunctionResult.ToString());
        LogMessage.text = result.FunctionName + " function done";
        ConvertNBMonDataFromMoralis();
    }

    /// <summary>
    /// Moves on to the account check without reading the result.
    /// </summary>
    private static void OnNBMonConvertedFromMoralis(ExecuteFunctionResult result)
    {
        PlayFabLoginMain.instance.LogMessage.text = "Convertion Data From Moralis Success!";
        PlayFabLoginMain.instance.CheckPlayerAccount();
    }

    private static void OnCheckPlayerNewAccount(ExecuteFunctionResult result)
    {
        // FunctionResult is inserted directly into the string, so a null result prints as empty
        // text.
        Debug.Log($"{result.FunctionResult}, Time Taken: {result.ExecutionTimeMilliseconds} ms");
        PlayFabLoginMain.instance.LogMessage.text = result.FunctionName + " function is done!";
        // The team load goes on to the inventory load, and that one opens EarthPortal.
        PlayFabLoginMain.instance.LoadPlayerMonsterData();
    }
}
