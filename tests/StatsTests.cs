/*
 * Checks the monster rules on NBMonDataSave and TeamManager: stat growth, the EXP curve and
 * level-ups, the max-level cap, fainting checks and status-effect lookup. The helpers build
 * species entries, save records and team components. The main test sets the database multipliers
 * by hand and activates a calculator only after its references are assigned. It then feeds EXP
 * through the storage-then-add pair of calls and recomputes stats at the new level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static NBMonProperties;

namespace Tests
{
    public class StatsTests
    {
        /// <summary>
        /// Builds a species entry that holds only the name and seven base stats; monsterName is
        /// what a save record's monsterId must match.
        /// </summary>
        static NBMonDatabase.MonsterInfo Species(string name, int hp, int energy, int speed, int attack, int spAttack, int defense, int spDefense)
            => new NBMonDatabase.MonsterInfo
            {
                monsterName = name,
                monsterBaseStat = new NBMonDatabase.MonsterBaseStat
                {
                    maxHpBase = hp, maxEnergyBase = energy, speedBase = speed, attackBase = attack,
                    specialAttackBase = spAttack, defenseBase = defense, specialDefenseBase = spDefense,
                },
            };

        /// <summary>
        /// Gives all seven stats the same potential and effort. Each stat's potential and effort
        /// parts then differ only through its first two parts, which keeps the hand-worked numbers
        /// below short.
        /// </summary>
        static NBMonDataSave Monster(string species, int level, int potential, int effort) => new NBMonDataSave
        {
            monsterId = species, nickName = species, level = level,
            maxHpPotential = potential, maxEnergyPotential = potential, speedPotential = potential, attackPotential = potential,
            specialAttackPotential = potential, defensePotential = potential, specialDefensePotential = potential,
            maxHpEffort = effort, maxEnergyEffort = effort, speedEffort = effort, attackEffort = effort,
            specialAttackEffort = effort, defenseEffort = effort, specialDefenseEffort = effort,
        };

        /// <summary>
        /// Wraps a copy of the given records in a TeamManager on a new GameObject. The records
        /// themselves are shared, so stats written through the team show up on the caller's
        /// variables.
        /// </summary>
        static TeamManager Team(params NBMonDataSave[] monsters)
        {
            var team = new GameObject("Team").AddComponent<TeamManager>();
            team.teamList = new List<NBMonDataSave>(monsters);
            return team;
        }

        // D5: stats grow from base stat x multiplier, plus level, potential and effort parts, each
        // floored; EXP to the next level is ceil(BaseConstant x level^3 / ConstantDivider).
        [Fact]
        public void StatsAndExpCurveFollowTheDatabaseAndLevelUpsChain()
        {
            EngineHost.Reset();
            var database = new GameObject("NBMonDatabase").AddComponent<NBMonDatabase>();
            database.monsters = new List<NBMonDatabase.MonsterInfo>
            {
                Species("Alpha", 20, 10, 8, 12, 9, 7, 6),
                Species("Beta", 30, 12, 5, 7, 14, 10, 11),
            };
            // Per-stat multipliers of the base stat: hp times 5, energy times 3, every other stat
            // times 2.
            database.MaxHP = 5; database.MaxEnergy = 3;
            database.Speed = database.Attack = database.SPAttack = database.Defense = database.SPDefense = 2;
            // Per-level factors times the base stat, for each level above 1: hp 0.5, the rest
            // 0.25. Example: Alpha attack at level 5 gives (5-1) x 12 x 0.25 = 12.
            database.Norm_MaxHP = 0.5f;
            database.Norm_MaxEnergy = database.Norm_Speed = database.Norm_Attack = database.Norm_SPAttack = 0.25f;
            database.Norm_Defense = database.Norm_SPDefense = 0.25f;
            // Potential and effort each scale the sum of the first two parts. For Alpha attack
            // that sum is 24 + 12 = 36, so 36 x 33 x 0.01 = 11.88 and 36 x 15 x 0.005 = 2.7,
            // floored to 11 and 2.
            database.Potentialmodifier = 0.01f;
            database.EffortModifier = 0.005f;
            var expTable = new GameObject("EXPTable").AddComponent<EXPTableGenerator>();
            new GameObject("BattleEXPManager").AddComponent<BattleEXPManager>();
            var alpha = Monster("Alpha", 5, 33, 15);
            var beta = Monster("Beta", 3, 21, 7);
            var team = Team(alpha, beta);

            // AddComponent on an inactive object holds back the component's Awake and OnEnable
            // until SetActive(true). The three references below are therefore in place before any
            // activation-time work runs, and the asserts right after activation see the computed
            // stats.
            var calculatorObject = new GameObject("StatsCalculation");
            calculatorObject.SetActive(false);
            var calculator = calculatorObject.AddComponent<NBMonStatsCalculation>();
            calculator.TargetNBMonInformation = team.gameObject;
            calculator.MonsterDataBase = database;
            calculator.EXPTableGeneratorPrefab = expTable;
            calculatorObject.SetActive(true);

            // Alpha hp: 20x5 = 100, (5-1)x20x0.5 = 40, 140x33x0.01 = 46.2, 140x15x0.005 = 10.5.
            Assert.Equal(100 + 40 + 46 + 10, alpha.maxHp);
            // Alpha attack: 24 + 12 + floor(11.88) + floor(2.7).
            Assert.Equal(24 + 12 + 11 + 2, alpha.attack);
            // battleSpeed must be set from the freshly computed speed.
            Assert.Equal(alpha.speed, alpha.battleSpeed);
            // Beta hp: 150 + 30 + floor(37.8) + floor(6.3); special attack: 28 + 7 + 7 + 1.
            Assert.Equal(223, beta.maxHp);
            // Beta special attack: 14 x 2 = 28, (3-1) x 14 x 0.25 = 7, 35 x 21 x 0.01 = 7.35
            // floored to 7, 35 x 7 x 0.005 = 1.225 floored to 1, giving 43.
            Assert.Equal(43, beta.specialAttack);
            // With this setup the curve reduces to 2 x level^3: 250 at level 5 and 54 at level 3.
            Assert.Equal(2 * 5 * 5 * 5, alpha.nextLevelExpRequired);
            Assert.Equal(2 * 3 * 3 * 3, beta.nextLevelExpRequired);

            // 800 EXP: 250 to level 6, 432 to level 7, 118 left towards the 686 of level 8.
            alpha.StatsChangeExpStorage(800);
            // StatsChangeExpStorage only banks the EXP; the level chain runs in StatsAddExp.
            alpha.StatsAddExp();
            Assert.Equal(7, alpha.level);
            Assert.Equal(118, alpha.currentExp);
            Assert.Equal(686, alpha.nextLevelExpRequired);
            // The bank is emptied once it has been spent.
            Assert.Equal(0, alpha.expMemoryStorage);

            // Stats are not redone by the level-up itself, so this call recomputes them from level
            // 7. For example, attack gets (7-1) x 12 x 0.25 = 18, and the potential part becomes
            // 42 x 33 x 0.01 = 13.86.
            calculator.LevelUpCalculateStats();
            // Attack at level 7: 24 + 18 + floor(13.86) + floor(3.15).
            Assert.Equal(24 + 18 + 13 + 3, alpha.attack);
        }

        [Fact]
        public void AtMaxLevelExpIsDroppedAndTheLevelStays()
        {
            EngineHost.Reset();
            // MaxLevel is read from this BattleEXPManager. The monster already stands at it, so
            // the 2500 EXP, though above its 2000 requirement, must raise nothing and leave
            // currentExp at 0.
            new GameObject("BattleEXPManager").AddComponent<BattleEXPManager>().MaxLevel = 10;
            var monster = new NBMonDataSave { level = 10, nextLevelExpRequired = 2000 };

            monster.StatsChangeExpStorage(2500);
            monster.StatsAddExp();

            Assert.Equal(10, monster.level);
            Assert.Equal(0, monster.currentExp);
        }

        /// <summary>
        /// CheckIfFirstTwoFainted looks at the two front slots. A one-member team whose only member
        /// has fainted also counts as lost, so a missing second slot does not keep the field alive.
        /// </summary>
        [Fact]
        public void FieldIsLostWhenBothFrontSlotsFaintAndTheBattleWhenAllFaint()
        {
            EngineHost.Reset();
            NBMonDataSave Fainted() => new NBMonDataSave { fainted = true };
            NBMonDataSave Standing() => new NBMonDataSave();

            var benchLeft = Team(Fainted(), Fainted(), Standing());
            Assert.True(benchLeft.CheckIfFirstTwoFainted());
            Assert.False(benchLeft.CheckIfAllFainted());

            // A standing slot 1 is enough to hold the field, however the other slots stand.
            var oneStanding = Team(Fainted(), Standing(), Fainted());
            Assert.False(oneStanding.CheckIfFirstTwoFainted());

            var alone = Team(Fainted());
            Assert.True(alone.CheckIfFirstTwoFainted());
            Assert.True(alone.CheckIfAllFainted());
        }

        [Fact]
        public void OnlyALiveStatusEffectIsFoundToTakeMoreStacks()
        {
            // The second constructor argument is the counter, as the later write to counter on the
            // same entry shows.
            var monster = new NBMonDataSave
            {
                statusEffectList = new List<StatusEffectCountGroup>
                {
                    new StatusEffectCountGroup(StatusEffect.Frozen, 0, 3),
                    new StatusEffectCountGroup(StatusEffect.Frozen, 2, 1),
                    new StatusEffectCountGroup(StatusEffect.Paralyzed, 3, 2),
                },
            };

            // The run-out Frozen (counter 0) is skipped; stacking goes to the live one.
            Assert.Same(monster.statusEffectList[1], monster.returnStatusCountGroup(StatusEffect.Frozen));
            // An effect with no entry at all yields null rather than a new group.
            Assert.Null(monster.returnStatusCountGroup(StatusEffect.Poisoned));
            // The Paralyzed entry, at counter 3, is reported as present.
            Assert.True(monster.FindStatusEffect(StatusEffect.Paralyzed));

            // A counter run below zero is dropped on refresh.
            monster.statusEffectList[1].counter = -1;
            // Only the entry at counter -1 is removed. The counter-0 Frozen entry stays in the
            // list, which is why the count is 2, yet it is still not returned as a live group.
            monster.RefreshStatusEffectList();
            Assert.Equal(2, monster.statusEffectList.Count);
            Assert.Null(monster.returnStatusCountGroup(StatusEffect.Frozen));
        }
    }
}
