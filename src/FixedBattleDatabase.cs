/*
 * Holds inspector-edited fixed battle teams, each an owner name with its monster list, and
 * serializes the whole list to JSON in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class FixedNBMonBattleDatabase
{
    public string OwnerName;
    public List<NBMonDataSave> MonsterTeam;
}

public class FixedBattleDatabase : MonoBehaviour
{
    public List<FixedNBMonBattleDatabase> FixedBattleData;
    public string JsonString;
    private void Start()
    {
        JsonString = JsonConvert.SerializeObject(FixedBattleData);
    }
}
