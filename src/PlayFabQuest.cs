/*
 * Saves and restores Dialogue System quest states and Lua variables to PlayFab user data as JSON.
 * To upload, GatherQuest and GatherVariables rebuild the two lists from the dialogue database and
 * the current runtime values, and UpdateUserData writes them under "PlayerQuestData" and
 * "PlayerVariableData". To download, GetDataFromPlayFab reads those same keys, deserializes them
 * and hands them to UpdateQuestState and UpdateVariableState. These walk the database and apply
 * each saved entry whose ID matches. Database entries with no saved match keep their current
 * values, and saved entries with no database match are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Newtonsoft.Json;
using System;
using PixelCrushers.DialogueSystem;

public class PlayFabQuest : MonoBehaviour
{
    public DialogueDatabase UsedDialogueDatabase;
    public List<PlayFabQuestData> ListQuestDatas;
    public List<PlayFabVariableData> ListVariableDatas;
    /// <summary>
    /// Set by the first PlayFabQuest to run Awake; later instances do not replace it.
    /// </summary>
    public static PlayFabQuest instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    //upload data to playfab
    public void UpdateToPlayFab()
    {
        // Both lists are rebuilt before serializing, so the upload reflects the live quest log and
        // Lua state rather than whatever the lists last held.
        GatherQuest();
        GatherVariables();
        var request = new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>
            {
                {"PlayerQuestData",JsonConvert.SerializeObject(ListQuestDatas) },
                {"PlayerVariableData",JsonConvert.SerializeObject(ListVariableDatas) }
            }
        };
        PlayFabClientAPI.UpdateUserData(request, result =>
        {
            Debug.Log("Updating PlayerQuestData and PlayerVariableData to PlayFab Player Title Data done!");
        }, error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    /// <summary>
    /// Sends only the variable key, so the PlayerQuestData already stored on PlayFab is left as it
    /// was, because UpdateUserData changes only the keys it is given.
    /// </summary>
    public void UpdateToPlayFab_VariableOnly()
    {
        GatherVariables();
        var request = new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>
            {
                {"PlayerVariableData",JsonConvert.SerializeObject(ListVariableDatas) }
            }
        };
        PlayFabClientAPI.UpdateUserData(request, result =>
        {
            Debug.Log("Updating PlayerVariableData to PlayFab Player Title Data done!");
        }, error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    //download data to playfab
    public void GetDataFromPlayFab()
    {
        // A non-empty entity ID is taken as logged in; otherwise no request is made, no callback
        // runs and local state stays unchanged.
        bool IsLogIn = !string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId);
        // Empty defaults mean a key absent from the response leaves its restore loop matching
        // nothing, so that kind of data is left untouched.
        List<PlayFabQuestData> PlayerQuestDataFromPlayFab = new List<PlayFabQuestData>();
        List<PlayFabVariableData> PlayerVariableDataFromPlayFab = new List<PlayFabVariableData>();
        if (IsLogIn)
        {
            var request = new GetUserDataRequest();
            PlayFabClientAPI.GetUserData(request, result =>
            {
                if (result.Data.ContainsKey("PlayerQuestData"))
                {
                    PlayerQuestDataFromPlayFab = JsonConvert.DeserializeObject<List<PlayFabQuestData>>(result.Data["PlayerQuestData"].Value);
                }
                if (result.Data.ContainsKey("PlayerVariableData"))
                {
                    PlayerVariableDataFromPlayFab = JsonConvert.DeserializeObject<List<PlayFabVariableData>>(result.Data["PlayerVariableData"].Value);
                }
                Debug.Log("Getting PlayerQuestData and PlayerVariableData done!");
                // These run inside the asynchronous callback once the response arrives, so state
                // is not yet restored when GetDataFromPlayFab returns.
                UpdateQuestState(PlayerQuestDataFromPlayFab);
                UpdateVariableState(PlayerVariableDataFromPlayFab);
            }, error =>
            {
                Debug.LogError(error.GenerateErrorReport());
            });
        }
    }

    //important, gathering all data here
    public void GatherQuest()
    {
        // Cleared first so repeated gathers do not append duplicate entries.
        ListQuestDatas.Clear();
        foreach (var Quest in UsedDialogueDatabase.items)
        {
            PlayFabQuestData CreateQuestData = new PlayFabQuestData();
            // The database ID is the key UpdateQuestState matches on, while the stored name is
            // what it later passes to SetQuestState.
            CreateQuestData.QuestID = Quest.id;
            CreateQuestData.QuestName = Quest.Name;
            //refresh quest state
            CreateQuestData.QuestState = QuestLog.CurrentQuestState(Quest.Name);
            //update new Quest data
            ListQuestDatas.Add(CreateQuestData);
        }
    }

    //Gathering Variables
    public void GatherVariables()
    {
        //while we can just put all value to list here, i still read all value from start
        ListVariableDatas.Clear();
        foreach (var Variable in UsedDialogueDatabase.variables)
        {
            PlayFabVariableData CreateVariableData = new PlayFabVariableData();
            CreateVariableData.VariableID = Variable.id;
            CreateVariableData.VariableName = Variable.Name;
            // Values are stored as strings whatever their Lua type; the restore converts them back.
            CreateVariableData.VariableValue = DialogueLua.GetVariable(Variable.Name).AsString;
            ListVariableDatas.Add(CreateVariableData);
        }
    }

    //data compare, it will automatically update lua quest variable for dialogue construction
    public void UpdateQuestState(List<PlayFabQuestData> DataFromPlayFab)
    {
        foreach (var Quest in UsedDialogueDatabase.items)
        {
            //find quest data match with quest
            PlayFabQuestData FindQuest = FindPlayFabQuestData(Quest, DataFromPlayFab);
            // The saved state string is parsed case-insensitively back into QuestState; a saved
            // "active" becomes QuestState.Active. Text naming no QuestState value makes Enum.Parse
            // throw, which ends the loop.
            if (FindQuest != null)
            {
                //sending playfab to client
                //set Quest State to quest logs directly
                QuestState CurrentQuestState = (QuestState)Enum.Parse(typeof(QuestState), FindQuest.QuestState, true);
                // Written under the name stored in the save, not the database's current
                // Quest.Name.
                QuestLog.SetQuestState(FindQuest.QuestName, CurrentQuestState);
            }
        }
        Debug.Log("Update Quest Success from PlayFab to Client");
    }

    //update variable from playfab to client use
    public void UpdateVariableState(List<PlayFabVariableData> DataFromPlayFab)
    {
        foreach (var Variable in UsedDialogueDatabase.variables)
        {
            PlayFabVariableData FindVariable = FindPlayFabVariableData(Variable.id, DataFromPlayFab);
            if (FindVariable != null)
            {
                // Matched by ID but written under the current database name, so renames still
                // restore. The saved text is read back as the variable's type.
                string Value = FindVariable.VariableValue;
                // Example: a Boolean variable saved as "True" becomes true, a Number saved as "3"
                // becomes 3f, and any other type is set as the raw text. Text that does not parse
                // makes Parse throw.
                DialogueLua.SetVariable(Variable.Name, Variable.Type == FieldType.Boolean ? bool.Parse(Value) : Variable.Type == FieldType.Number ? float.Parse(Value) : (object)Value);
            }
        }
        Debug.Log("Update Variable Success from PlayFab to Client");
    }

    //checking whether quest can be taken etc
    public void CheckQuestState()
    {
        // Debug dump only; it logs through LogError so each line stands out in the console, and it
        // changes no state.
        foreach (var Quest in UsedDialogueDatabase.items)
        {
            Debug.LogError("Quest Name: " + Quest.Name + ", " + "Quest State: " + QuestLog.CurrentQuestState(Quest.Name));
        }
    }

    //check current variable value
    public void CheckVariable()
    {
        foreach (var Variable in UsedDialogueDatabase.variables)
        {
            Debug.LogError("Variable Name: " + Variable.Name + ", " + "Quest State: " + DialogueLua.GetVariable(Variable.Name).AsString);
        }
    }

    //this is for matching current quest data with playfab variable, so it will get updated first
    public PlayFabQuestData FindPlayFabQuestData(Item Quest, List<PlayFabQuestData> DataFromPlayFab)
    {
        // Linear search that returns the first saved entry whose QuestID equals the item's id, or
        // null if there is none. Each restore therefore scans the saved list once per database
        // entry, and with duplicate IDs the earliest one wins.
        foreach (var PlayFabData in DataFromPlayFab)
        {
            if (PlayFabData.QuestID == Quest.id)
            {
                return PlayFabData;
            }
        }
        return null;
    }

    /// <summary>
    /// Same first-match-by-ID search for variables, returning null when no saved entry has the ID.
    /// </summary>
    public PlayFabVariableData FindPlayFabVariableData(int VariableID, List<PlayFabVariableData> DataFromPlayFab)
    {
        foreach (var PlayFabData in DataFromPlayFab)
        {
            if (PlayFabData.VariableID == VariableID)
            {
                return PlayFabData;
            }
        }
        return null;
    }

    /// <summary>
    /// Newtonsoft writes these public field names as the JSON property names, so renaming a field
    /// stops existing PlayFab saves from filling it.
    /// </summary>
    [System.Serializable]
    public class PlayFabQuestData
    {
        public int QuestID;
        public string QuestName, QuestState;
    }

    [System.Serializable]
    public class PlayFabVariableData
    {
        public int VariableID;
        public string VariableName, VariableValue;
    }
}
