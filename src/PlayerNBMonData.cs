using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerNBMonData
{
    public List<NBMonDataSave> NBMonTeam;
    public List<NBMonDataSave> NBMonInSafeHouse;

    public int TotalNBMonInTeam()
    {
        return NBMonTeam.Count;
    }
    public int TotalNBMonStorage()
    {
        return NBMonInSafeHouse.Count;
    }
}
