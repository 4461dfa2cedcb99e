/*
 * Connects one battle monster's scene object to its saved data and resolves skills aimed at it.
 * The saved record is never cached: each ThisMonsterData call looks it up again in teamManager by
 * monsterId, so LinkReferenceId must run before SpawnMesh or any skill call. ApplySkill is the
 * entry point. With precomputed DataSendToUnity results it only displays the given numbers through
 * SimulateDamageData; without them it runs passives, CalculateAndDoDamage, recovery and status
 * changes, which write to the save record. Both paths then play a damaged or death animation and
 * spawn the skill's particle effect.
 */
using System.Collections.Generic;
using UnityEngine;
using static NBMonDatabase;
using static NBMonProperties;
using TMPro;
using UnityEngine.UI;
using static BattleDescriptionManager;
using static Unity.Burst.Intrinsics.X86;
using static SkillsDataBase;
using static ActionLogic;

//mock monster bridge, used to be linked to a selected NBMon builder to the battle scenes

public class NBMonBridge : MonoBehaviour
{
    /// <summary>
    /// Set by SpawnMesh to the spawned instance; the drain functions read its position to place
    /// floating text above the attacker.
    /// </summary>
    public GameObject monsterMesh;
    public GameObject spawnMonsterTransform;
    public GameObject SpawnPoint;

    [SerializeField]
    private NBMonDatabase monsterDatabase;
    public TeamManager teamManager;

    /// <summary>
    /// Holds the save's uniqueId, written by LinkReferenceId, and is the key every ThisMonsterData
    /// lookup passes to teamManager.FindNBMon.
    /// </summary>
    public string monsterId;

    /// <summary>
    /// Scratch value that ApplyStatusEffect overwrites with each effect's countAmmount on every
    /// pass of its loop; nothing outside that loop reads it.
    /// </summary>
    private int statusEffectCounterMemory;

    /// <summary>
    /// Filled by SpawnMesh; ApplySkill reads it through thisMonster.monsterBridge to play the
    /// damaged and death animations.
    /// </summary>
    public Animator monsterAnimator;

    //Pixelcrushers
    [UnityEngine.Serialization.FormerlySerializedAs("ThisMOnsterIncrementOnDestroy")]
    public PixelCrushers.DialogueSystem.IncrementOnDestroy ThisMonsterIncrementOnDestroy;


    //other reference

    public NBMonOnScreen monsterOnScreen;

    /// <summary>
    /// Searches the team on every call, so a changed monsterId or team takes effect at once; all
    /// the stat reads and writes below go through this.
    /// </summary>
    public NBMonDataSave ThisMonsterData()
    {
        return teamManager.FindNBMon(monsterId);
    }

    /// <summary>
    /// Resolves static species info through the global MockReferenceManager rather than the
    /// serialized monsterDatabase field that SpawnMesh uses.
    /// </summary>
    public MonsterInfo ThisMonsterReference()
    {
        return MockReferenceManager.instances.monsterDatabase.FindMonster(ThisMonsterData().monsterId);
    }

    public void LinkReferenceId(NBMonDataSave referenceMonsterSave)
    {
        monsterId = referenceMonsterSave.uniqueId;
    }

    /// <summary>
    /// Instantiates the species mesh as a child of spawnMonsterTransform. If the species has no
    /// mesh, nothing spawns and monsterMesh and monsterAnimator keep their old values.
    /// GetComponentInChildren also checks the spawned root, so the first Animator found in that
    /// hierarchy drives the animations.
    /// </summary>
    public void SpawnMesh()
    {
        GameObject prefabToSpawn = monsterDatabase.FindMonster(ThisMonsterData().monsterId).monsterMesh;

        if (prefabToSpawn != null)
        {
            GameObject spawnedPrefab = Instantiate(prefabToSpawn, spawnMonsterTransform.transform);
            monsterMesh = spawnedPrefab;
            monsterAnimator = spawnedPrefab.transform.GetComponentInChildren<Animator>();
        }
    }

    /// <summary>
    /// When dataFromAzure is non-null, the outcome was computed elsewhere and is only shown.
    /// Otherwise it is calculated here in a fixed order: receiving passives, damage, after-action
    /// passives, status-inflicting passives, recovery, then adding and removing status effects. In
    /// both cases the hp check that chooses between the damaged and death animations runs last,
    /// after all stat changes.
    /// </summary>
    public void ApplySkill(SkillsDataBase.SkillInfo skill, NBMonOnScreen originalMonster, NBMonOnScreen thisMonster, DataSendToUnity dataFromAzure)
    {
        if (dataFromAzure != null)
        {
            SimulateDamageData(dataFromAzure, skill, originalMonster, thisMonster);
        }
        else //offline
        {

            // Receiving-side passives and artifact passives run before the damage math, so any
            // stat changes they make feed into CalculateAndDoDamage.
            PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.ActionReceiving, PassiveDatabase.TargetType.targetedMonster, originalMonster, this.monsterOnScreen, skill);
            PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.ActionReceiving, PassiveDatabase.TargetType.targetedMonster, originalMonster, this.monsterOnScreen, skill);

            //damage logic
            if (skill.actionType == SkillsDataBase.ActionType.Damage)
            {
                CalculateAndDoDamage(skill, originalMonster, thisMonster);
            }

            // After-action passives run only after damage has been written to the save record, so
            // they see the post-hit hp.
            PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.ActionAfter, PassiveDatabase.TargetType.originalMonster, originalMonster, this.monsterOnScreen, skill);
            PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.ActionAfter, PassiveDatabase.TargetType.originalMonster, originalMonster, this.monsterOnScreen, skill);

            if (originalMonster != this && skill.actionType == SkillsDataBase.ActionType.Damage)
            {
                PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.InflictStatusEffect, PassiveDatabase.TargetType.originalMonster, monsterOnScreen, originalMonster, skill);
                PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.InflictStatusEffect, PassiveDatabase.TargetType.originalMonster, this.monsterOnScreen, originalMonster, skill);
            }


            //stats recover
            if (skill.actionType == SkillsDataBase.ActionType.StatsRecovery)
            {
                StatsRecoveryLogic(skill, thisMonster);
            }

            // Additions come before removals, so a skill that both adds and removes the same
            // effect ends up without it.
            if (skill.statusEffectList.Count > 0)
            {
                ApplyStatusEffect(skill.statusEffectList);
            }

            if (skill.removeStatusEffectList.Count > 0)
            {
                RemoveStatusEffect(skill.removeStatusEffectList);
            }
        }

        if (skill.actionType == SkillsDataBase.ActionType.Damage)
        {
            // Reads hp after the offline damage has been applied. In the online path nothing here
            // changes hp, so the animation reflects whatever hp the save record already holds.
            if (ThisMonsterData().hp > 0)
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(thisMonster.monsterBridge.monsterAnimator, (int)BattleAnimatorManager.AnimationType.Damaged);
            }
            else
            {
                BattleAnimatorManager.instance.PlayNBMonAnimation(thisMonster.monsterBridge.monsterAnimator, (int)BattleAnimatorManager.AnimationType.Death);
            }
        }

        // Runs for every skill type and for both paths, even when no damage was dealt.
        SpawnScreenEffect(skill);
    }

    /// <summary>
    /// Percent recovery is floored before the flat amounts are added. Example: maxHp 200 with
    /// hpPercent 10 gives 20; adding skill.hp 5 makes 25, which is the total shown. The stat is
    /// changed in two separate steps, flat then percent, so any clamping inside StatsValueChange
    /// applies to each step.
    /// </summary>
    private void StatsRecoveryLogic(SkillsDataBase.SkillInfo skill, NBMonOnScreen thisMonster)
    {
        int HpRecovery = Mathf.FloorToInt(ThisMonsterData().maxHp * skill.hpPercent / 100f);
        int EnergyRecovery = Mathf.FloorToInt(ThisMonsterData().maxEnergy * skill.energyPercent / 100f);

        int totalHPRecovery = HpRecovery + skill.hp;
        int totalEnergyRecovery = EnergyRecovery + skill.energy;

        ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Hp, skill.hp);
        ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Energy, skill.energy);
        ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Hp, HpRecovery);
        ThisMonsterData().StatsValueChange(NBMonProperties.StatsType.Energy, EnergyRecovery);

        BattleDescriptionManager.instance.StatsRecoveryEffectDescription(this, skill, thisMonster, totalHPRecovery, totalEnergyRecovery);

    }

    /// <summary>
    /// Each effect in the list is handled on its own. The effect is skipped when it carries element
    /// immunity and the monster has the immune element. Otherwise it gets a roll, and if the roll
    /// passes, the effect is added new or merged into the existing entry. The status list is
    /// refreshed before the loop and after every successful roll, so returnStatusCountGroup sees
    /// current entries.
    /// </summary>
    public void ApplyStatusEffect(List<StatusEffectInfo> statusEffectInfoList)
    {
        NBMonDataSave thisMonsterData = ThisMonsterData();
        thisMonsterData.RefreshStatusEffectList();
        // Looked up by tag on every call; this throws if no object tagged "MockDatabase Manager"
        // with a MockReferenceManager is in the scene.
        StatusEffectIconDatabase statusEffectIconDatabase = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>().monsterDatabase.statusEffectIconDatabase;

        foreach (StatusEffectInfo statusEffectInfo in statusEffectInfoList)
        {
            // Integer Random.Range excludes its upper bound, so the roll is 0 to 99. With the <=
            // test below, a triggerChance of 99 or more always passes.
            int triggerRoll = Random.Range(0, 100);

            // Checked once, before anything in this pass is added, so if the same effect appears
            // twice in the list, the second entry finds the first and merges into it.
            bool checkStatusCountStorageIfExist = ThisMonsterData().returnStatusCountGroup(statusEffectInfo.statusEffect) != null;

            statusEffectCounterMemory = statusEffectInfo.countAmmount;

            if (!statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).elementImmunity || 
                !monsterDatabase.FindMonster(ThisMonsterData().monsterId).elements.Contains(statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).immuneAgainstElement))
            {


                if (triggerRoll <= statusEffectInfo.triggerChance)
                {
                    // A count of zero or less adds and changes nothing, but a passed roll still
                    // triggers the receiving passive and the label update below.
                    if (statusEffectCounterMemory > 0)
                    {
                        if (checkStatusCountStorageIfExist == false)
                        {

                            AddNewStatusEffect(statusEffectInfo.statusEffect, statusEffectCounterMemory, statusEffectInfo.stackAmount);

                        }
                        else if (checkStatusCountStorageIfExist == true)
                        {
                            // Stacking and duration changes are independent, so an existing effect
                            // can gain stacks and also have its counter extended or raised in the
                            // same pass.
                            if (statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).stackable)
                            {
                                StatusEffectStackModifier(statusEffectInfo.statusEffect, statusEffectCounterMemory, statusEffectInfo.stackAmount, statusEffectInfo);
                            }

                            // Duration-stacking effects add the new count to the timer.
                            if (statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).durationStack)
                            {
                                ModifyStatusCounter(statusEffectInfo.statusEffect, statusEffectCounterMemory, statusEffectInfo.stackAmount, statusEffectInfo);
                            }
                            else
                            {
                                ModifyStatusCounterNonDurationStack(statusEffectInfo.statusEffect, statusEffectCounterMemory);
                            }

                        }
                    }
                    // Runs once per effect that passes its roll, whether or not that effect was
                    // actually added or changed.
                    PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.StatusConditionReceiving, PassiveDatabase.TargetType.originalMonster, this.monsterOnScreen);

                    thisMonsterData.RefreshStatusEffectList();

                    //update the status effect icon
                    BattleCanvasManager.instances.UpdateOneMonsterLabel(BattleManager.instances.allMonsterOnScreens, ThisMonsterData().monsterId);
                }
            }
        }
    }

    /// <summary>
    /// Walks the list backwards so RemoveAt does not shift unvisited entries; every entry matching
    /// a listed effect is removed, duplicates included. Effects the monster does not have are
    /// ignored.
    /// </summary>
    public void RemoveStatusEffect(List<StatusEffectInfo> statusEffectInfoList)
    {
        NBMonDataSave thisMonsterData = ThisMonsterData();

        foreach (StatusEffectInfo statusEffectInfo in statusEffectInfoList)
        {

            for (int i = ThisMonsterData().statusEffectList.Count - 1; i >= 0; i--)
            {
                if (statusEffectInfo.statusEffect == ThisMonsterData().statusEffectList[i].statusEffect)
                {

                    ThisMonsterData().statusEffectList.RemoveAt(i);
                }

            }

        }

        thisMonsterData.RefreshStatusEffectList();
    }

    /// <summary>
    /// Appends without checking for an existing entry; ApplyStatusEffect only calls this after it
    /// finds none.
    /// </summary>
    private void AddNewStatusEffect(StatusEffect statusEffect, int count, int stacks)
    {
        StatusEffectCountGroup newStatusEffect = new StatusEffectCountGroup(statusEffect, count, stacks);

        ThisMonsterData().statusEffectList.Add(newStatusEffect);
    }

    /// <summary>
    /// Extends the remaining duration by the full new count: an existing counter of 2 hit by a
    /// count of 3 becomes 5.
    /// </summary>
    private void ModifyStatusCounter(StatusEffect statusEffect, int count, int stacks, StatusEffectInfo statusEffectInfo)
    {

        StatusEffectIconDatabase statusEffectIconDatabase = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>().monsterDatabase.statusEffectIconDatabase;

        ThisMonsterData().returnStatusCountGroup(statusEffect).counter += (count);
    }

    /// <summary>
    /// Keeps the longer duration instead of adding: counter 2 with count 3 becomes 3, while counter
    /// 4 with count 3 stays 4.
    /// </summary>
    private void ModifyStatusCounterNonDurationStack(StatusEffect statusEffect, int count)
    {
        StatusEffectCountGroup statusEffectCountGroup = ThisMonsterData().returnStatusCountGroup(statusEffect);
        if (statusEffectCountGroup.counter < count)
        {
            statusEffectCountGroup.counter = count;
        }

    }


    /// <summary>
    /// Adds stacks and caps them at the effect's maxStacks: 3 stacks plus 2 with maxStacks 4 ends
    /// at 4.
    /// </summary>
    private void StatusEffectStackModifier(StatusEffect statusEffect, int count, int stacks, StatusEffectInfo statusEffectInfo)
    {
        StatusEffectIconDatabase statusEffectIconDatabase = GameObject.FindGameObjectWithTag("MockDatabase Manager").GetComponent<MockReferenceManager>().monsterDatabase.statusEffectIconDatabase;

        StatusEffectCountGroup statusEffectCountGroup = ThisMonsterData().returnStatusCountGroup(statusEffect);
        statusEffectCountGroup.stacks += stacks;

        if (statusEffectCountGroup.stacks >= statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).maxStacks)
        {
            statusEffectCountGroup.stacks = statusEffectIconDatabase.FindStatusEffectIcon(statusEffectInfo.statusEffect).maxStacks;
        }

    }

    /// <summary>
    /// Subtracts straight from the stored energy field instead of going through StatsValueChange.
    /// </summary>
    public void ConsumeEnergy(SkillsDataBase.SkillInfo skill)
    {
        ThisMonsterData().energy -= skill.energyRequired;
    }

    /// <summary>
    /// Spawns the particle effect at this bridge's position, not its parent's. Looping is switched
    /// off on the root and on its direct children only; deeper descendants keep their own setting.
    /// </summary>
    private void SpawnScreenEffect(SkillInfo skill)
    {

        if (skill.skillGFX != null)
        {
            GameObject skillParticleGO = Instantiate(skill.skillGFX, this.gameObject.transform.position, Quaternion.identity);
            skillParticleGO.GetComponent<ParticleSystem>().loop = false;
            foreach (Transform child in skillParticleGO.transform)
            {

                ParticleSystem particleSystem = child.gameObject.GetComponent<ParticleSystem>();
                if (particleSystem != null)
                {
                    particleSystem.loop = false;
                }
            }
        }
        else
        {
            Debug.Log("Skill is empty");
            return;
        }

    }


    //for online

    NBMonOnScreen FindNBMonFromAzureData(ActionLogic.DataSendToUnity dataFromAzure, NBMonOnScreen monster)
    {
        // Returns the monster passed in if any damage entry names its uniqueId as defender,
        // otherwise null; it never returns a different monster.
        foreach (ActionLogic.DamageData dd in dataFromAzure.DamageDatas)
        {
            if (dd.DefenderMonsterUniqueID == monster.monsterBridge.ThisMonsterData().uniqueId)
            {
                return monster;
            }

        }
        return null;
    }

    /// <summary>
    /// Returns the first damage entry whose defender uniqueId matches this monster, or null when
    /// none does.
    /// </summary>
    ActionLogic.DamageData FindDamageData(ActionLogic.DataSendToUnity dataFromAzure, NBMonOnScreen monster)
    {
        foreach (ActionLogic.DamageData dd in dataFromAzure.DamageDatas)
        {
            if (dd.DefenderMonsterUniqueID == monster.monsterBridge.ThisMonsterData().uniqueId)
            {
                return dd;
            }

        }
        return null;
    }

    /// <summary>
    /// Display-only counterpart of CalculateAndDoDamage: every number comes from the matched
    /// DamageData, and hp and energy are not changed here. The critical multiplier passed to the
    /// description is a fixed 1.5 when IsCritical is set, not the rolled value.
    /// </summary>
    public void SimulateDamageData(DataSendToUnity dataFromAzure, SkillInfo skill, NBMonOnScreen originalMonster, NBMonOnScreen thisMonster)
    {
        ActionLogic.DamageData damageData = FindDamageData(dataFromAzure, thisMonster);


        int Damage = damageData.Damage;
        int SPDamage = damageData.SPDamage;
        int EnergyDamage = damageData.EnergyDamage;
        int EnergySPDamage = damageData.EnergySPDamage;
        int totalHPRecovered = damageData.TotalHPRecovered;
        int totalEnergyRecovered = damageData.TotalEnergyRecovered;
        float elementalVariable = damageData.ElementalVariable;
        bool isCritical = damageData.IsCritical;
        bool damageImmune = damageData.DamageImmune;
        int HPDrained = damageData.HPDrained;
        int EnergyDrained = damageData.EnergyDrained;



        //damage logic
        if (skill.actionType == SkillsDataBase.ActionType.Damage)
        {

            float criticalDisplayMultiplier = 1f;
            if (isCritical)
            {
                criticalDisplayMultiplier = 1.5f;
            }

            // Only normal attacks honour DamageImmune; a special attack always prints its damage.
            if (skill.techniqueType == TechniqueType.NormalAttack)
            {
                if (!damageImmune)
                {

                    BattleDescriptionManager.instance.DamageDescription(ThisMonsterData().nickName, Damage, EnergyDamage);
                    BattleDescriptionManager.instance.AdditionalMessageFromDamage(this.gameObject, elementalVariable, criticalDisplayMultiplier, Damage, thisMonster);

                    if (EnergyDamage != 0)
                    {
                        thisMonster.EnergyDamageTakenFloatingText?.PlayFeedbacks(transform.position, EnergyDamage);

                    }

                    // Drain amounts are taken as given, with none of the minimum-of-1 rounding
                    // done in offline mode.
                    HP_EN_DrainFunction_OnlineMode(HPDrained, EnergyDrained, originalMonster);
                }
                else
                {
                    BattleCanvasManager.instances.movementDescription.text += string.Format(BattleDescriptionManager.instance.ImmuneFromAttack, ThisMonsterData().nickName);
                }

            }

            if (skill.techniqueType == TechniqueType.SpecialAttack)
            {

                BattleDescriptionManager.instance.DamageDescription(ThisMonsterData().nickName, SPDamage, EnergyDamage);
                BattleDescriptionManager.instance.AdditionalMessageFromDamage(this.gameObject, elementalVariable, criticalDisplayMultiplier, SPDamage, thisMonster);

                if (EnergySPDamage != 0)
                {
                    thisMonster.EnergyDamageTakenFloatingText?.PlayFeedbacks(transform.position, EnergySPDamage);

                }

            }


        }

        //stats recover
        if (skill.actionType == SkillsDataBase.ActionType.StatsRecovery)
        {
            BattleDescriptionManager.instance.StatsRecoveryEffectDescription(this, skill, thisMonster, totalHPRecovered, totalEnergyRecovered);
        }

    }

    /// <summary>
    /// Worked example: skill attack 30, attacker attack 60, status buff 1.0 and attackBuff 20 give
    /// finalAttack floor(1.0 × 1.2 × 90 / 1.5) = 72. Defense 40 with ignoreDefenses 25 gives 30, so
    /// the difference is 42. With element ×2, no crit, damageReduction 10 and no shield, Damage =
    /// floor(42 × 2 × 0.9) = 75.
    /// </summary>
    public void CalculateAndDoDamage(SkillInfo skill, NBMonOnScreen originalMonster, NBMonOnScreen thisMonster)
    {

        // Combat passives run for the attacker and the defender before any stat is read, so their
        // effects are included in the values read below.
        PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.DuringCombat, PassiveDatabase.TargetType.originalMonster, originalMonster);
        PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.DuringCombat, PassiveDatabase.TargetType.originalMonster, originalMonster);
        PassiveLogic.instances.ApplyPassive(PassiveDatabase.ExecutionPosition.DuringCombat, PassiveDatabase.TargetType.originalMonster, this.monsterOnScreen);
        PassiveLogic.instances.ApplyArtifactPassive(PassiveDatabase.ExecutionPosition.DuringCombat, PassiveDatabase.TargetType.originalMonster, this.monsterOnScreen);

        int criticalChance = CriticalHitStatsCalculation(originalMonster, skill);

        int randomNumbCritical = Random.Range(1, 100);
        float criticalDamageMultiplier = 1f;

        int givenCrit = originalMonster.monsterBridge.ThisMonsterData().mustCritical;
        int receivedCrit = ThisMonsterData().immuneCritical;

        // A forced critical (mustCritical >= 1) wins over immuneCritical; immuneCritical stops a
        // rolled one. Roll range is 1 to 99, so a total critical of 99 or more always crits.
        if ((randomNumbCritical <= criticalChance && receivedCrit < 1) || givenCrit >= 1)
        {

            // A critical hit picks a random multiplier from 1.5 up to 3, so the same hit can vary
            // in size.
            criticalDamageMultiplier = Random.Range(1.5f, 3f);
        }else if (receivedCrit >= 1)
        {
            criticalDamageMultiplier = 1f;
        }


        //attacker's stats
        float attackStatusBuff = StatusEffectLogic.instances.AttackStatusEffectLogic(originalMonster);
        float spAttackStatusBuff = StatusEffectLogic.instances.SPAttackStatusEffectLogic(originalMonster);
        float attackBuffPercent = (float)originalMonster.monsterBridge.ThisMonsterData().attackBuff / 100;
        float spAttackBuffPercent = (float)originalMonster.monsterBridge.ThisMonsterData().specialAttackBuff / 100;
        float ignoreDamagePercent = (float)originalMonster.monsterBridge.ThisMonsterData().ignoreDefenses / 100;
        int totalIgnoreDefenseTimes = originalMonster.monsterBridge.ThisMonsterData().totalIgnoreDefense;

        // Ignore-defense and reduction percentages are capped at 100 so the (1 - x) factors never
        // go negative.
        if (ignoreDamagePercent > 1)
        {
            ignoreDamagePercent = 1;
        }

        //defender's stats
        float defenseStatusBuff = StatusEffectLogic.instances.DefenseStatusEffectLogic(this);
        float specialDefenseStatusBuff = StatusEffectLogic.instances.SPDefenseStatusEffectLogic(this);
        float defenseBuffPercent = (float)ThisMonsterData().defenseBuff / 100;
        float specialDefenseBuffPercent = (float)ThisMonsterData().specialDefenseBuff / 100;
        float damageReductionPercent = (float)ThisMonsterData().damageReduction / 100;
        float energyShieldPercent = (float)ThisMonsterData().energyShieldValue / 100;
        // A shield percent counts only while the energyShield flag is at least 1; otherwise it is
        // zeroed below.
        int defenderEnergyShield = ThisMonsterData().energyShield;
        int surviveLethalBlow = ThisMonsterData().surviveLethalBlow;

        //element elementalDamageModifier
        float elementalDamageModifier = 1f - ((float)ThisMonsterData().elementDamageReduction / 100);


        if (damageReductionPercent > 1)
        {
            damageReductionPercent = 1;
        }
        if (energyShieldPercent > 1)
        {
            energyShieldPercent = 1;
        }

        // Combined total ignore defense
        if (totalIgnoreDefenseTimes >= 1)
        {
            damageReductionPercent = 0;
            ignoreDamagePercent = 1;
        }

        if(defenderEnergyShield < 1)
        {
            energyShieldPercent = 0;
        }

        // Attack adds the skill's power to the monster's stat, then applies status and percent
        // buffs, then divides by 1.5. Defense terms are floored before subtraction, so the
        // difference can be negative.
        int finalAttack = Mathf.FloorToInt(attackStatusBuff * (1 + attackBuffPercent) * ((float)skill.attack + (float)originalMonster.monsterBridge.ThisMonsterData().attack) / 1.5f);
        int finalSpAttack = Mathf.FloorToInt(spAttackStatusBuff * (1 + spAttackBuffPercent) * ((float)skill.specialAttack + (float)originalMonster.monsterBridge.ThisMonsterData().specialAttack) / 1.5f);

        float finalDefense = ((float)ThisMonsterData().defense * defenseStatusBuff * (1 + defenseBuffPercent) * (1 - ignoreDamagePercent) * elementalDamageModifier);
        float finalSpDefense = ((float)ThisMonsterData().specialDefense * specialDefenseStatusBuff * (1 + specialDefenseBuffPercent) * (1 - ignoreDamagePercent) * elementalDamageModifier);

        int AttackAndDefenseDiff = finalAttack - Mathf.FloorToInt(finalDefense);
        int SpAttackAndDefenseDiff = finalSpAttack - Mathf.FloorToInt(finalSpDefense);

        //elements
        float elementMultiplier = CalculateElementModifierForSkill_Prototype(skill);


        // The energy shield splits the hit. With energyShieldPercent 0.4, 60% of the value goes to
        // hp (Damage) and 40% to energy (EnergyDamage).
        int Damage = Mathf.FloorToInt(AttackAndDefenseDiff * elementMultiplier * criticalDamageMultiplier * (1 - damageReductionPercent) * (1 - energyShieldPercent));
        int SPDamage = Mathf.FloorToInt(SpAttackAndDefenseDiff * elementMultiplier * criticalDamageMultiplier * (1 - damageReductionPercent) * (1 - energyShieldPercent));

        int EnergyDamage = Mathf.FloorToInt(AttackAndDefenseDiff * elementMultiplier * criticalDamageMultiplier * (1 - damageReductionPercent) * (energyShieldPercent));
        int EneSPDamage = Mathf.FloorToInt(SpAttackAndDefenseDiff * elementMultiplier * criticalDamageMultiplier * (1 - damageReductionPercent) * (energyShieldPercent));

        // Survival caps only the hp damage at hp - 1, and only when hp is above 1: hp 10 hit for
        // 15 takes 9, while hp 1 is not protected.
        if (surviveLethalBlow >= 1)
        {
            int defenderMonsterHP = ThisMonsterData().hp;
            if(defenderMonsterHP > 1 && (Damage >= defenderMonsterHP))
            {
                Damage = defenderMonsterHP - 1;
            }

            if (defenderMonsterHP > 1 && (SPDamage >= defenderMonsterHP))
            {
                SPDamage = defenderMonsterHP - 1;
            }
        }

        if (skill.techniqueType == TechniqueType.NormalAttack)
        {
            // An element product of 0 counts as full immunity: no damage is applied and there is
            // no drain.
            if(elementMultiplier != 0) 
            { 
                // A hit that works out to zero or less still does 1, unless reduction and shield
                // are both at 100%, which leaves 0.
                if(Damage <=0 && !(damageReductionPercent == 1 && energyShieldPercent == 1))
                {
                    Damage = 1;
                }

                BattleDescriptionManager.instance.DamageDescription(ThisMonsterData().nickName, Damage, EnergyDamage);
                BattleDescriptionManager.instance.AdditionalMessageFromDamage(this.gameObject, elementMultiplier, criticalDamageMultiplier, Damage, thisMonster);
                ThisMonsterData().StatsValueChange(StatsType.Hp, Damage * -1);
                if (defenderEnergyShield >= 1)
                {
                    ThisMonsterData().StatsValueChange(StatsType.Energy, EnergyDamage * -1);

                    thisMonster.EnergyDamageTakenFloatingText?.PlayFeedbacks(transform.position, EnergyDamage);

                }


                // Drain is based on the final hp damage after the minimum of 1 and the survival
                // cap; only normal attacks drain.
                HP_EN_DrainFunction(skill, Damage, originalMonster);
            }
            else
            {
                BattleCanvasManager.instances.movementDescription.text += string.Format(BattleDescriptionManager.instance.ImmuneFromAttack, ThisMonsterData().nickName);
            }

        }

        if (skill.techniqueType == TechniqueType.SpecialAttack)
        {
            // Special attacks have no element-zero check and enforce the minimum 1 unless
            // reduction alone is 100%, so a shield at 100% still lets 1 hp through.
            if (SPDamage <= 0 && damageReductionPercent != 1)
            {
                SPDamage = 1;
            }

            BattleDescriptionManager.instance.DamageDescription(ThisMonsterData().nickName, SPDamage, EneSPDamage);
            BattleDescriptionManager.instance.AdditionalMessageFromDamage(this.gameObject, elementMultiplier, criticalDamageMultiplier, SPDamage, thisMonster);
            ThisMonsterData().StatsValueChange(StatsType.Hp, SPDamage * -1);
            if (defenderEnergyShield >= 1)
            {
                ThisMonsterData().StatsValueChange(StatsType.Energy, EneSPDamage * -1);

                thisMonster.EnergyDamageTakenFloatingText?.PlayFeedbacks(transform.position, EneSPDamage);


            }
        }
    }

    /// <summary>
    /// Adds four sources into one percent-like total for comparison with the 1 to 99 roll.
    /// criticalBuff is floored first. Example: monster 5, status 0, skill 10, buff 2.7 gives 5 + 0
    /// + 10 + 2 = 17.
    /// </summary>
    private int CriticalHitStatsCalculation(NBMonOnScreen originalMonster, SkillsDataBase.SkillInfo skill)
    {
        int skillCriticalStats = skill.criticalRate;
        int originalMonsterCriticalBuff = Mathf.FloorToInt(originalMonster.monsterBridge.ThisMonsterData().criticalBuff);
        int monsterCriticalHit = originalMonster.monsterBridge.ThisMonsterData().criticalHit;
        int statusCriticalHit = StatusEffectLogic.instances.CriticalStatusEffectLogic(originalMonster.monsterBridge);

        int totalCritical = monsterCriticalHit + statusCriticalHit + skillCriticalStats + originalMonsterCriticalBuff;

        return totalCritical;
    }

    private float CalculateElementModifierForSkill_Prototype(SkillsDataBase.SkillInfo skill)
    {
        //check elements weakness

        float elementMultiplier = MockReferenceManager.instances.monsterDatabase.elementDatabase.FindElementValueModifier_Prototype(ThisMonsterReference().elements[0], skill.skillElement);
        // Reads elements[1] directly, so the species data must list at least two elements. The two
        // modifiers multiply: 2 against the first element and 0.5 against the second give 1, and a
        // 0 on either side gives 0.
        float elementMultiplier2 = MockReferenceManager.instances.monsterDatabase.elementDatabase.FindElementValueModifier_Prototype(ThisMonsterReference().elements[1], skill.skillElement);

        float totalElement = elementMultiplier * elementMultiplier2;

        return totalElement;
    }

    //FOR ONLINE MODE
    private void HP_EN_DrainFunction_OnlineMode(int HPDrainedValue, int EnergyDrainedValue, NBMonOnScreen originalMonster)
    {
        if (HPDrainedValue != 0)
        {
            // Hp and energy drain both use the hp/recovery floating text, placed at the attacker's
            // mesh.
            originalMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(originalMonster.monsterBridge.monsterMesh.transform.position, HPDrainedValue);
        }
        if (EnergyDrainedValue != 0)
        {
            originalMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(originalMonster.monsterBridge.monsterMesh.transform.position, EnergyDrainedValue);

        }

        BattleDescriptionManager.instance.HP_EN_DrainFunctionDescription(originalMonster.monsterBridge.ThisMonsterData().nickName, HPDrainedValue, EnergyDrainedValue);

    }

    /// <summary>
    /// Drain is floor(damage × percent / 100), raised to 1 whenever that percent is nonzero. Damage
    /// 15 at 5% gives 0.75, floored to 0, raised to 1. The three branches cover every case where at
    /// least one percent is nonzero, and each amount is added to the attacker's stats.
    /// </summary>
    private void HP_EN_DrainFunction(SkillInfo skill, int damageDone, NBMonOnScreen originalMonster)
    {

        int HPDrainCalculation = Mathf.FloorToInt((float)damageDone * skill.HPDrainInPercent / 100);

        int EnergyDrainCalculation = Mathf.FloorToInt((float)damageDone * skill.EnergyDrainInPercent / 100);
        
        if (skill.HPDrainInPercent != 0 && skill.EnergyDrainInPercent == 0)
        {
            if(HPDrainCalculation == 0)
            {
                HPDrainCalculation = 1;
            }

            originalMonster.monsterBridge.ThisMonsterData().StatsValueChange(StatsType.Hp, Mathf.FloorToInt(HPDrainCalculation));
        }

        if(skill.HPDrainInPercent == 0 && skill.EnergyDrainInPercent != 0)
        {
            if (EnergyDrainCalculation == 0)
            {
                EnergyDrainCalculation = 1;
            }

            originalMonster.monsterBridge.ThisMonsterData().StatsValueChange(StatsType.Energy, Mathf.FloorToInt(EnergyDrainCalculation));

        }

        if(skill.HPDrainInPercent != 0 && skill.EnergyDrainInPercent != 0)
        {
            if (HPDrainCalculation == 0)
            {
                HPDrainCalculation = 1;
            }

            if (EnergyDrainCalculation == 0)
            {
                EnergyDrainCalculation = 1;
            }

            originalMonster.monsterBridge.ThisMonsterData().StatsValueChange(StatsType.Hp, Mathf.FloorToInt(HPDrainCalculation));
            originalMonster.monsterBridge.ThisMonsterData().StatsValueChange(StatsType.Energy, Mathf.FloorToInt(EnergyDrainCalculation));
        }

        // Floating text and the description use the final drain amounts, so a percent of 0 shows
        // no number.
        if (HPDrainCalculation != 0)
        {
            originalMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(originalMonster.monsterBridge.monsterMesh.transform.position, HPDrainCalculation);
        }
        if (EnergyDrainCalculation != 0)
        {
            originalMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(originalMonster.monsterBridge.monsterMesh.transform.position, EnergyDrainCalculation);
        }

        BattleDescriptionManager.instance.HP_EN_DrainFunctionDescription(originalMonster.monsterBridge.ThisMonsterData().nickName, HPDrainCalculation, EnergyDrainCalculation);



    }



}
