/*
 * Logs a player in through a Moralis server and then PlayFab, and loads the player's NBMon
 * characters from PlayFab. LoginFunction posts the username and password to the server. A reply
 * whose result is "true" leads to a PlayFab login under the returned hash, and OnLoginSuccess
 * calls the UserSetNBMons cloud function. Its success starts CloudGetNBMons, which fills myNBMons
 * and hands off to NBMonTransferFromMoralisToGame once as many NBMons are stored as there are
 * characters. Each step runs in a callback of the one before, and a failure is only logged, ending
 * the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using System.IO;
using System.Net;
using UnityEngine.Networking;

public class PlayFabLogin : MonoBehaviour
{
    public HomeScreenLoginUIScript HomeScreenLoginUIScript;
    public NBMonTransferFromMoralisToGame NBMonTransferFromMoralisToGame;

    #region NBMon

    /// <summary>
    /// Holds the NBMons read by CloudGetNBMons; entries are only ever added, and its count is
    /// compared against the character count.
    /// </summary>
    public NBMons myNBMons = new NBMons();

    [System.Serializable]
    public class NBMons
    {
        public List<NBMon> result;
    }

    /// <summary>
    /// One NBMon as rebuilt from a character's read-only data; each array field comes from a
    /// comma-separated string.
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

    #endregion

    /// <summary>
    /// Parsed reply of the login function: result is the string "true" on success, and
    /// userUniqueHash names the PlayFab account.
    /// </summary>
    private MoralisLogin loginReply = new MoralisLogin();
    [System.Serializable]
    public class MoralisLogin
    {
        public string result;
        public string userUniqueHash;
    }

    /// <summary>
    /// Body of the login POST, serialized with JsonUtility, so the field names, the leading
    /// underscore of _ApplicationId included, become the JSON keys.
    /// </summary>
    [System.Serializable]
    public class MoralisLoginForm
    {
        public string _ApplicationId;
        public string username;
        public string password;
    }



    /// <summary>
    /// Copied from the login fields by LoginFunction and kept for OnLoginSuccess, which passes them
    /// on to the cloud function.
    /// </summary>
    public string username;
    public string password;

    string MoralisApplicationId = "YOUR_MORALIS_APPLICATION_ID";
    /// <summary>
    /// Base address of the server; the login call appends "/functions/" and the function name.
    /// </summary>
    public string MoralisServerURI = "https://game-server.example:2053/server";

    /// <summary>
    /// Lists this player's PlayFab characters, then requests each character's read-only data
    /// separately; these requests run at once, and their callbacks can return in any order.
    /// </summary>
    private void CloudGetNBMons()
    {
        var getCharacterList = new ListUsersCharactersRequest
        {
            PlayFabId = PlayFabSettings.staticPlayer.PlayFabId
        };

        PlayFabClientAPI.GetAllUsersCharacters(getCharacterList, listOfCharacters =>
        {
            foreach (var eachChar in listOfCharacters.Characters)
            {
                var getDataRequest = new GetCharacterDataRequest
                {
                    CharacterId = eachChar.CharacterId,
                    PlayFabId = PlayFabSettings.staticPlayer.PlayFabId
                };

                PlayFabClientAPI.GetCharacterReadOnlyData(getDataRequest, result_data =>
                {
                    // Ten keys are read from each character's data, and all of them must be
                    // present.
                    string strInheritedMoves = result_data.Data["inheritedMoves"].Value;
                    string strInheritedPassives = result_data.Data["inheritedPassives"].Value;
                    string strIsEgg = result_data.Data["isEgg"].Value;
                    string strNBMonId = result_data.Data["nbmonId"].Value;
                    string strNBMonStats = result_data.Data["nbmonStats"].Value;
                    string strOwner = result_data.Data["owner"].Value;
                    string strPassives = result_data.Data["passives"].Value;
                    string strPotential = result_data.Data["potential"].Value;
                    string strTransferredAt = result_data.Data["transferredAt"].Value;
                    string strTypes = result_data.Data["types"].Value;

                    NBMon NBMon = new NBMon();
                    // Splitting on commas turns "a,b,c" into three entries; an empty string gives
                    // one empty entry.
                    NBMon.inheritedMoves = strInheritedMoves.Split(char.Parse(","));

                    NBMon.inheritedPassives = strInheritedPassives.Split(char.Parse(","));

                    // Only the exact text "false" gives false; any other value, such as "False" or
                    // an empty string, marks the NBMon as an egg.
                    if (strIsEgg == "false")
                    {
                        NBMon.isEgg = false;
                    }
                    else
                    {
                        NBMon.isEgg = true;
                    }

                    NBMon.nbmonId = strNBMonId;

                    NBMon.nbmonStats = strNBMonStats.Split(char.Parse(","));

                    NBMon.owner = strOwner;

                    NBMon.passives = strPassives.Split(char.Parse(","));

                    NBMon.potential = strPotential.Split(char.Parse(","));

                    NBMon.transferredAt = strTransferredAt;

                    NBMon.types = strTypes.Split(char.Parse(","));

                    // With three characters, whichever callback finishes third adds the third
                    // NBMon, the count reaches 3, and the transfer runs once.
                    myNBMons.result.Add(NBMon);
                    // Once every NBMon is read they are copied into the team
                    if (myNBMons.result.Count == listOfCharacters.Characters.Count)
                    {
                        NBMonTransferFromMoralisToGame.TransferNBMonToTheGame();
                    }

                }, error => {
                    // A failed read is only logged and adds no NBMon, so that character never
                    // counts toward the check above.
                    Debug.Log(error.GenerateErrorReport());
                });


                // This runs as soon as the data request is sent, so these lines are logged before
                // the character data arrives.
                Debug.Log("Name:" + eachChar.CharacterName + ", ID; " + eachChar.CharacterId + ", Type:" + eachChar.CharacterType);
            }
        }, error => { Debug.Log(error.GenerateErrorReport()); });
    }

    /// <summary>
    /// Calls UserSetNBMons for the logged-in entity with the stored username and password;
    /// CloudGetNBMons starts only after this call returns successfully.
    /// </summary>
    private void CloudSetNBMons(string _username, string _password)
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "UserSetNBMons", //This should match the name of the Azure Function you created
            FunctionParameter = new Dictionary<string, object>()
            {
                { "username", _username },
                { "password", _password }
            }, // The parameter provided to your function
            GeneratePlayStreamEvent = false // Set this to true if you would like this call to show up in PlayStream
        }, result =>
        {
            // A null flag counts as false. When the result is too large the chain stops here: no
            // NBMons are read and the start button is not activated.
            if (result.FunctionResultTooLarge ?? false)
            {
                Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
                return;
            }
            Debug.Log("The " + result.FunctionName + " function took " + result.ExecutionTimeMilliseconds + " to complete");
            Debug.Log("Result: " + result.FunctionResult);


            // The read is started, not awaited, so the start button becomes active at once, before
            // the NBMon data arrives.
            CloudGetNBMons();

            // Start Button Active
            HomeScreenLoginUIScript.MakeStartButtonObjectActive();
        }, error =>
        {
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        });

    }

    /// <summary>
    /// Entry point for the login UI. Both fields must be non-empty; otherwise it logs and returns
    /// without sending anything.
    /// </summary>
    public void LoginFunction()
    {
        if (HomeScreenLoginUIScript.EmailOrUsername.text == string.Empty || HomeScreenLoginUIScript.Password.text == string.Empty)
        {
            Debug.Log("Please insert your Email and Password, both of them can't be blank");
            return;
        }

        username = HomeScreenLoginUIScript.EmailOrUsername.text;
        password = HomeScreenLoginUIScript.Password.text;

        // The application id, username and password go in the request's body, never in its address.
        string functionName = "moralisUserLogin";
        // The body is serialized here, before the coroutine starts, so LoginPOST sends these
        // values even if the fields change in the meantime.
        string body = JsonUtility.ToJson(new MoralisLoginForm { _ApplicationId = MoralisApplicationId, username = username, password = password });

        Debug.Log(MoralisServerURI + "/functions/moralisUserLogin");

        // The request runs as a coroutine, so the game goes on while the server answers, and an
        // error status still gives the server's answer.
        StartCoroutine(LoginPOST());

        // Local coroutine that uses body and functionName from the enclosing method; it resumes
        // once SendWebRequest has finished.
        IEnumerator LoginPOST()
        {
            UnityWebRequest httpWebRequest = new UnityWebRequest(MoralisServerURI + "/functions/" + functionName, "POST");
            httpWebRequest.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(body));
            httpWebRequest.downloadHandler = new DownloadHandlerBuffer();
            httpWebRequest.SetRequestHeader("Content-Type", "application/json");
            yield return httpWebRequest.SendWebRequest();
            string result = httpWebRequest.downloadHandler.text;

            Debug.Log(result);

            // No answer (the server cannot be reached) is no login.
            loginReply = JsonUtility.FromJson<MoralisLogin>(result) ?? new MoralisLogin();
            Debug.Log(loginReply.result);

            // A title id is set only when none is configured, since the PlayFab client login below
            // needs one.
            if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
            {
                PlayFabSettings.staticSettings.TitleId = "42";
            }

            // Only the exact string "true" counts as success; a reply parsed without a result
            // falls to the else branch.
            if (loginReply.result == "true")
            {
                // The PlayFab account is the one the server's hash names, which comes only with the
                // right password; the username alone would open anyone's account.
                var request = new LoginWithCustomIDRequest { CustomId = loginReply.userUniqueHash, CreateAccount = true };
                // Because CreateAccount is set, the first successful login for a hash also creates
                // its PlayFab account.
                PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
            }
            else
            {
                Debug.Log("The username or password is incorrect");
            }
        }
    }

    /// <summary>
    /// Continues the chain with the credentials stored by LoginFunction.
    /// </summary>
    void OnLoginSuccess(LoginResult result)
    {
        CloudSetNBMons(username, password);
    }

    /// <summary>
    /// Only logs; no later step of the chain runs.
    /// </summary>
    void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }
}
