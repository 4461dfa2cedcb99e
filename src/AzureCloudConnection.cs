/*
 * Serializes the inspector-assigned item to JSON in Start, then, when CallCSharpExecuteFunction is
 * called, sends that JSON as the inputValue parameter of the HelloWorld CloudScript function for
 * the current PlayFab entity. The request is asynchronous, and its outcome is logged by
 * OnCloudHelloWorld or OnErrorShared.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.CloudScriptModels;
using UnityEngine;

public class AzureCloudConnection : MonoBehaviour
{
    public PlayerItemSlotsData someItem;
    public string itemData;
    // This is a simple example of making a PlayFab CloudScript call
    public void CallCSharpExecuteFunction()
    {
        Debug.Log(itemData);
        // The entity ID and type are read from PlayFabSettings.staticPlayer, which holds the
        // player stored by the SDK after a PlayFab login.
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "HelloWorld",
            FunctionParameter = new Dictionary<string, object> { { "inputValue", itemData } }, // The parameter provided to your function
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnCloudHelloWorld, OnErrorShared);
    }

    void OnErrorShared(PlayFabError error)
    {
        Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
    }

    void Start ()
    {
        // itemData stays null until Start runs, so a call made before then sends a null
        // inputValue.
        itemData = JsonUtility.ToJson(someItem);
    }

    private static void OnCloudHelloWorld(ExecuteFunctionResult result)
    {
        // A null flag counts as false, so only an explicit true stops here before FunctionResult
        // is read.
        if (result.FunctionResultTooLarge ?? false)
        {
            Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
            return;
        }
        Debug.Log(string.Format("The {0} function took {1} to complete", result.FunctionName, result.ExecutionTimeMilliseconds));
        Debug.Log("Result: " + result.FunctionResult.ToString());
    }
}
