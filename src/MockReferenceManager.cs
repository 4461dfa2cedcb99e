/*
 * Holds references to both battle sides, the monster database and the battle conditions, and
 * exposes itself through a static field. Saving is handed to SaveManager. Loading replaces the
 * local player's team list with what SaveManager returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class MockReferenceManager : MonoBehaviour
{
    public GameObject thisPlayerGameObject;
    public TeamManager thisPlayerTeam;
    public PlayerManagerPrefab thisPlayer;


    public GameObject enemyPlayerGameobject;
    public TeamManager enemyPlayerTeam;
    public PlayerManagerPrefab enemyPlayer;

    public NBMonDatabase monsterDatabase;

    [Header("Battle Conditions")]
    public bool IsPlayerBattleAdvantage;
    public bool IsEnemyBattleAdvantage;
    public bool NoOneHasAdvantage;
    public string Environment;
    public int RealmID;

    public static MockReferenceManager instances;

    private void OnEnable()
    {
        // Only the first enabled instance is stored, so a later one leaves the static field
        // pointing at the first.
        if (instances == null)
        {
            instances = this;
        }
    }

    public void SaveThisPlayerTeam()
    {
        SaveManager.instances.TriggerSaveTeam();
    }

    public void LoadTeamFromSaveData()
    {
        // Clearing first means the loaded team replaces the current list instead of being appended
        // to it.
        thisPlayerTeam.teamList.Clear();
        thisPlayerTeam.teamList.AddRange(SaveManager.instances.TriggerLoadTeam());

        Debug.Log(thisPlayerTeam.teamList.Count);
    }

}
