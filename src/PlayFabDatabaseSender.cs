/*
 * Builds JSON snapshots of the skill, element, passive, status-condition and monster databases
 * plus both teams' lists in Start, keeping them in public string fields. Each export mirrors a
 * database's list into its PlayFab-side list, wraps that list in a container object and serializes
 * it with JsonUtility. Sending is separate: SendDataToPlayFab runs a named CloudScript function
 * for the current PlayFab entity, and SendAfterLogin uses it to upload itemDatabase.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.CloudScriptModels;
using System;

public class PlayFabDatabaseSender : MonoBehaviour
{
    /// <summary>
    /// These strings stay empty until Start fills them.
    /// </summary>
    public string SkillDatabasePlayFab;
    public string ElementDatabasePlayFab;
    public string PassiveDatabasePlayFab;
    public string StatusEffectIconDatabasePlayFab;
    public string NBMonDatabasePlayFab;
    public string TeamInformation;
    //Database Get
    public SkillsDataBase SkillsDatabase;
    public ElementDatabase ElementDatabase;
    public PassiveDatabase PassiveDatabase;
    public StatusEffectIconDatabase StatusEffectIconDatabase;
    public NBMonDatabase NBMonDatabase;

    /// <summary>
    /// Both teamList values are serialized into TeamInformation.
    /// </summary>
    public TeamManager thisPlayerInformation;
    public TeamManager enemyPlayerInformation;


    /// <summary>
    /// Wrapper because JsonUtility cannot serialize a bare List at the top level; the field names
    /// become the JSON keys.
    /// </summary>
    public class ListsTeamInformation
    {
        public List<NBMonDataSave> thisPlayerInformation;
        public List<NBMonDataSave> enemyPlayerInformation;
    }


    // Start is called before the first frame update
    void Start()
    {
        //SkillDatabase Save
        SkillsDatabase.skillInfosPlayFab.Clear();
        // Clearing first keeps the PlayFab list an exact mirror of skillInfos instead of
        // accumulating entries across runs.
        foreach (var item in SkillsDatabase.skillInfos)
        {
            SkillsDatabase.skillInfosPlayFab.Add(item);
        }
        // The container gives JSON shaped like {"skillInfosPlayFab":[...]}.
        SkillsDataBase.SkillInfoPlayFabList skillInfoPlayFabList = new SkillsDataBase.SkillInfoPlayFabList();
        skillInfoPlayFabList.skillInfosPlayFab = SkillsDatabase.skillInfosPlayFab;
        SkillDatabasePlayFab = JsonUtility.ToJson(skillInfoPlayFabList);
        Debug.Log(SkillDatabasePlayFab);
        
        //ElementDatabase Save
        ElementDatabase.elementPropDatabasePlayFab.Clear();
        foreach (var item in ElementDatabase.elementPropDatabase)
        {
            // Elements are rebuilt field by field, so only these four properties reach the JSON.
            ElementDatabase.ElementPropertiesPlayFab elementPropertiesPlay = new ElementDatabase.ElementPropertiesPlayFab();
            elementPropertiesPlay.element = item.element;
            elementPropertiesPlay.ineffectiveAgainstSelf = item.ineffectiveAgainstSelf;
            elementPropertiesPlay.strongAgainst = item.strongAgainst;
            elementPropertiesPlay.weakAgainst = item.weakAgainst;
            ElementDatabase.elementPropDatabasePlayFab.Add(elementPropertiesPlay);
        }
        ElementDatabase.ElementPropDatabasePlayFabList elementPropDatabasePlayFabList = new ElementDatabase.ElementPropDatabasePlayFabList();
        // Here the JSON key is elementPropDatabasePlayFabList, taken from the container's field
        // name.
        elementPropDatabasePlayFabList.elementPropDatabasePlayFabList = ElementDatabase.elementPropDatabasePlayFab;
        ElementDatabasePlayFab = JsonUtility.ToJson(elementPropDatabasePlayFabList);

        //PassiveDatabase Save
        PassiveDatabase.passiveInfosPlayFab.Clear();
        foreach (var item in PassiveDatabase.passiveInfos)
        {
            PassiveDatabase.passiveInfosPlayFab.Add(item);
        }
        PassiveDatabase.PassiveInfosPlayFabList passiveInfosPlayFabList = new PassiveDatabase.PassiveInfosPlayFabList();
        passiveInfosPlayFabList.passiveInfosPlayFab = PassiveDatabase.passiveInfosPlayFab;
        PassiveDatabasePlayFab = JsonUtility.ToJson(passiveInfosPlayFabList);
        Debug.Log(PassiveDatabasePlayFab);

        //Status Condition Save
        StatusEffectIconDatabase.statusConditionDatabasePlayFab.Clear();
        foreach (var item in StatusEffectIconDatabase.statusConditionDatabase)
        {
            StatusEffectIconDatabase.statusConditionDatabasePlayFab.Add(item);
        }
        StatusEffectIconDatabase.StatusConditionDatabasePlayFabList statusConditionDatabasePlayFabList = new StatusEffectIconDatabase.StatusConditionDatabasePlayFabList();
        statusConditionDatabasePlayFabList.statusConditionDatabasePlayFab = StatusEffectIconDatabase.statusConditionDatabasePlayFab;
        StatusEffectIconDatabasePlayFab = JsonUtility.ToJson(statusConditionDatabasePlayFabList);

        //NBMonDatabase Save
        NBMonDatabase.monstersPlayFab.Clear();
        foreach (var item in NBMonDatabase.monsters)
        {
            NBMonDatabase.monstersPlayFab.Add(item);
        }
        NBMonDatabase.MonstersPlayFabList monstersPlayFabList = new NBMonDatabase.MonstersPlayFabList();
        monstersPlayFabList.monstersPlayFab = NBMonDatabase.monstersPlayFab;
        NBMonDatabasePlayFab = JsonUtility.ToJson(monstersPlayFabList);

        //TeamInformationSave
        ListsTeamInformation listsTeamInformation = new ListsTeamInformation();
        // Lists are assigned directly, so the JSON reflects the team lists as they stand at Start.
        listsTeamInformation.enemyPlayerInformation = enemyPlayerInformation.teamList;
        listsTeamInformation.thisPlayerInformation = thisPlayerInformation.teamList;
        TeamInformation = JsonUtility.ToJson(listsTeamInformation);
    }

    /// <summary>
    /// Relies on PlayFabSettings.staticPlayer already holding the logged-in entity; Data arrives in
    /// the cloud function's parameters under the key "Data".
    /// </summary>
    public void SendDataToPlayFab(string FunctionName, string Data)
    {
        PlayFabCloudScriptAPI.ExecuteFunction(new ExecuteFunctionRequest()
        {
            //Add Entity for playFab get entityID
            Entity = new PlayFab.CloudScriptModels.EntityKey()
            {
                Id = PlayFabSettings.staticPlayer.EntityId,
                Type = PlayFabSettings.staticPlayer.EntityType,
            },
            FunctionName = FunctionName,
            FunctionParameter = new Dictionary<string, object>() { { "Data", Data } },
            GeneratePlayStreamEvent = false,
        }, (result) =>
        {
            // FunctionResultTooLarge is a nullable bool; a missing value counts as not too large,
            // and when it is too large the result is not logged.
            if (result.FunctionResultTooLarge ?? false)
            {
                Debug.Log("This can happen if you exceed the limit that can be returned from an Azure Function, See PlayFab Limits Page for details.");
                return;
            }
            // Success path logs only the function name, its run time in milliseconds and its
            // returned value.
            Debug.Log($"The {result.FunctionName} function took {result.ExecutionTimeMilliseconds} to complete");
            Debug.Log("Result: " + result.FunctionResult);
        }, (error) =>
        {
            // Failures are only logged; nothing is retried.
            Debug.Log("Opps Something went wrong: " + error.GenerateErrorReport());
        });
    }
    /// <summary>
    /// Start never fills this; SendAfterLogin sends whatever value it holds.
    /// </summary>
    public string itemDatabase;
    /// <summary>
    /// Logs the skill JSON but uploads only itemDatabase, through the SetItemDatabase function.
    /// </summary>
    public void SendAfterLogin()
    {
        Debug.Log(SkillDatabasePlayFab);
        SendDataToPlayFab("SetItemDatabase", itemDatabase);
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
