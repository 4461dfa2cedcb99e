/*
 * Decides whether the battle has ended and stores the outcome in victoryType. An empty enemy list
 * is tested first, so two empty lists count as a Team 1 win.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BattleVictoryChecker : MonoBehaviour
{
    public static BattleVictoryChecker instances;

    public enum VictoryType
    {
        None,
        WinnerTeam1,
        WinnerTeam2,
        Draw
    }

    public VictoryType victoryType;


    void OnEnable()
    {
        instances = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        // Resets the result at the start of each battle.
        victoryType = VictoryType.None;
    }

    public bool checkVictory()
    {
        TeamManager team1 = MockReferenceManager.instances.thisPlayerTeam;
        TeamManager team2 = MockReferenceManager.instances.enemyPlayerTeam;

        if (BattleManager.instances.allMonsterTeam2.Count == 0)
        {
            victoryType = VictoryType.WinnerTeam1;
            return true;
        }

        if (BattleManager.instances.allMonsterTeam1.Count == 0)
        {
            victoryType = VictoryType.WinnerTeam2;
            return true;
        }

        // A draw also needs every team 1 member fainted while team 2's first two have fainted,
        // even though both on-screen lists are still non-empty.
        if (team1.CheckIfAllFainted() && team2.CheckIfFirstTwoFainted())
        {
            victoryType = VictoryType.Draw;
            return true;
        }

        return false;
    }
}
