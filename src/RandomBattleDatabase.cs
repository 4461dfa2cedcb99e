/*
 * Holds inspector-edited random-battle pools, each a level range with its monster data, and
 * serializes the whole list to JSON in Start.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class NBMonBattleDatabase
{
    public int LevelRange;
    public List<NBMonData> MonsterDatas;
}

public class RandomBattleDatabase : MonoBehaviour
{
    public List<NBMonBattleDatabase> RandomBattleData;
    public string JsonString;
    private void Start()
    {
        JsonString = JsonConvert.SerializeObject(RandomBattleData);
    }
}
