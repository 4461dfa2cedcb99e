/*
 * Handles the mouse on a battle monster's collider while BattleTurnManager's highlight session is
 * on. Hovering shows highlights and clicking selects targets, with the BattleTurnChoose call
 * chosen by the target type of Team 1's selected skill. Enter and click also play a named sound
 * effect. Reset unbinds the monster and hides the graphic.
 */
using UnityEngine;

public class HighlightDetect : MonoBehaviour
{
    public bool selected;
    public GameObject graphic;
    public NBMonOnScreen baseMonster;
    Ray ray;
    RaycastHit hit;

    [Header("SFX String")]
    public string OnEnter = "Button 1";
    public string OnClick = "Button 2";

    public void Start()
    {
        // The highlight graphic starts hidden.
        graphic.SetActive(false);
    }

    #region Main Script
    public void OnMouseDown()
    {
        // Both a session and a bound monster are needed; TurnPlayer1.selectedSkill is then read
        // and must be set.
        if (BattleTurnManager.instances.triggerHighlightSession == true && baseMonster != null)
        {
            SkillsDataBase.SkillInfo usedSkill = BattleTurnManager.instances.TurnPlayer1.selectedSkill;

            if (usedSkill.targetType == SkillsDataBase.TargetType.SelectedOne)
            {
                BattleTurnChoose.instances.SelectOneMonster(baseMonster, "Team 1");
            }
            else if (usedSkill.targetType == SkillsDataBase.TargetType.AllEnemy)
            {
                BattleTurnChoose.instances.SelectAllEnemy(baseMonster, "Team 1");
            }
            else if (usedSkill.targetType == SkillsDataBase.TargetType.All)
            {
                BattleTurnChoose.instances.SelectAllMonster(baseMonster, "Team 1");
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.EveryoneExceptMe)
            {
                BattleTurnChoose.instances.SelectAllMonsterExceptSelected(baseMonster, "Team 1");
            }

            // The click sound plays even when the target type matches none of the four branches.
            BattleManager.instances.ThisMusic.PlayThisSFX(OnClick);

        }
    }

    public void OnMouseEnter()
    {
        // Marks the mouse as the input in use even outside a highlight session.
        BattleMenuNavigation.instances.usingMouse = true;

        if (BattleTurnManager.instances.triggerHighlightSession == true && baseMonster != null)
        {
            BattleManager.instances.ThisMusic.PlayThisSFX(OnEnter);
        }
    }

    public void OnMouseOver()
    {
        if (BattleTurnManager.instances.triggerHighlightSession == true && baseMonster != null)
        {
            SkillsDataBase.SkillInfo usedSkill = BattleTurnManager.instances.TurnPlayer1.selectedSkill;

            // OnMouseOver runs every frame the cursor stays on the collider. Any earlier selection
            // is cleared by hiding all highlights around this monster before the highlight for the
            // skill's target type is shown again.
            if (BattleMenuNavigation.instances.selectedNBMons.Count != 0)
            {
                BattleTurnChoose.instances.ShowAllHighlight(baseMonster, false);
                BattleMenuNavigation.instances.selectedNBMons.Clear();
            }

            if (usedSkill.targetType == SkillsDataBase.TargetType.SelectedOne)
            {
                BattleTurnChoose.instances.ShowOneHighlight(baseMonster, true);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.AllEnemy)
            {
                BattleTurnChoose.instances.ShowAllEnemyHighlight(baseMonster, true);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.All)
            {
                BattleTurnChoose.instances.ShowAllHighlight(baseMonster, true);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.EveryoneExceptMe)
            {
                BattleTurnChoose.instances.ShowAllHighlightExceptSelected(baseMonster, true);
            }
        }
    }

    public void OnMouseExit()
    {
        if (BattleTurnManager.instances.triggerHighlightSession == true)
        {
            // Hides the same highlight that OnMouseOver showed, matched by the same target type.
            SkillsDataBase.SkillInfo usedSkill = BattleTurnManager.instances.TurnPlayer1.selectedSkill;

            if (usedSkill.targetType == SkillsDataBase.TargetType.SelectedOne)
            {
                BattleTurnChoose.instances.ShowOneHighlight(baseMonster, false);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.AllEnemy)
            {
                BattleTurnChoose.instances.ShowAllEnemyHighlight(baseMonster, false);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.All)
            {
                BattleTurnChoose.instances.ShowAllHighlight(baseMonster, false);
            }

            else if (usedSkill.targetType == SkillsDataBase.TargetType.EveryoneExceptMe)
            {
                BattleTurnChoose.instances.ShowAllHighlightExceptSelected(baseMonster, false);
            }
        }
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset.
    /// </summary>
    public void Reset()
    {
        baseMonster = null;
        graphic.SetActive(false);
    }

    #endregion

}
