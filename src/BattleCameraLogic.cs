/*
 * Picks which battle cutscene to play for a monster's turn, based on the caster's team label
 * ("Team 1" or "Team 2"), its slot index, and which side its targets are on.
 * BattleCameraLogicFunction sends damage skills to CheckDamageActionSkillTarget and every other
 * action type to CheckStatsRecoveryActionSkillTarget, while CastingCameraLogicFunction handles the
 * casting shot on its own. Each method ends in a single call to
 * BattleCutsceneManager.instances.ChooseCutscene. Teams are compared as plain strings, so a
 * target's side is found by matching its label against the caster's.
 */
using UnityEngine;

public class BattleCameraLogic : MonoBehaviour
{
    /// <summary>
    /// Only ActionType.Damage goes to the damage check. Every other action type, not just
    /// StatsRecovery, goes to the recovery check.
    /// </summary>
    public void BattleCameraLogicFunction(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move)
    {
        if (move.skillData.actionType == SkillsDataBase.ActionType.Damage)
            CheckDamageActionSkillTarget(currentMonster, move);
        else
            CheckStatsRecoveryActionSkillTarget(currentMonster, move);
    }

    /// <summary>
    /// Slot 0 gets the S0 casting cutscene and any other index gets S1. The two team checks are
    /// separate ifs, so a label that is not exactly "Team 1" or "Team 2" requests no cutscene.
    /// </summary>
    public void CastingCameraLogicFunction(NBMonOnScreen currentMonster)
    {
        if (currentMonster.team == "Team 1")
        {
            if (currentMonster.indexLocation == 0)
            {
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.castingSPAttackNBMon_T1_S0, false);
            }

            else
            {
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.castingSPAttackNBMon_T1_S1, false);
            }
        }

        if (currentMonster.team == "Team 2")
        {
            if (currentMonster.indexLocation == 0)
            {
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.castingSPAttackNBMon_T2_S0, false);
            }

            else
            {
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.castingSPAttackNBMon_T2_S1, false);
            }
        }
    }

    /// <summary>
    /// The cutscene type follows the side being hit. Targets on Team 1 give enemyBattleCutscenes
    /// and targets on Team 2 give battleCutscenes. An empty target list matches neither count
    /// check, so nothing is requested.
    /// </summary>
    public void CheckDamageActionSkillTarget(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move)
    {
        if (move.targetMonster.Count == 1)
        {
            // Example: a Team 2 caster using a special attack on a Team 1 monster takes the
            // opposing-team branch with a caster that is not "Team 1", so enemyBattleCutscenes is
            // chosen.
            if (move.skillData.techniqueType == SkillsDataBase.TechniqueType.SpecialAttack || move.skillData.actionType == SkillsDataBase.ActionType.StatsRecovery)
            {
                if (move.targetMonster[0].team == currentMonster.team)
                {
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyBattleCutscenes, false);
                    }

                    else
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }
                }

                else
                {
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }

                    else
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyBattleCutscenes, false);
                    }
                }
            }
            else
            {
                // A single-target technique of any other type does not pick by side. It passes the
                // caster, the move and a true flag to ChooseCutscene instead.
                BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false, currentMonster, move, true);
            }
        }

        if (move.targetMonster.Count > 1)
        {
            // singleType ends true only if every target shares the caster's team. The loop breaks
            // at the first opponent, so targets [ally, enemy] leave it false.
            var singleType = false;

            foreach (var item in move.targetMonster)
            {
                if (item.team != currentMonster.team)
                {
                    singleType = false;
                    break;
                }

                else
                    singleType = true;
            }

            if (singleType)
            {
                if (move.targetMonster[0].team != currentMonster.team)
                {
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }

                    if (currentMonster.team == "Team 2")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyBattleCutscenes, false);
                    }
                }

                else
                {
                    // All targets are the caster's allies. A Team 1 caster gets
                    // enemyBattleCutscenes, which matches the single-target rule where Team 1
                    // targets give that type.
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyBattleCutscenes, false);
                    }

                    if (currentMonster.team == "Team 2")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }
                }
            }

            else
            {
                // Targets span both sides, so the choice follows the caster's team: Team 1 gets
                // battleCutscenes and Team 2 gets enemyBattleCutscenes.
                if (currentMonster.team == "Team 1")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                }

                if (currentMonster.team == "Team 2")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyBattleCutscenes, false);
                }
            }
        }
    }

    /// <summary>
    /// Has the same shape as the damage check but uses teamCutscenes and enemyCutscenes. Targets on
    /// Team 1 give teamCutscenes and targets on Team 2 give enemyCutscenes. Zero targets requests
    /// nothing.
    /// </summary>
    public void CheckStatsRecoveryActionSkillTarget(NBMonOnScreen currentMonster, NBMonOnScreen.SkillThisTurn move)
    {
        if (move.targetMonster.Count == 1)
        {
            // Example: a Team 2 caster healing its own Team 2 ally takes the same-team branch, and
            // because the caster is not "Team 1", enemyCutscenes is chosen.
            if (move.targetMonster[0].team == currentMonster.team)
            {
                if (currentMonster.team == "Team 1")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.teamCutscenes, false);
                }

                else
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyCutscenes, false);
                }
            }

            else
            {
                if (currentMonster.team == "Team 1")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyCutscenes, false);
                }

                else
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.teamCutscenes, false);
                }
            }
        }

        if (move.targetMonster.Count > 1)
        {
            var singleType = false;

            foreach (var item in move.targetMonster)
            {
                if (item.team != currentMonster.team)
                {
                    singleType = false;
                    break;
                }

                else
                    singleType = true;
            }

            if (singleType)
            {
                if (move.targetMonster[0].team != currentMonster.team)
                {
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }

                    if (currentMonster.team == "Team 2")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.battleCutscenes, false);
                    }
                }

                else
                {
                    // All targets are allies, so a Team 1 caster gets teamCutscenes and a Team 2
                    // caster gets enemyCutscenes.
                    if (currentMonster.team == "Team 1")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.teamCutscenes, false);
                    }

                    if (currentMonster.team == "Team 2")
                    {
                        BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyCutscenes, false);
                    }
                }
            }

            else
            {
                // With mixed targets the choice again follows the caster's team. This differs from
                // the damage check, where a Team 1 caster with mixed targets gets battleCutscenes
                // rather than a team-side type.
                if (currentMonster.team == "Team 1")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.teamCutscenes, false);
                }

                if (currentMonster.team == "Team 2")
                {
                    BattleCutsceneManager.instances.ChooseCutscene(BattleCutsceneManager.CutsceneType.enemyCutscenes, false);
                }
            }
        }
    }
}
