/*
 * Fits one team's spawn layout to its team size: it resolves the TeamManager from BattleManager by
 * the Team string and, when that team has a single monster, centers the first spot and hides the
 * second.
 */
using UnityEngine;

public class NBMonSpawnLocationPositionLogic : MonoBehaviour
{
    [Header("NBMonSpawnLocation")]
    public NBMonSpawnLocation ThisSpawnLocation;
    public string Team;
    
    public TeamManager ThisTeamManager;
    public Transform ThisTeamFirstNBMonLocation;
    public GameObject ThisTeamSecondNBMonLocation;

    /// <summary>
    /// GenerateTeam has to run first because LocationChanges reads ThisTeamManager.
    /// </summary>
    public void ChangeLocation()
    {
        GenerateTeam();
        LocationChanges();
    }

    void Update()
    {
        
    }

    private void GenerateTeam()
    {
        // A Team value other than these two leaves ThisTeamManager as it was.
        if (Team == "Team 1")
        {
            ThisTeamManager = BattleManager.instances.PlayerTeam.GetComponent<TeamManager>();
        }

        if (Team == "Team 2")
        {
            ThisTeamManager = BattleManager.instances.EnemyTeam.GetComponent<TeamManager>();
        }
    }

    private void LocationChanges()
    {
        // Teams of two or more keep their positions unchanged.
        if (ThisTeamManager.teamList.Count == 1)
        {
            ThisTeamFirstNBMonLocation.localPosition = Vector3.zero;
            ThisTeamSecondNBMonLocation.SetActive(false);
        }
    }
}
