using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The status-effect catalogue: each effect's icon and text, how it stacks, and what it does each
/// turn (read by StatusEffectLogic). The PlayFab list is the copy PlayFabDatabaseSender exports.
/// </summary>
public class StatusEffectIconDatabase : MonoBehaviour
{
    public enum StatusEffectCategory
    {
        General_Status_Related,
        Speed_Related,
        Add_Temp_Passive_Related,
        Turn_Action_Related,
        Combat_Related,
        Critical_Rate_Related
    }

    [System.Serializable]
    public class StatusConditionData
    {
        public NBMonProperties.StatusEffect statusEffect;
        public string description;
        public Sprite icon;
        public bool spawnCancelIcon;

        [Header("Immunity")]
        public bool elementImmunity;
        public ElementDatabase.Elements immuneAgainstElement;

        [Header("Stacking")]
        public bool stackable;
        public bool durationStack;
        public int maxStacks;

        [Header("Effect")]
        public StatusEffectCategory statusEffectCategory;
        public int HPChangesInNumber;
        public int EnergyChangesInNumber;
        public int HPChangesInPercent;
        public int EnergyChangesInPercent;
        // Percent per stack.
        public float Speed;
        public float Attack;
        public float SP_Attack;
        public float Defense;
        public float SP_Defense;
        public float CritRate;
        public string passiveName;
        public float RNG_Chance_To_Fail_Attacking;
        public string FailToAttackDescriptionCondition;
    }

    [System.Serializable]
    public class StatusConditionDatabasePlayFabList
    {
        public List<StatusConditionData> statusConditionDatabasePlayFab;
    }

    public Sprite standardIcon;
    public List<StatusConditionData> statusConditionDatabase;
    public List<StatusConditionData> statusConditionDatabasePlayFab;

    /// <summary>
    /// Returns the entry of this status effect, or null.
    /// </summary>
    public StatusConditionData FindStatusEffectIcon(NBMonProperties.StatusEffect statusEffect)
    {
        foreach (var data in statusConditionDatabase)
        {
            if (data.statusEffect == statusEffect)
            {
                return data;
            }
        }
        return null;
    }
}
