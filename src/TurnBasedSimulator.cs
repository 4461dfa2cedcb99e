using System;
using UnityEngine;

/// <summary>
/// Test setup that empties both teams, then rolls one random monster save record into each.
/// </summary>
public class TurnBasedSimulator : MonoBehaviour
{
    public TeamManager thisPlayerInformation;
    public TeamManager enemyInformation;

    public NBMonDatabase monsterDatabase;
    public SkillsDataBase skillDatabase;
    // Start is called before the first frame update
    void Start()
    {
        thisPlayerInformation.teamList.Clear();
        enemyInformation.teamList.Clear();

        for(int i = 0;i < 2; i++) {
            // The integer Range excludes its max, so the index stays within the list; an empty
            // database would throw.
            int rnd = UnityEngine.Random.Range(0,monsterDatabase.monsters.Count);
            string name = monsterDatabase.monsters[rnd].monsterName;

            NBMonDataSave NBSaveData = new NBMonDataSave();
            NBSaveData.owner = "0x0000000000000000000000000000000000000001";
            NBSaveData.nickName = name;
            NBSaveData.monsterId = name;
            NBSaveData.uniqueId = "123561235";
            NBSaveData.gender = NBMonProperties.Gender.Male;
            // Gives a level from 1 to 99, because the max is exclusive.
            NBSaveData.level = UnityEngine.Random.Range(1,100);
            (i == 0 ? thisPlayerInformation : enemyInformation).teamList.Add(NBSaveData);
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
