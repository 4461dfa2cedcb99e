/*
 * Debug actions on the player's team for each slot index in monsterLocationList: raise one level,
 * or store expAmount experience and then apply it. Either action can save the team afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugMonsterStats : MonoBehaviour
{
    public List<int> monsterLocationList;

    public bool saveToSaveFile = true;

    public int expAmount = 100;

    public void AddLevelSpecific()
    {
        foreach (int monsterLocation in monsterLocationList)
        {
            MockReferenceManager.instances.thisPlayerTeam.teamList[monsterLocation].StatsLevelUp();
        }

        if(saveToSaveFile == true)
        {
            SaveManager.instances.TriggerSaveTeam();
        }
        
    }

    public void AddExpSpecific()
    {
        foreach (int monsterLocation in monsterLocationList)
        {
            // Experience is stored before StatsAddExp applies it; each index must be a valid slot
            // in teamList.
            MockReferenceManager.instances.thisPlayerTeam.teamList[monsterLocation].StatsChangeExpStorage(expAmount);
            MockReferenceManager.instances.thisPlayerTeam.teamList[monsterLocation].StatsAddExp();
        }

        if (saveToSaveFile == true)
        {
            SaveManager.instances.TriggerSaveTeam();
        }
    }

    public void ResetTeam()
    {
    }
}
