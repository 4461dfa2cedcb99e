/*
 * Defines one shape for a skill entry and keeps entries in two inspector-filled lists. FindSkill
 * searches skillInfos alone, so a skill that is only in skillInfosPlayFab is never found by it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill catalogue: what each skill costs, whom it targets, the damage or recovery it does and
/// the status effects it gives or removes. The PlayFab list is the copy PlayFabDatabaseSender
/// exports.
/// </summary>
public class SkillsDataBase : MonoBehaviour
{
    public enum ActionType
    {
        Damage,
        StatsRecovery
    }

    public enum TechniqueType
    {
        NormalAttack,
        SpecialAttack
    }

    /// <summary>
    /// This is nested here, so it is a different type from PassiveDatabase.TargetType, and code
    /// that uses both must qualify which one it means.
    /// </summary>
    public enum TargetType
    {
        SelectedOne,
        AllEnemy,
        All,
        EveryoneExceptMe
    }

    public enum AITargetType
    {
        ToSelf,
        ToTeamMate,
        ToEnemy
    }

    [System.Serializable]
    public class SkillInfo
    {
        public string skillName;
        public string skillDescription;
        public Sprite skillImage;
        public GameObject skillGFX;
        public ElementDatabase.Elements skillElement;
        public int energyRequired;
        public ActionType actionType;
        public TechniqueType techniqueType;
        public TargetType targetType;
        public List<AITargetType> aiTargetType;

        [Header("Damage")]
        public int attack;
        public int specialAttack;
        public int criticalRate;
        public int HPDrainInPercent;
        public int EnergyDrainInPercent;

        [Header("Recovery")]
        public int hp;
        public int energy;
        public int hpPercent;
        public int energyPercent;

        [Header("Status Effects")]
        public List<NBMonProperties.StatusEffectInfo> statusEffectList;
        public List<NBMonProperties.StatusEffectInfo> removeStatusEffectList;
        public List<NBMonProperties.StatusEffectInfo> statusEffectListSelf;
        public List<NBMonProperties.StatusEffectInfo> removeStatusEffectListSelf;
        public string StatusEffectDescription;
    }

    [System.Serializable]
    public class SkillInfoPlayFabList
    {
        public List<SkillInfo> skillInfosPlayFab;
    }

    public List<SkillInfo> skillInfos;
    public List<SkillInfo> skillInfosPlayFab;

    /// <summary>
    /// Returns the skill with this name, or null.
    /// </summary>
    public SkillInfo FindSkill(string name)
    {
        // This is a linear scan in list order with an exact, case-sensitive match. If two entries
        // share a name, the earlier one wins, and a null name matches an entry whose skillName is
        // null.
        foreach (var skill in skillInfos)
        {
            if (skill.skillName == name)
            {
                return skill;
            }
        }
        // An unknown name gives null, so callers must check the result before using it.
        return null;
    }
}
