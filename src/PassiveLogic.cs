using UnityEngine;

/// <summary>
/// Triggers passives during battle. A passive answers to one moment of battle (its
/// executionPosition in PassiveDatabase); at that moment a monster's own passives, the temporary
/// passives its status effects gave it and the passives of its player's equipped artifacts take
/// effect. Passive entries carry only their name, text and moment, so taking effect is announced
/// in the log and changes no stats.
/// </summary>
public class PassiveLogic : MonoBehaviour
{
    public static PassiveLogic instances;

    public PassiveDatabase passiveDatabase;

    void OnEnable()
    {
        instances = this;
    }

    /// <summary>
    /// targetType picks whose passives run: originalMonster's or targetedMonster's.
    /// </summary>
    public void ApplyPassive(PassiveDatabase.ExecutionPosition executionPosition, PassiveDatabase.TargetType targetType, NBMonOnScreen originalMonster, NBMonOnScreen targetedMonster = null, SkillsDataBase.SkillInfo skill = null)
    {
        NBMonDataSave monsterData = PassiveOwner(targetType, originalMonster, targetedMonster).monsterBridge.ThisMonsterData();

        foreach (string passiveName in monsterData.passiveList)
        {
            TriggerPassive(passiveName, executionPosition, monsterData);
        }

        foreach (string passiveName in monsterData.temporaryPassives)
        {
            TriggerPassive(passiveName, executionPosition, monsterData);
        }
    }

    /// <summary>
    /// An equipped artifact's ArtifactEffect names the passive it gives.
    /// </summary>
    public void ApplyArtifactPassive(PassiveDatabase.ExecutionPosition executionPosition, PassiveDatabase.TargetType targetType, NBMonOnScreen originalMonster, NBMonOnScreen targetedMonster = null, SkillsDataBase.SkillInfo skill = null)
    {
        NBMonOnScreen owner = PassiveOwner(targetType, originalMonster, targetedMonster);

        foreach (string artifactName in owner.playerManagerPrefab.playerArtifacts)
        {
            Items artifact = InventoryItems.instance.FindArtifactFromDataBase(artifactName);
            if (artifact != null)
            {
                TriggerPassive(artifact.ArtifactEffect, executionPosition, owner.monsterBridge.ThisMonsterData());
            }
        }
    }

    private NBMonOnScreen PassiveOwner(PassiveDatabase.TargetType targetType, NBMonOnScreen originalMonster, NBMonOnScreen targetedMonster)
    {
        if (targetType == PassiveDatabase.TargetType.targetedMonster)
        {
            return targetedMonster;
        }
        return originalMonster;
    }

    private void TriggerPassive(string passiveName, PassiveDatabase.ExecutionPosition executionPosition, NBMonDataSave monsterData)
    {
        PassiveDatabase.PassiveInfo passive = passiveDatabase.FindPassiveSkill(passiveName);

        if (passive != null && passive.executionPosition == executionPosition)
        {
            Debug.Log(monsterData.nickName + "'s passive " + passive.name + " takes effect: " + passive.description);
        }
    }
}
