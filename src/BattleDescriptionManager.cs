/*
 * Builds the battle log text shown in BattleCanvasManager's movementDescription field from
 * editable string templates. Each template is filled with string.Format using positional
 * placeholders. Some methods replace the whole text, such as encounter, battle end, recovery and
 * switching. Others add a space and a sentence to what is already there, such as damage,
 * effectiveness, drain and EXP, so a turn's message builds up in call order. A single static
 * instance, set in Awake, lets other components reach it, as BattleEXPManager does when reporting
 * EXP.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleDescriptionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without any check, so if several of these exist the last one to wake becomes
    /// the shared instance.
    /// </summary>
    public static BattleDescriptionManager instance;

    [SerializeField, Header("Related Database")]
    SkillsDataBase SkillDatabase;
    [SerializeField] PassiveDatabase PassiveDatabase;
    [SerializeField] InventoryItems ItemDatabase;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The templates below are filled by string.Format. A template may drop an argument, but a
    /// placeholder whose index goes past the arguments passed throws a FormatException, so edits in
    /// the inspector must keep to the indices listed in each tooltip.
    /// </summary>
    [Tooltip("{0} means Boss NBMon 1st Slot."), Header("Encounter Boss")]
    public string BossBattleEncounterDescription = "Boss Battle! The {0} has appeared!";

    [Tooltip("{0} means NPC's Name."), Header("Encounter NPC Battle")]
    public string NPCBattle_General = "Hunter {0} wants to battle!";
    [Tooltip("{0} means NPC's Name, {1} means 1st NBMon Slot of NPC's.")]
    public string NPCBattle_1_Monster = "Hunter {0} sents {1} into battle!";
    [Tooltip("{0} means NPC's Name, {1} means 1st NBMon Slot of NPC's and {2} means 2nd NBMon Slot of NPC's.")]
    public string NPCBattle_2_Monster = "Hunter {0} sents {1} and {2} into battle!";

    [Tooltip("Player's Advantage Description"), Header("Wild Battle Encounter")]
    public string Advantage_WildBattle = "Preemtive Strike!";
    [Tooltip("Player's Disadvantage Description")]
    public string Disadvantage_WildBattle = "Ambushed!";
    [Tooltip("{0} means Wild NBMon's 1st Slot.")]
    public string WildBattle_1_Monster = "Wild {0} has appeared!";
    [Tooltip("{0} means Wild NBMon's 1st Slot and {1} means Wild NBMon's 2nd Slot.")]
    public string WildBattle_2_Monster = "Wild {0} and Wild {1} has appeared!";

    [Tooltip("{0} means User's Nickname, {1} means Skill Used's Name, {2} means Target's Nickname"), Header("Use Skill")]
    public string UseSkill = "{0} uses {1} against {2}.";
    [Tooltip("{0} means User's Nickname, {1} means Skill Used's Name, {2} means 1st Target's Nickname, {3} means 2nd Target's Nickname")]
    public string UseSkillWholeTeam = "{0} uses {1} against {2} and {3}.";
    [Tooltip("{0} means User's Nickname, {1} means Skill Used's Name, {2} means 1st Target's Nickname, {3} means 2nd Target's Nickname, {4} means 3rd Target's Nikcname")]
    public string UseSkill3Targets = "{0} uses {1} against {2}, {3} and {4}.";
    [Tooltip("{0} means User's Nickname, {1} means Skill Used's Name")]
    public string UseSkillAllTargets = "{0} uses {1} against everyone!";

    [Header("Damage Description")]
    [Tooltip("{0} means Target's NBMon Nickname, {1} means Damage Value")]
    public string DmgDescription = "{0} took {1} damage!";
    [Tooltip("{0} means Target's NBMon Nickname, {1} means Energy Damage Value")]
    public string EnergyDamageDescription = "Energy Shield effect: {0}'s Energy deducted by {1} points!";

    [Header("Additional Damage Description")]
    public string CriticalHit = "It's a Critical Hit!";
    public string EffectiveDamage = "And an Effective Attack!";
    public string SuperEffectiveDamage = "And it's a Super Effective Attack!";
    public string NotSoEffectiveDamage = "And it's not an Effective Attack!";
    public string NotVeryEffectiveDamage = "And it's not a Very Effective Attack!";

    [Header("HP and Energy Drain Description")]
    [Tooltip("{0} means Target's NBMon Nickname, {1} means HP Drain Value")]
    public string HPDrainDescription = "HP Drained! {0}'s HP recovered by {1} points!";
    [Tooltip("{0} means Target's NBMon Nickname, {1} means Energy Drain Value")]
    public string ENDrainDescription = "Energy Drained! {0}'s Energy recovered by {1} points!";
    [Tooltip("{0} means Target's NBMon Nickname, {1} means HP Drain Value, {2} means Energy Drain Value")]
    public string HP_EN_DrainDescription = "HP and Energy Drained! {0}'s HP and Energy recovered by {1} points and {2} points respectively!";

    [Header("Recoil Damage Description")]
    [Tooltip("{0} means NBMon's nickname, {1} means Recoil Damage")]
    public string RecoilDamageDescription = "{0} took recoil damage of {1} points!";

    [Header("Damage Immune")]
    public string ImmuneFromAttack = "{0} is immune against this technique's type!";

    /// <summary>
    /// {0} appears twice, and string.Format fills both from the single nickname argument.
    /// </summary>
    [Tooltip("{0} = user's Nickname, {1} = Energy Recovered."), Header("Wait Turn")]
    public string WaitTurn = "{0} stays intact! {0}'s Energy recovered by {1} points";

    [Header("Battle Condition")]
    public string WinCondition = "Battle Finished! WIN!";
    public string LoseCondition = "You runs out of NBMons. You blacked out!";
    public string EscapeCondition = "Successfully Escaped the Battle!";
    public string TimeRunsOut = "Your turn is over, you failed to win the battle!";
    /// <summary>
    /// Has no text set in code, so the Draw message is whatever the inspector gives it.
    /// </summary>
    public string DrawCondition;

    [Header("Fainted NBMon")]
    public string FaintedNBMon = "{0} has fainted!";

    [Header("Get EXP")]
    public string NormallyGetEXP = "{0} has obtained {1} EXP Points";
    /// <summary>
    /// Like WaitTurn, these reuse {0} for the nickname.
    /// </summary>
    public string LevelTooHigh = "{0} does not obtain EXP anymore because, {0}'s Level is too high!";
    public string ReachedMaxLevel = "{0} does not obtain EXP anymore because, {0}'s Level already maxed!";

    [Tooltip("{0} = user's nickname, {1} = HP's Healing Power."), Header("Consumable Description")]
    public string HPPotionDescription = "{0}'s HP has been recovered by {1} points!";
    [Tooltip("{0} = user's nickname, {1} = Energy's Healing Power.")]
    public string ENPotionDescription = "{0}'s EN has been recovered by {1} points!";
    [Tooltip("{0} = user's nickname, {1} = HP's Healing Power, {2} = Energy's Healing Power")]
    public string BothPotionsDescription = "{0}'s HP and Energy has been recovered by {1} and {2} points respectively!";

    [Tooltip("{0} means Owner's name, {1} means Monster's Nickname"), Header("NBMon Switching Description")]
    public string PlayerSwitching = "{1} has been summoned!";
    [Tooltip("{0} means Owner's name, {1} means Monster's Nickname")]
    public string NPCSwitching = "{0}'s {1} has been summoned!";

    [Header("Potion Description")]
    [Tooltip("{0} means Monster's Nickname, {1} means Potion's name")]
    public string UsesPotionDescription = "{0} used {1}.";

    [Tooltip("{0} means Monster's Nickname, {1} means HP Recovery Value")]
    public string HPRecoveryDescription = "{0}'s HP recovered by {1}.";
    [Tooltip("{0} means Monster's Nickname, {1} means Energy Recovery Value")]
    public string ENRecoveryDescription = "{0}'s Energy recovered by {1}.";
    [Tooltip("{0} means Monster's Nickname, {1} means HP Recovery Value, {2} means Energy Recovery Value")]
    public string BothRecoveryDescription = "{0}'s HP and Energy recovered by {1} and {2} respectively.";
    [Tooltip("{0} means Monster's Nickname, {1} means Potion's first slot Removed Status Effect Data")]
    public string PotionRemoveSingleStatusDescription = "{0}'s {1} status effect has been removed.";
    [Tooltip("{0} means Monster's Nickname")]
    public string PotionRemoveMultipleStatusDescription = "some of {0}'s status effects has been removed.";

    /// <summary>
    /// Most methods write through this reference. NBMonSwitchingDescription writes through
    /// BattleCanvasManager.instances instead.
    /// </summary>
    public BattleCanvasManager CanvasManager;

    /// <summary>
    /// Replaces the log text. A boss battle wins over every other flag and names only
    /// MonsterNickname1. Otherwise NPCBattle picks the hunter templates, and the wild templates are
    /// used last. Example: a wild battle with nicknames "A" and "B" and PlayerAdvantage gives
    /// "Preemtive Strike! Wild A and Wild B has appeared!".
    /// </summary>
    public void EncounterDescription(bool BossBattle = false, bool PlayerAdvantage = false, bool EnemyAdvantage = false, bool NPCBattle = false, string OwnerName = "", string MonsterNickname1 = "", string MonsterNickname2 = "")
    {
        if (BossBattle)
        {
            CanvasManager.movementDescription.text = string.Format(BossBattleEncounterDescription, MonsterNickname1);
        }

        else
        {
            if (NPCBattle)
            {
                // An empty second nickname is how a one-monster NPC team is signalled. The
                // two-monster template is used for anything else.
                if (MonsterNickname2 == string.Empty)
                {
                    CanvasManager.movementDescription.text = string.Format(NPCBattle_General + " " + NPCBattle_1_Monster, OwnerName, MonsterNickname1);
                }
                else
                {
                    CanvasManager.movementDescription.text = string.Format(NPCBattle_General + " " + NPCBattle_2_Monster, OwnerName, MonsterNickname1, MonsterNickname2);
                }
            }
            else
            {
                if (MonsterNickname2 != string.Empty)
                {
                    CanvasManager.movementDescription.text = string.Format(WildBattle_2_Monster, MonsterNickname1, MonsterNickname2);

                    // Each advantage flag rewrites the plain text with a prefixed version. If both
                    // flags are true, the enemy prefix is written last and wins.
                    if (PlayerAdvantage)
                    {
                        CanvasManager.movementDescription.text = Advantage_WildBattle + " " + string.Format(WildBattle_2_Monster, MonsterNickname1, MonsterNickname2);
                    }

                    if (EnemyAdvantage)
                    {
                        CanvasManager.movementDescription.text = Disadvantage_WildBattle + " " + string.Format(WildBattle_2_Monster, MonsterNickname1, MonsterNickname2);
                    }
                }

                else
                {
                    CanvasManager.movementDescription.text = string.Format(WildBattle_1_Monster, MonsterNickname1);

                    if (PlayerAdvantage)
                    {
                        CanvasManager.movementDescription.text = Advantage_WildBattle + " " + string.Format(WildBattle_1_Monster, MonsterNickname1);
                    }

                    if (EnemyAdvantage)
                    {
                        CanvasManager.movementDescription.text = Disadvantage_WildBattle + " " + string.Format(WildBattle_1_Monster, MonsterNickname1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the sentence rather than writing it. It reads targetMonster[0] before any count
    /// check, so the move must have at least one target.
    /// </summary>
    public string UseSkillDescription(NBMonOnScreen monster, NBMonOnScreen.SkillThisTurn move)
    {
        var targetNickname1 = move.targetMonster[0].monsterBridge.ThisMonsterData().nickName;
        var targetNickname2 = string.Empty;
        var targetNickname3 = string.Empty;

        // A two-target move whose second slot is null falls through to the single-target template.
        if (move.targetMonster.Count == 2 && move.targetMonster[1] != null)
        {
            targetNickname2 = move.targetMonster[1].monsterBridge.ThisMonsterData().nickName;

            return string.Format(UseSkillWholeTeam, monster.monsterBridge.ThisMonsterData().nickName, move.skillData.skillName, targetNickname1, targetNickname2);
        }

        else if (move.targetMonster.Count == 3 && move.targetMonster[1] != null && move.targetMonster[2] != null)
        {
            targetNickname2 = move.targetMonster[1].monsterBridge.ThisMonsterData().nickName;
            targetNickname3 = move.targetMonster[2].monsterBridge.ThisMonsterData().nickName;

            return string.Format(UseSkill3Targets, monster.monsterBridge.ThisMonsterData().nickName, move.skillData.skillName, targetNickname1, targetNickname2, targetNickname3);
        }

        else if (move.targetMonster.Count == 4)
        {
            // Four targets name no one and use the "everyone" template.
            return string.Format(UseSkillAllTargets, monster.monsterBridge.ThisMonsterData().nickName, move.skillData.skillName);

        }

        else
        {
            // Every other case names only the first target. This covers one target, five or more,
            // or a two- or three-target list with a null entry.
            return string.Format(UseSkill, monster.monsterBridge.ThisMonsterData().nickName, move.skillData.skillName, targetNickname1);
        }
    }

    /// <summary>
    /// Matching is exact and case-sensitive. An unrecognised condition leaves the current text
    /// unchanged.
    /// </summary>
    public void BattleEndDescription(string BattleCondition)
    {
        if (BattleCondition == "Win")
        {
            CanvasManager.movementDescription.text = WinCondition;
        }

        if (BattleCondition == "Lose")
        {
            CanvasManager.movementDescription.text = LoseCondition;
        }

        if (BattleCondition == "Draw")
        {
            CanvasManager.movementDescription.text = DrawCondition;
        }

        if (BattleCondition == "Escape")
        {
            CanvasManager.movementDescription.text = EscapeCondition;
        }

        if (BattleCondition == "Time Runs Out")
        {
            CanvasManager.movementDescription.text = TimeRunsOut;
        }
    }

    /// <summary>
    /// Appends to the existing text, so it follows the damage message of the same turn. Example:
    /// EXPEquation 120 gives " X has fainted! Y has obtained 120 EXP Points". Zero EXP between
    /// different teams reports LevelTooHigh, and zero EXP within one team adds only the fainted
    /// sentence.
    /// </summary>
    public void BattleEXPDescription(float EXPEquation, int MaxLevel, NBMonOnScreen monsterDied, NBMonOnScreen monsterGetExp)
    {
        var monster1 = monsterDied.monsterBridge.ThisMonsterData().nickName;
        var monster2 = monsterGetExp.monsterBridge.ThisMonsterData().nickName;

        var level1 = monsterDied.monsterBridge.ThisMonsterData().level;
        var level2 = monsterGetExp.monsterBridge.ThisMonsterData().level;

        if (EXPEquation != 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(FaintedNBMon, monster1) + " " + string.Format(NormallyGetEXP, monster2, EXPEquation);
        }

        else if (EXPEquation == 0 && monsterDied.team != monsterGetExp.team)
        {
            CanvasManager.movementDescription.text += " " + string.Format(FaintedNBMon, monster1) + " " + string.Format(LevelTooHigh, monster2);
        }

        else if (EXPEquation == 0 && monsterDied.team == monsterGetExp.team)
        {
            CanvasManager.movementDescription.text += " " + string.Format(FaintedNBMon, monster1) + " ";
        }

        else if (EXPEquation == 0 && level2 == MaxLevel)
        {
            CanvasManager.movementDescription.text += " " + string.Format(FaintedNBMon, monster1) + " " + string.Format(ReachedMaxLevel, monsterGetExp);
        }
    }

    /// <summary>
    /// Appends rather than replaces. The energy sentence is added only when EnergyDamage is above
    /// zero.
    /// </summary>
    public void DamageDescription(string ThisMonsterNickname, int Damage, int EnergyDamage)
    {
        CanvasManager.movementDescription.text += " " + string.Format(DmgDescription, ThisMonsterNickname, Damage);

        if (EnergyDamage > 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(EnergyDamageDescription, ThisMonsterNickname, EnergyDamage);
        }
    }

    /// <summary>
    /// Adds the critical sentence first, then at most one effectiveness sentence, since the
    /// modifier ranges do not overlap. Floating damage text is played at the MonsterBridge
    /// position. The ?. calls skip any feedback that is not assigned.
    /// </summary>
    public void AdditionalMessageFromDamage(GameObject MonsterBridge, float Attack_Modifier, float CriticalHitMultiplier, int Damage, NBMonOnScreen thisMonster)
    {
        if (CriticalHitMultiplier > 1f)
        {
            CanvasManager.movementDescription.text += " " + CriticalHit;
        }

        // Effective covers the range between 1 and 2, both ends excluded, so 1.5 is Effective and
        // 2.0 falls to the Super Effective check below.
        if (Attack_Modifier > 1f && Attack_Modifier < 2f)
        {
            CanvasManager.movementDescription.text += " " + EffectiveDamage;
            thisMonster.EffectiveDamageTakenFloatingText?.PlayFeedbacks(MonsterBridge.transform.position, Damage);
        }

        // Not Effective covers the range between 0.5 and 1, both ends excluded. Exactly 0.5 or
        // less gives Not Very Effective.
        if (Attack_Modifier < 1f && Attack_Modifier > 0.5f)
        {
            CanvasManager.movementDescription.text += " " + NotSoEffectiveDamage;
            thisMonster.IneffectiveDamageTakenFloatingText?.PlayFeedbacks(MonsterBridge.transform.position, Damage);
        }

        if (Attack_Modifier >= 2f)
        {
            CanvasManager.movementDescription.text += " " + SuperEffectiveDamage;
            thisMonster.EffectiveDamageTakenFloatingText?.PlayFeedbacks(MonsterBridge.transform.position, Damage);
        }

        if (Attack_Modifier <= 0.5f)
        {
            CanvasManager.movementDescription.text += " " + NotVeryEffectiveDamage;
            thisMonster.IneffectiveDamageTakenFloatingText?.PlayFeedbacks(MonsterBridge.transform.position, Damage);
        }

        // Only an exact 1 plays the normal floating text, and it adds no sentence. A critical hit
        // at modifier 1 still shows its own sentence.
        if (Attack_Modifier == 1)
        {
            thisMonster.NormalDamageTakenFloatingText?.PlayFeedbacks(MonsterBridge.transform.position, Damage);
        }
    }

    /// <summary>
    /// Appends one sentence chosen by the signs of the two values. If both are zero, nothing is
    /// added.
    /// </summary>
    public void HP_EN_DrainFunctionDescription(string OriginalMonsterNickname, int HPDrained, int ENDrained)
    {
        if (HPDrained > 0 && ENDrained == 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(HPDrainDescription, OriginalMonsterNickname, HPDrained);
        }

        if (HPDrained == 0 && ENDrained > 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(ENDrainDescription, OriginalMonsterNickname, ENDrained);
        }

        if (HPDrained > 0 && ENDrained > 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(HP_EN_DrainDescription, OriginalMonsterNickname, HPDrained, ENDrained);
        }

        // A negative HPDrained reports recoil, and ENDrained is not mentioned in that case. The
        // value is formatted as passed, so -12 prints as "-12 points".
        if (HPDrained < 0)
        {
            CanvasManager.movementDescription.text += " " + string.Format(RecoilDamageDescription, OriginalMonsterNickname, HPDrained);
        }
    }

    /// <summary>
    /// Uses assignment, so each matching case replaces the log text rather than adding to it. At
    /// most one of the three recovery cases applies, because they split on which totals are
    /// non-zero.
    /// </summary>
    public void StatsRecoveryEffectDescription(NBMonBridge ThisMonsterBridge, SkillsDataBase.SkillInfo skill, NBMonOnScreen thisMonster, int TotalHPRecovery, int TotalEnergyRecovery)
    {
        if (TotalHPRecovery != 0 && TotalEnergyRecovery == 0)
        {
            CanvasManager.movementDescription.text = string.Format(HPPotionDescription, ThisMonsterBridge.ThisMonsterData().nickName, TotalHPRecovery);
            // The HP and EN floating-text fields are called without ?., so they must be assigned
            // on the monster. Each plays at its own transform position.
            thisMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(thisMonster.HPDrainOrRecoveryFloatingText.transform.position, TotalHPRecovery);
        }

        if (TotalHPRecovery == 0 && TotalEnergyRecovery != 0)
        {
            CanvasManager.movementDescription.text = string.Format(ENPotionDescription, ThisMonsterBridge.ThisMonsterData().nickName, TotalEnergyRecovery);
            thisMonster.ENDrainOrRecoveryFloatingText.PlayFeedbacks(thisMonster.ENDrainOrRecoveryFloatingText.transform.position, TotalEnergyRecovery);
        }

        if (TotalHPRecovery != 0 && TotalEnergyRecovery != 0)
        {
            CanvasManager.movementDescription.text = string.Format(BothPotionsDescription, ThisMonsterBridge.ThisMonsterData().nickName, TotalHPRecovery, TotalEnergyRecovery);
            thisMonster.HPDrainOrRecoveryFloatingText.PlayFeedbacks(thisMonster.HPDrainOrRecoveryFloatingText.transform.position, TotalHPRecovery);
            thisMonster.ENDrainOrRecoveryFloatingText.PlayFeedbacks(thisMonster.ENDrainOrRecoveryFloatingText.transform.position, TotalEnergyRecovery);
        }

        // Runs last, so a non-empty status description overwrites any recovery message above. It
        // is joined to the nickname with no space, so the description must supply its own leading
        // separator.
        if (skill.StatusEffectDescription != string.Empty)
        {
            CanvasManager.movementDescription.text = ThisMonsterBridge.ThisMonsterData().nickName + skill.StatusEffectDescription;
        }
    }

    /// <summary>
    /// Only the exact labels "Team 1" and "Team 2" write text. Any other label leaves the log
    /// unchanged.
    /// </summary>
    public void NBMonSwitchingDescription(string OwnerName, string Team, string MonsterNickname)
    {
        if (Team == "Team 1")
        {
            BattleCanvasManager.instances.movementDescription.text = string.Format(PlayerSwitching, OwnerName, MonsterNickname);
        }

        if (Team == "Team 2")
        {
            BattleCanvasManager.instances.movementDescription.text = string.Format(NPCSwitching, OwnerName, MonsterNickname);
        }
    }
}
