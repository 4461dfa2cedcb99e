/*
 * Seeds the save with initialTeam when no save file exists, or always when reRunEvenWithSafeFile
 * is set, then in every case loads the team from save data; the write comes first so a fresh game
 * loads the seeded team.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

//Utility script that instakll team from save manager/save file
public class SaveTeamInit : MonoBehaviour
{
    [SerializeField] private bool reRunEvenWithSafeFile;
  

    [SerializeField] public List<NBMonDataSave> initialTeam;

    void Start()
    {
        //if safefile not exist
        if (!SaveManager.instances.CheckSaveFileExists() || reRunEvenWithSafeFile == true)
        {
            foreach (NBMonDataSave monDataSave in initialTeam)
            {
            }
            SaveManager.instances.TriggerSaveTeamWithValue(initialTeam);
            Debug.Log("Initialized Save");
        }
        MockReferenceManager.instances.LoadTeamFromSaveData();
    }
}
