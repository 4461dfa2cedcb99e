/*
 * Sends the player's battle selection to the InsertPlayerData CloudScript function and reads back
 * the outcome. The button is disabled while the call runs and enabled again on error or after the
 * reply has been copied. The reply is parsed with Newtonsoft into JsonRoot, copied field by field
 * into the inspector-visible ConvertedOutput, and logged as an attack message.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.CloudScriptModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// JsonUtility writes these public fields into the selectionData string, with keys that match the
/// field names.
/// </summary>
[System.Serializable]
public class PlayerSelectionData
{
    public string CurrentMonster;
    public int SkillSlotUsed;
    public string TargetMonsterIndexLocation;
    public string TargetMonsterTeam;
}

public class PlayerInsertTargetToAzure : MonoBehaviour
{
    public Button ThisButton;
    public PlayerSelectionData Data;
    public ConvertedOutput DataFromAzure;

    public void SendSelectionDataToAzure()
    {
        string toBeSentData;
        // The selection is sent as a JSON string inside the parameter dictionary, not as a nested
        // object, so the function receives text that it must parse.
        toBeSentData = JsonUtility.ToJson(Data);
        // Disabled before the request, so the selection cannot be sent again while one is pending.
        ThisButton.interactable = false;
        var request = new ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = "InsertPlayerData",
            FunctionParameter = new Dictionary<string, object> { { "selectionData", toBeSentData } }, // The parameter provided to your function
            GeneratePlayStreamEvent = false, // Optional - Shows this event in PlayStream
        };
        PlayFabCloudScriptAPI.ExecuteFunction(request, OnInsertPlayerDataResult, OnErrorShared);
    }

    void OnErrorShared(PlayFabError error)
    {
        // Re-enables the button so the player can send again after a failure.
        ThisButton.interactable = true;
        Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
    }

    /// <summary>
    /// The property names match the reply's keys; Newtonsoft matches names case-insensitively by
    /// default, so damage also binds from "Damage".
    /// </summary>
    public class DataSendToClient
    {
        public int damage { get; set; }
        public string currentMonster { get; set; }
        public int skillSlotUsed { get; set; }
        public string targetMonsterIndexLocation { get; set; }
        public string targetMonsterTeam { get; set; }
        public string skillName { get; set; }
        public string targetMonsterNickname { get; set; }
        public bool isCriticalHit { get; set; }
    }

    /// <summary>
    /// The reply must wrap the data in a dataSendToClient object; if that key is missing,
    /// dataSendToClient stays null.
    /// </summary>
    public class JsonRoot
    {
        public DataSendToClient dataSendToClient { get; set; }
    }

    /// <summary>
    /// A field-for-field copy of DataSendToClient; Unity serializes public fields but not
    /// auto-properties, so only this copy is shown and saved on the component.
    /// </summary>
    [System.Serializable]
    public class ConvertedOutput
    {
        public int damage;
        public string currentMonster;
        public int skillSlotUsed;
        public string targetMonsterIndexLocation;
        public string targetMonsterTeam;
        public string skillName;
        public string targetMonsterNickname;
        public bool isCriticalHit;
    }
    
    private void ConvertAzureData(string AzureData)
    {
        JsonRoot jsonData = JsonConvert.DeserializeObject<JsonRoot>(AzureData);
        Debug.Log("JSON Data converted successfully!");

        // For example, {"dataSendToClient":{"damage":12,"isCriticalHit":true,...}} gives a damage
        // of 12 and the critical-hit message below.
        DataFromAzure.damage = jsonData.dataSendToClient.damage;
        DataFromAzure.currentMonster = jsonData.dataSendToClient.currentMonster;
        DataFromAzure.skillSlotUsed = jsonData.dataSendToClient.skillSlotUsed;
        DataFromAzure.targetMonsterIndexLocation = jsonData.dataSendToClient.targetMonsterIndexLocation;
        DataFromAzure.targetMonsterTeam = jsonData.dataSendToClient.targetMonsterTeam;
        DataFromAzure.skillName = jsonData.dataSendToClient.skillName;
        DataFromAzure.targetMonsterNickname = jsonData.dataSendToClient.targetMonsterNickname;
        DataFromAzure.isCriticalHit = jsonData.dataSendToClient.isCriticalHit;

        if (DataFromAzure.isCriticalHit)
        {
            Debug.LogError(DataFromAzure.currentMonster + " uses " + DataFromAzure.skillName +
                           ". " + DataFromAzure.currentMonster + " deals a critical hit damage: " + DataFromAzure.damage +
                           " points to " + DataFromAzure.targetMonsterNickname + ".");
        }
        else
        {
            Debug.LogError(DataFromAzure.currentMonster + " uses " + DataFromAzure.skillName +
                           ". " + DataFromAzure.currentMonster + " deals damage: " + DataFromAzure.damage +
                           " points to " + DataFromAzure.targetMonsterNickname + ".");
        }
        ThisButton.interactable = true;
    }

    private void OnInsertPlayerDataResult(ExecuteFunctionResult result)
    {
        if (result.FunctionResultTooLarge ?? false)
        {
            Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
            return;
        }
        // FunctionResult is turned back into JSON text with ToString before it is parsed again.
        ConvertAzureData(result.FunctionResult.ToString());
    }
}
