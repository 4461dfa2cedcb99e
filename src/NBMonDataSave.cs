/*
 * Holds the saved state of one monster: identity and owner, HP-based skill rules, quality and
 * mutation, level and experience, battle buffs, current stats, and per-stat effort and potential
 * values. Battle code changes HP, energy and other stats through StatsPercentageChange and
 * StatsValueChange, looks up and prunes status effects, and clears buffs and temporary passives
 * with the Resets methods. Experience is banked in expMemoryStorage by StatsChangeExpStorage.
 * StatsAddExp then moves it into currentExp and calls StatsLevelUp, which recurses while enough
 * experience is left. updateMonsterStat rebuilds the max and combat stats from the monster
 * database base stats and the current level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region DataSave

[System.Serializable]
public class NBMonDataSave
{
    [Header("Owner Informations")]
    public string owner;
    public string nickName;

    
    [Header("Monster Informations")]
    public string monsterId;
    public string uniqueId;
    public NBMonProperties.Gender gender;
    public int fertility;
    public bool selectSkillsByHP;
    public List<SkillByHP> setSkillByHPBoundaries;

    /// <summary>
    /// Pairs an HP range, given by a lower and an upper bound, with a skill name.
    /// </summary>
    [Serializable]
    public class SkillByHP
    {
        public int HPHasToBeLowerThan;
        public int HPHasToBeBiggerThan;
        public string SkillName;
    }

    [Header("Monster's Tier or Quality")]
    public MonsterQuality Quality;
    public enum MonsterQuality
    {
        Common,Uncommon,Rare,Elite,Legend
    }

    [Header("Monster Mutation Variable")]
    public bool MutationAcquired;
    public int MutationType;


    /// <summary>
    /// Set to true by StatsLevelUp; nothing in this class sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool NBMonLevelUp;
    public int level = 1;
    /// <summary>
    /// Banks experience until StatsAddExp moves it into currentExp; it is zeroed on every level-up
    /// and at max level.
    /// </summary>
    public int expMemoryStorage;
    public int currentExp;
    /// <summary>
    /// The threshold checked against currentExp; after a level-up it is replaced only when an
    /// NBMonStatsCalculation exists in the scene.
    /// </summary>
    public int nextLevelExpRequired = 1000;
    public bool fainted;
    public List<NBMonProperties.StatusEffectCountGroup> statusEffectList;
    public List<string> skillList;
    public List<string> uniqueSkillList;
    public List<string> passiveList;
    public int hp = 10;
    public int energy = 10;

    /// <summary>
    /// Cleared by ResetsTemporaryPassives, not by ResetsTemporaryStats.
    /// </summary>
    public List<string> temporaryPassives;
    public int criticalHit;
    public float attackBuff;
    public float specialAttackBuff;
    public float defenseBuff;
    public float specialDefenseBuff;
    public float criticalBuff;
    public float ignoreDefenses;
    public float damageReduction;

    public float energyShieldValue;
    public int energyShield;
    public int surviveLethalBlow;
    public int totalIgnoreDefense;
    public int mustCritical;
    public int immuneCritical;
    [HideInInspector]
    public int elementDamageReduction;

    public int maxHp = 10;
    public int maxEnergy = 10;
    public int speed = 10;
    public int battleSpeed = 10; 
    public int attack = 10;
    public int specialAttack = 10;
    public int defense = 10;
    public int specialDefense = 10;

    public int maxHpEffort;
    public int maxEnergyEffort;
    public int speedEffort;
    public int attackEffort;
    public int specialAttackEffort;
    public int defenseEffort;
    public int specialDefenseEffort;


    /// <summary>
    /// Potential values default to 50; updateMonsterStat passes them to calculateLevelFormula.
    /// </summary>
    public int maxHpPotential = 50;
    public int maxEnergyPotential = 50;
    public int speedPotential = 50;
    public int attackPotential = 50;
    public int specialAttackPotential = 50;
    public int defensePotential = 50;
    public int specialDefensePotential = 50;



    #region Status Effect
    /// <summary>
    /// True when any entry has the effect, whatever its counter; returnStatusCountGroup differs by
    /// skipping entries whose counter is not above zero.
    /// </summary>
    public bool FindStatusEffect(NBMonProperties.StatusEffect statusEffect)
    {
            foreach (var effect  in statusEffectList)
            {
                if (effect.statusEffect == statusEffect)
                {
                    return true;
                }
            }
        return false;
    }
    #endregion

    #region Monsters STAT
    /// <summary>
    /// HP and energy move by a percentage of their max value and are clamped to 0..max; the other
    /// stats use their own current value and have no clamp. Floor rounds toward negative infinity,
    /// so losses round up in size: maxHp 105 at -10 gives floor(-10.5) = -11, while +10 gives +10.
    /// Speed here changes speed, not battleSpeed.
    /// </summary>
    public void StatsPercentageChange(NBMonProperties.StatsType statsType, int percentageChange)
    {
        if (statsType == NBMonProperties.StatsType.Hp)
        {
            hp = hp + (Mathf.FloorToInt(maxHp * percentageChange / 100f));
            if (hp > maxHp)
            {
                hp = maxHp;
            }

            if (hp < 0)
            {
                hp = 0;
            }
        }
        else if (statsType == NBMonProperties.StatsType.Energy)
        {
            energy = energy + (Mathf.FloorToInt(maxEnergy * percentageChange / 100f));
            if (energy > maxEnergy)
            {
                energy = maxEnergy;
            }

            if (energy < 0)
            {
                energy = 0;
            }
        }
        else if (statsType == NBMonProperties.StatsType.Attack)
        {
            attack = attack + ((int) Math.Floor(attack * percentageChange / 100f));
        }
        else if (statsType == NBMonProperties.StatsType.Defense)
        {
            defense = defense + ((int) Math.Floor(defense * percentageChange / 100f));
        }
        else if (statsType == NBMonProperties.StatsType.SpecialAttack)
        {
            specialAttack = specialAttack + ((int) Math.Floor(specialAttack * percentageChange / 100f));
        }
        else if (statsType == NBMonProperties.StatsType.SpecialDefense)
        {
            specialDefense = specialDefense + ((int) Math.Floor(specialDefense * percentageChange / 100f));
        }
        else if (statsType == NBMonProperties.StatsType.Speed)
        {
            speed = speed + ((int) Math.Floor(speed * percentageChange / 100f));
        }
    }
    
    /// <summary>
    /// Adds a flat amount; only HP and energy are clamped to 0..max. Speed here changes
    /// battleSpeed, whereas StatsPercentageChange changes speed.
    /// </summary>
    public void StatsValueChange(NBMonProperties.StatsType statsType, int value)
    {
        if (statsType == NBMonProperties.StatsType.Hp)
        {
            hp = hp + value;
            if (hp > maxHp)
            {
                hp = maxHp;
            }

            if (hp < 0)
            {
                hp = 0;
            }
        }
        else if (statsType == NBMonProperties.StatsType.Energy)
        {
            energy = energy + value;
            if (energy > maxEnergy)
            {
                energy = maxEnergy;
            }

            if (energy < 0)
            {
                energy = 0;
            }
        }
        else if (statsType == NBMonProperties.StatsType.Attack)
        {
            attack = attack + value;
        }
        else if (statsType == NBMonProperties.StatsType.Defense)
        {
            defense = defense + value;
        }
        else if (statsType == NBMonProperties.StatsType.SpecialAttack)
        {
            specialAttack = specialAttack + value;
        }
        else if (statsType == NBMonProperties.StatsType.SpecialDefense)
        {
            specialDefense = specialDefense + value;
        }
        else if (statsType == NBMonProperties.StatsType.Speed)
        {
            battleSpeed = battleSpeed + value;
        }
    }

    public void StatsChangeExpStorage(int value)
    {
        expMemoryStorage = expMemoryStorage + value;
    }
    
    public void StatsResetExpStorage()
    {
        expMemoryStorage = 0;
    }
    
    /// <summary>
    /// At MaxLevel the level stays the same and both currentExp and the bank are zeroed, so excess
    /// experience is lost. Otherwise the level rises, the new requirement is fetched, and any
    /// experience still at or above it pays for another recursive level-up. Example: 2500 left with
    /// a requirement of 1000 drops to 1500 and levels again, then to 500 if the next level also
    /// needs 1000.
    /// </summary>
    public void StatsLevelUp()
    {
        if (level == BattleEXPManager.instances.MaxLevel)
        {
            currentExp = 0; 
            StatsResetExpStorage(); 
            return;
        }

        level = level + 1;
        NBMonLevelUp = true;
        StatsResetExpStorage();
        // FindObjectOfType scans the scene on every level-up; if none is found,
        // nextLevelExpRequired keeps its old value.
        var statCalculationObject = UnityEngine.Object.FindObjectOfType<NBMonStatsCalculation>();
        if (statCalculationObject != null)
        {
            nextLevelExpRequired =
                statCalculationObject.gameObject.GetComponent<NBMonStatsCalculation>()
                    .IncreaseExpRequirementFormula(level);
        }

        if (currentExp >= nextLevelExpRequired)
        {
            Debug.Log(nickName + " has enough EXP to level up again");
            currentExp -= nextLevelExpRequired;
            StatsLevelUp();
        }
    }

    /// <summary>
    /// Does nothing when the bank is zero or negative. Otherwise the banked amount goes into
    /// currentExp, and when that reaches the requirement, the requirement is subtracted before
    /// StatsLevelUp compares the remainder with the next one. Example: currentExp 900 plus bank 300
    /// against 1000 gives 1200, so 200 carries into StatsLevelUp.
    /// </summary>
    public void StatsAddExp()
    {
        if (expMemoryStorage > 0)
        {
            currentExp += expMemoryStorage;
            if (currentExp >= nextLevelExpRequired)
            {
                currentExp -= nextLevelExpRequired;
                StatsLevelUp();
            }

            // StatsLevelUp already zeroes the bank; this line covers the case where no level-up
            // happened.
            StatsResetExpStorage();
        }
    }
    #endregion

    #region Status Effect
    /// <summary>
    /// Returns the first entry for the effect whose counter is above zero. Entries for that effect
    /// with a counter of zero or less are passed over, and null means no active entry.
    /// </summary>
    public NBMonProperties.StatusEffectCountGroup returnStatusCountGroup(NBMonProperties.StatusEffect inputName)
    {
        foreach (var status in statusEffectList)
        {
            if (status.statusEffect == inputName)
            {
                if (status.counter > 0)
                {
                    return status;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only counters below zero are dropped; an entry at exactly zero stays. The field then points
    /// to a new list object, so a caller holding the old list keeps the old contents.
    /// </summary>
    public void RefreshStatusEffectList()
    {
        // The expired effects are removed from the copy, which then becomes the list.
        List<NBMonProperties.StatusEffectCountGroup> tempList = new List<NBMonProperties.StatusEffectCountGroup>(statusEffectList);
        foreach (var status in statusEffectList.ToList())
        {
            if (status.counter < 0)
            {
                tempList.Remove(status);
            }
        }

        statusEffectList = tempList;
    }
    #endregion



    #region MonsterStatsIncrement
    public void updateMonsterStat()
    {
        Debug.Log("Updating" + MockReferenceManager.instances.monsterDatabase.FindMonster(monsterId).monsterName);
        //Get Monster Base Stat first.
        var monsterBase = MockReferenceManager.instances.monsterDatabase.FindMonster(monsterId).monsterBaseStat;
        // Each stat passes its own current value as useValue, so a stat of 1000 or more adds
        // floor(value / 1000) extra per level on top of the base.
        maxHp = calculateLevelFormula(maxHp, monsterBase.maxHpBase,maxHpPotential);
        maxEnergy = calculateLevelFormula(maxEnergy, monsterBase.maxEnergyBase,maxEnergyPotential);
        speed = calculateLevelFormula(speed, monsterBase.speedBase, speedPotential);
        attack = calculateLevelFormula(attack, monsterBase.attackBase, attackPotential);
        defense = calculateLevelFormula(defense, monsterBase.defenseBase, defensePotential);
        specialAttack = calculateLevelFormula(specialAttack, monsterBase.specialAttackBase, specialDefensePotential);
        specialDefense = calculateLevelFormula(specialDefense, monsterBase.specialDefenseBase, specialDefensePotential);
    }

    /// <summary>
    /// Sets the requirement to baseExp / 3 + baseExp * 1.2 * sqrt(level * acceleration). Example at
    /// level 2 with acceleration 0.5: 66.67 + 240 * 1 = 306.67, which rounds to 307.
    /// </summary>
    private void increaseExpRequirementFormula()
    {
        var lvl = level;
        var baseExp = 200f;
        var exponent = 3;
        var b = 1.2f;
        var variableAcceleration = AccelerationTypeBCalculation();
        nextLevelExpRequired =
            Mathf.RoundToInt(baseExp / exponent + baseExp * b * Mathf.Sqrt(lvl * variableAcceleration));
    }

    private float AccelerationTypeBCalculation()
    {
        var lvl = level;
        if (lvl > 20 && lvl <= 10)
        {
            return .4f;
        }
        if (lvl > 30 && lvl <= 20)
        {
            return .35f;
        }
        if (lvl > 40 && lvl <= 30)
        {
            return .28f;
        }
        if (lvl > 50 && lvl <= 40)
        {
            return .23f;
        }

        return .5f;
    }

    /// <summary>
    /// Starts at baseValue and adds baseValue + floor(useValue / 1000) once per level, so level 0
    /// returns just baseValue. Example: base 10, useValue 40, level 3 gives 10 + 3 * 10 = 40. With
    /// useValue 2500, each step adds 12, giving 46.
    /// </summary>
    private int calculateLevelFormula(int useValue, int baseValue, int potential)
{
    // Initialize stat with base value
    int stat = baseValue;

    // Iterate for each level
    for (int i = 0; i < level; i++)
    {
        int increase = baseValue + (int)System.Math.Floor((double)useValue / 1000);
        stat += increase; // Accumulate stat increase
    }

    return stat;
}

    #endregion

    /// <summary>
    /// Zeroes the battle buffs and counters. criticalHit is left as it is, and temporaryPassives
    /// are cleared separately by ResetsTemporaryPassives.
    /// </summary>
    public void ResetsTemporaryStats()
    {
        attackBuff = 0;
        specialAttackBuff = 0;
        defenseBuff = 0;
        specialDefenseBuff = 0;
        criticalBuff = 0;
        ignoreDefenses = 0;
        damageReduction = 0;
        energyShieldValue = 0;
        energyShield = 0;
        mustCritical = 0;
        surviveLethalBlow = 0;
        totalIgnoreDefense = 0;
        immuneCritical = 0;
        elementDamageReduction = 0;
    }

    public void ResetsTemporaryPassives()
    {
        temporaryPassives.Clear();
    }
    
    /// <summary>
    /// Exact, case-sensitive string match over skillList; the first matching slot wins.
    /// </summary>
    public int FindSkillSlotNumber(string SkillName)
    {
        for (int i = 0; i < skillList.Count; i++)
        {
            if (skillList[i] == SkillName)
            {
                return i;
            }
        }

        return -1;//Not Found;
    }
}
#endregion
