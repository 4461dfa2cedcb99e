/*
 * Applies a monster's status effects to its battle data, looking up each effect's category and
 * numbers in a serialized icon database. At turn start, battleSpeed is reset to base speed, then
 * HP, energy and speed changes are applied once per stack, and temporary passives are added.
 * During the attack turn, Turn_Action_Related effects roll whether the monster may act, and the
 * result goes into the public CannotAttack flag. Effects whose counter has reached zero are
 * removed separately. The combat methods return multipliers or a crit bonus that damage code
 * applies after its own calculation.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatusEffectLogic : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable; callers reach the single active instance through it.
    /// </summary>
    public static StatusEffectLogic instances;

    [SerializeField]
    private StatusEffectIconDatabase StatusEffectDatabase;
    /// <summary>
    /// Overwritten by each entry method with the monster passed in, so it reflects only the latest
    /// call.
    /// </summary>
    private NBMonOnScreen originMonsterMemory = null;
    private NBMonOnScreen targetMonsterMemory = null;
    private NBMonOnScreen useMonsterMemory = null;
    private List<NBMonProperties.StatusEffect> checkStatusListMemory = null;
    /// <summary>
    /// Keeps its value between calls and is written only when a Turn_Action_Related effect is
    /// found. A monster without such an effect leaves whatever the last roll set.
    /// </summary>
    [HideInInspector]public bool CannotAttack = false;

    void OnEnable() { instances = this; }

    public void StatusEffectLogicDuringStartTurn(NBMonOnScreen originNBMon)
    {
        originMonsterMemory = originNBMon;
        // battleSpeed is reset to base speed first, so speed effects are recomputed each turn
        // instead of piling up.
        originMonsterMemory.monsterBridge.ThisMonsterData().battleSpeed = originMonsterMemory.monsterBridge.ThisMonsterData().speed;

        for (int i = 0; i < originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList.Count; i++)
        {
            string statusEffectName = originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect.ToString();
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].stacks;
            string Name = originMonsterMemory.monsterBridge.ThisMonsterData().nickName;


            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.General_Status_Related)
            {
                // Flat and percentage changes are multiplied by stacks; for example,
                // HPChangesInNumber of -5 with 3 stacks passes -15.
                originMonsterMemory.monsterBridge.ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Hp, Data.HPChangesInNumber * Stacks);
                originMonsterMemory.monsterBridge.ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Energy, Data.EnergyChangesInNumber * Stacks);
                originMonsterMemory.monsterBridge.ThisMonsterData().StatsPercentageChange(NBMonProperties.StatsType.Hp, Data.HPChangesInPercent * Stacks);
                originMonsterMemory.monsterBridge.ThisMonsterData().StatsPercentageChange(NBMonProperties.StatsType.Energy, Data.EnergyChangesInPercent * Stacks);

                if (originMonsterMemory.monsterBridge.ThisMonsterData().hp == 0) 
                {
                    //Because of Poison, hp cannot be 0, or it will be KO state before actual attack;
                    originMonsterMemory.monsterBridge.ThisMonsterData().hp = 1; 
                }
            }

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Speed_Related)
            {
                // Float division keeps the fraction. With Speed 20 and 2 stacks, SpeedChange is
                // 0.4; a base speed of 55 adds floor(22) = 22 to battleSpeed.
                float SpeedChange = Data.Speed / 100f * Stacks;
                originMonsterMemory.monsterBridge.ThisMonsterData().battleSpeed += Mathf.FloorToInt(originMonsterMemory.monsterBridge.ThisMonsterData().speed * SpeedChange);
            }

            // Paralyzed also subtracts half of base speed, rounded down, so speed 55 loses 27.
            // This applies for each Paralyzed entry, on top of any category effect.
            if(statusEffectName == "Paralyzed")
            {
                originMonsterMemory.monsterBridge.ThisMonsterData().battleSpeed -= Mathf.FloorToInt(originMonsterMemory.monsterBridge.ThisMonsterData().speed * 0.5f);
            }
        }

        // Temporary passives are granted last, after stat and speed changes.
        ApplyStatusEffectImmediately(originNBMon);
    }

    public void ApplyStatusEffectImmediately(NBMonOnScreen originNBMon)
    {
        originMonsterMemory = originNBMon;
        for (int i = 0; i < originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList.Count; i++)
        {
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect);
            List<string> TempPassiveMemory = originMonsterMemory.monsterBridge.ThisMonsterData().temporaryPassives;

            // A passive is added only if it is not already present; nothing here removes passives.
            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Add_Temp_Passive_Related && !TempPassiveMemory.Contains(Data.passiveName))
            {
                TempPassiveMemory.Add(Data.passiveName);
            }
        }
    }

    public void StatusEffectLogicDuringAttackTurn(NBMonOnScreen originNBMon)
    {
        originMonsterMemory = originNBMon;

        for (int i = 0; i < originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList.Count; i++)
        {
            string statusEffectName = originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect.ToString();
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect);
            string Name = originMonsterMemory.monsterBridge.ThisMonsterData().nickName;

            float failureChance = Data.RNG_Chance_To_Fail_Attacking;
            // The int overload gives 1 to 99. With a failure chance of 30, rolls 1 to 29 fail,
            // which is 29 of 99. If several Turn_Action_Related effects exist, the last one in the
            // list decides CannotAttack.
            int RNG = Random.Range(1, 100);
            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Turn_Action_Related)
            {
                if (RNG >= failureChance) 
                {
                    CannotAttack = false;
                }
                else
                {
                    CannotAttack = true;
                    BattleCanvasManager.instances.movementDescription.text = Name + " " + Data.FailToAttackDescriptionCondition;
                }
            }   
        }
    }

    public void DestroyWornOffStatusEffect(NBMonOnScreen originNBMon)
    {
        originMonsterMemory = originNBMon;
        // Walking backwards lets RemoveAt delete entries without skipping the one that shifts into
        // the removed slot.
        for (int i = originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList.Count - 1; i >= 0; i--)
        {
            int Counter = originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList[i].counter;
            string Name = originMonsterMemory.monsterBridge.ThisMonsterData().nickName;

            if (Counter <= 0) 
            {
                originMonsterMemory.monsterBridge.ThisMonsterData().statusEffectList.RemoveAt(i);
            }
        }
    }

    //These 4 status below are being calculated at final hit after battle calculation, not before.
    #region Atk (post-fix) Logic (POST-FIX)
    public float AttackStatusEffectLogic(NBMonOnScreen thisNBMon)
    {
        // Starts at 1 and multiplies in 1 + Attack/100 × stacks for each Combat_Related effect, so
        // effects compound rather than add. With no such effect the result is 1.
        float newAttack = 1;
        for (int i = 0; i < thisNBMon.monsterBridge.ThisMonsterData().statusEffectList.Count; i++)
        {
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(thisNBMon.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = thisNBMon.monsterBridge.ThisMonsterData().statusEffectList[i].stacks;

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Combat_Related)
            {
                float changedValue = Data.Attack / 100 * Stacks;
                newAttack *= 1 + changedValue;
            }
        }
        return newAttack;
    }
    #endregion

    #region SPAtk (post-fix) Logic (POST-FIX)
    /// <summary>
    /// Same compounding as the attack multiplier, using SP_Attack.
    /// </summary>
    public float SPAttackStatusEffectLogic(NBMonOnScreen thisNBMon)
    {
        float newSPAttack = 1;
        for (int i = 0; i < thisNBMon.monsterBridge.ThisMonsterData().statusEffectList.Count; i++)
        {
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(thisNBMon.monsterBridge.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = thisNBMon.monsterBridge.ThisMonsterData().statusEffectList[i].stacks;

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Combat_Related)
            {
                float changedValue = Data.SP_Attack / 100 * Stacks;
                newSPAttack *= 1 + changedValue;
            }
        }
        return newSPAttack;
    }
    #endregion

    #region Def (post-fix) Logic
    public float DefenseStatusEffectLogic(NBMonBridge thisNBMon)
    {
        // Same compounding as the attack multiplier using Defense. Each Frozen entry multiplies by
        // a further 1.5, whatever its category.
        float newDefense = 1;
        for (int i = 0; i < thisNBMon.ThisMonsterData().statusEffectList.Count; i++)
        {
            string statusEffectName = thisNBMon.ThisMonsterData().statusEffectList[i].statusEffect.ToString();
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(thisNBMon.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = thisNBMon.ThisMonsterData().statusEffectList[i].stacks;

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Combat_Related)
            {
                float changedValue = Data.Defense / 100 * Stacks;
                newDefense *= 1 + changedValue;
            }

            if (statusEffectName == "Frozen")
            {
                newDefense *= 1.5f;
            }
        }
        return newDefense;
    }
    #endregion

    #region SPDef (post-fix) Logic
    public float SPDefenseStatusEffectLogic(NBMonBridge thisNBMon)
    {
        // Same as the defense multiplier but using SP_Defense, including the 1.5 factor for each
        // Frozen entry.
        float newSPDefense = 1;
        for (int i = 0; i < thisNBMon.ThisMonsterData().statusEffectList.Count; i++)
        {
            string statusEffectName = thisNBMon.ThisMonsterData().statusEffectList[i].statusEffect.ToString();
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(thisNBMon.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = thisNBMon.ThisMonsterData().statusEffectList[i].stacks;

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Combat_Related)
            {
                float changedValue = Data.SP_Defense / 100 * Stacks;
                newSPDefense *= 1 + changedValue;
            }

            if (statusEffectName == "Frozen")
            {
                newSPDefense *= 1.5f;
            }
        }
        return newSPDefense;
    }
    #endregion

    #region Crit Rate Use Direct Addition Between Status Effect + Item => (StatusEffectLogic.CriticalStatusEffectLogic)
    public int CriticalStatusEffectLogic(NBMonBridge thisNBMon)
    {
        for (int i = 0; i < thisNBMon.ThisMonsterData().statusEffectList.Count; i++)
        {
            StatusEffectIconDatabase.StatusConditionData Data = StatusEffectDatabase.FindStatusEffectIcon(thisNBMon.ThisMonsterData().statusEffectList[i].statusEffect);
            int Stacks = thisNBMon.ThisMonsterData().statusEffectList[i].stacks;

            if (Data.statusEffectCategory == StatusEffectIconDatabase.StatusEffectCategory.Critical_Rate_Related)
            {
                // Returns at the first Critical_Rate_Related effect, so later ones are ignored.
                // CritRate is rounded before stacking, and Mathf.RoundToInt rounds halves to even,
                // so 2.5 with 3 stacks gives 2 × 3 = 6.
                return Mathf.RoundToInt(Data.CritRate) * Stacks;
            }
        }
        return 0;
    }
    #endregion
}
