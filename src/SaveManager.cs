using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves and loads the player's creature team under the key "teamList" in one Easy Save 3 file.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager instances;
    
    public string fileName = "NBMonSave.es3";

    private List<NBMonDataSave> teamDefaultValue = new List<NBMonDataSave>();
    
    private void OnEnable()
    {
        instances = this;
    }
    
    void Start()
    {
        // Sets the global default path.
        ES3Settings.defaultSettings.path = fileName;
    }

    public bool CheckSaveFileExists()
    {
        return ES3.FileExists(fileName);
    }

    public void TriggerSaveTeam()
    {
        //Must always reference from the MockReferenceManager as it can sometimes be null
        ES3.Save("teamList", MockReferenceManager.instances.thisPlayerTeam.teamList, fileName);
    }

    public void TriggerSaveTeamWithValue(List<NBMonDataSave> teamList)
    {
        ES3.Save("teamList", teamList, fileName);
    }

    public List<NBMonDataSave> TriggerLoadTeam()
    {
        // A missing key returns the empty default team.
        var loadedTeam = ES3.Load("teamList", fileName, teamDefaultValue);
        Debug.Log(loadedTeam.Count);
        return loadedTeam;
    }
}
