using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster catalogue: each species' base stats, elements, looks, skills and battle rewards,
/// and the multipliers NBMonStatsCalculation grows stats with. The PlayFab list is the copy
/// PlayFabDatabaseSender exports.
/// </summary>
public class NBMonDatabase : MonoBehaviour
{
    public enum NBMonTierType
    {
        Wild,
        Hybrid,
        // The tier whose potential NBMonStatsCalculation does not cap at 50.
        Origin
    }

    [System.Serializable]
    public class MonsterBaseStat
    {
        public int maxHpBase;
        public int maxEnergyBase;
        public int speedBase;
        public int attackBase;
        public int specialAttackBase;
        public int defenseBase;
        public int specialDefenseBase;
    }

    [System.Serializable]
    public class BaseSkillAndPassive
    {
        public List<string> allBaseSkill;
    }

    [System.Serializable]
    public class LootItem
    {
        public string ItemName;
        public int Quantity;
    }

    /// <summary>
    /// An item a fainted monster drops with RNGChance percent.
    /// </summary>
    [System.Serializable]
    public class LootList
    {
        public int RNGChance;
        public LootItem ItemDrop;
    }

    [System.Serializable]
    public class MonsterInfo
    {
        public string monsterName;
        public string monsterDescription;
        public Sprite monsterSprite;
        public GameObject monsterMesh;
        public GameObject monsterMeshForJasonUI;
        public List<ElementDatabase.Elements> elements;
        public NBMonTierType Tier;
        public int baseEXP;
        public MonsterBaseStat monsterBaseStat;
        public List<BaseSkillAndPassive> baseSkillAndPassive;
        public int RealmShardsMinimumm;
        public int RealmShardsMaximum;
        public int RealmCoinMinimum;
        public int RealmCoinMaximum;
        public List<LootList> LootLists;
    }

    [System.Serializable]
    public class MonstersPlayFabList
    {
        public List<MonsterInfo> monstersPlayFab;
    }

    public List<MonsterInfo> monsters;
    public List<MonsterInfo> monstersPlayFab;
    public ElementDatabase elementDatabase;
    public StatusEffectIconDatabase statusEffectIconDatabase;

    [Header("Stats Multipliers")]
    public int MaxHP;
    public int MaxEnergy;
    public int Speed;
    public int Attack;
    public int SPAttack;
    public int Defense;
    public int SPDefense;

    [Header("Level Multipliers")]
    public float Norm_MaxHP;
    public float Norm_MaxEnergy;
    public float Norm_Speed;
    public float Norm_Attack;
    public float Norm_SPAttack;
    public float Norm_Defense;
    public float Norm_SPDefense;

    public float Potentialmodifier;
    public float EffortModifier;

    /// <summary>
    /// A save's monsterId is the species' monsterName; an unknown id gives null.
    /// </summary>
    public MonsterInfo FindMonster(string monsterId)
    {
        foreach (var monster in monsters)
        {
            if (monster.monsterName == monsterId)
            {
                return monster;
            }
        }
        return null;
    }
}
