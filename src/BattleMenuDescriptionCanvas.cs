/*
 * Shows whose turn it is, using the team-one monster at TurnPlayer1.currentLoop.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMenuDescriptionCanvas : MonoBehaviour
{
    public static BattleMenuDescriptionCanvas instances;
    public Text monsterName;

    private void OnEnable()
    {
        instances = this;
    }

    public void UpdateDescription()
    {
        // currentLoop must be a valid index into allMonsterTeam1.
        NBMonOnScreen currentMonster = BattleManager.instances.allMonsterTeam1[BattleTurnManager.instances.TurnPlayer1.currentLoop];
        monsterName.text = string.Format("It's {0}'s turn now", currentMonster.monsterBridge.ThisMonsterData().nickName, null);
    }
}
