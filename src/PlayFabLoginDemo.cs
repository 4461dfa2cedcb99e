/*
 * Logs into PlayFab on Start with a fixed custom ID, creating the account if none exists, and
 * fills in a placeholder title ID when none is configured. On success it asks the object named
 * PlayFabDatabaseSender to send its data, then stores the entity ID and session ticket; a failure
 * is only logged.
 */
using UnityEngine;
using TMPro;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.CloudScriptModels;
using PlayFab.ClientModels;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PlayFabLoginDemo : MonoBehaviour
{
    public void Start()
    {
        if (string.IsNullOrEmpty(PlayFabSettings.staticSettings.TitleId))
        {
            PlayFabSettings.staticSettings.TitleId = "YOUR_TITLE_ID";
        }

        var request = new LoginWithCustomIDRequest { CustomId = "GettingStartedGuide2", CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }

    public string LoginId = "";
    /// <summary>
    /// Static, so the ticket from the last successful login can be read anywhere without a
    /// reference to this component.
    /// </summary>
    public static string SessionTicket;

    private void OnLoginSuccess(LoginResult result)
    {
        Debug.Log("Congratulations, you made your first successful API call!");
        // Requires an active object with this name and component in the loaded scenes; the ID and
        // ticket are stored only after this call returns.
        GameObject.Find("PlayFabDatabaseSender").GetComponent<PlayFabDatabaseSender>().SendAfterLogin();
        LoginId = result.EntityToken.Entity.Id;
        SessionTicket = result.SessionTicket;
    }

    private void OnLoginFailure(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }
}
