/*
 * Puts the battle menu into ChoosingMonster, the state that target picking requires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillCard : MonoBehaviour
{
    public void ChooseSkill()
    {
        BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingMonster;
    }
}
