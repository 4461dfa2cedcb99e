using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The passive catalogue: each passive's text and the moment of battle it answers to
/// (PassiveLogic applies it there). The PlayFab list is the copy PlayFabDatabaseSender exports.
/// </summary>
public class PassiveDatabase : MonoBehaviour
{
    public enum ExecutionPosition
    {
        ActionBefore,
        ActionReceiving,
        ActionAfter,
        InflictStatusEffect,
        StatusConditionReceiving,
        DuringCombat,
        WhenEnterBattleField,
        TurnStart,
        TurnEnd
    }

    // Whose passives a call applies: the monster acting, or the monster it acts on.
    public enum TargetType
    {
        originalMonster,
        targetedMonster
    }

    [System.Serializable]
    public class PassiveInfo
    {
        public string name;
        public string description;
        public ExecutionPosition executionPosition;
    }

    [System.Serializable]
    public class PassiveInfosPlayFabList
    {
        public List<PassiveInfo> passiveInfosPlayFab;
    }

    public List<PassiveInfo> passiveInfos;
    public List<PassiveInfo> passiveInfosPlayFab;

    /// <summary>
    /// Returns the passive with this name, or null.
    /// </summary>
    public PassiveInfo FindPassiveSkill(string name)
    {
        foreach (var passive in passiveInfos)
        {
            if (passive.name == name)
            {
                return passive;
            }
        }
        return null;
    }
}
