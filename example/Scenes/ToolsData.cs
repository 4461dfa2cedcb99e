// The small data the breeding, save and developer-tool scenes hold: monster records as a scene
// file serializes them (every list and string present) and a few database entries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A monster record as the inspector holds it; an empty species is a free slot.</summary>
        public static NBMonDataSave Mon(string species, NBMonProperties.Gender gender = NBMonProperties.Gender.Male, int level = 1,
            int potential = 0, int fertility = 0, string owner = "", string[] skills = null, string[] unique = null, string[] passives = null)
        {
            var mon = new NBMonDataSave
            {
                owner = owner, nickName = species, monsterId = species, uniqueId = species == "" ? "" : species + "-1", gender = gender,
                fertility = fertility, level = level,
                setSkillByHPBoundaries = new List<NBMonDataSave.SkillByHP>(),
                statusEffectList = new List<NBMonProperties.StatusEffectCountGroup>(),
                skillList = new List<string>(skills ?? new string[0]),
                uniqueSkillList = new List<string>(unique ?? new string[0]),
                passiveList = new List<string>(passives ?? new string[0]),
                temporaryPassives = new List<string>(),
            };
            if (potential > 0)
                mon.maxHpPotential = mon.maxEnergyPotential = mon.speedPotential = mon.attackPotential =
                    mon.specialAttackPotential = mon.defensePotential = mon.specialDefensePotential = potential;
            return mon;
        }

        /// <summary>n empty names, as a list sized in the inspector and left blank.</summary>
        static string[] Blank(int n) => Enumerable.Repeat("", n).ToArray();

        /// <summary>A monster catalogue entry with its base stats and elements.</summary>
        public static NBMonDatabase.MonsterInfo Species(string name, int hp, int energy, int speed, int attack, int spAttack, int defense, int spDefense,
            params ElementDatabase.Elements[] elements) => new NBMonDatabase.MonsterInfo
        {
            monsterName = name, monsterDescription = "", elements = new List<ElementDatabase.Elements>(elements), baseEXP = 20,
            monsterBaseStat = new NBMonDatabase.MonsterBaseStat
            {
                maxHpBase = hp, maxEnergyBase = energy, speedBase = speed, attackBase = attack,
                specialAttackBase = spAttack, defenseBase = defense, specialDefenseBase = spDefense,
            },
            baseSkillAndPassive = new List<NBMonDatabase.BaseSkillAndPassive>(),
            LootLists = new List<NBMonDatabase.LootList>(),
        };

        /// <summary>The monster database of the tool scenes: three species and the stat multipliers.</summary>
        static NBMonDatabase MonsterDatabase(string path)
        {
            var database = SceneKit.Add<NBMonDatabase>(path);
            database.monsters = WithEverySpecies(new List<NBMonDatabase.MonsterInfo>
            {
                Species("Pyrook", 20, 10, 8, 12, 9, 7, 6, ElementDatabase.Elements.Fire, ElementDatabase.Elements.Normal),
                Species("Aquaff", 24, 12, 6, 8, 12, 9, 10, ElementDatabase.Elements.Water, ElementDatabase.Elements.Normal),
                Species("Steamlet", 18, 14, 10, 10, 11, 8, 8, ElementDatabase.Elements.Fire, ElementDatabase.Elements.Water),
            });
            database.MaxHP = 5; database.MaxEnergy = 3;
            database.Speed = database.Attack = database.SPAttack = database.Defense = database.SPDefense = 2;
            database.Norm_MaxHP = 0.5f;
            database.Norm_MaxEnergy = database.Norm_Speed = database.Norm_Attack = database.Norm_SPAttack = 0.25f;
            database.Norm_Defense = database.Norm_SPDefense = 0.25f;
            database.Potentialmodifier = 0.01f;
            database.EffortModifier = 0.005f;
            return database;
        }
    }
}
