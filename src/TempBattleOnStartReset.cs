/*
 * Exposes a single call that restores HP of MockReferenceManager's enemy team.
 */
using DG.Tweening;
using Opsive.UltimateCharacterController.Objects.CharacterAssist;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static NBMonProperties;

public class TempBattleOnStartReset : MonoBehaviour
{
    public void ResetEnemyHP()
    {
        MockReferenceManager.instances.enemyPlayerTeam.RestoreHP();
    }
}
