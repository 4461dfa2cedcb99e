// The battle scene's data assets, as the inspector holds them: a few monsters, skills of each
// target type, elements, status effects, passives and items, and the teams a debug start carries.
using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;
using static NBMonProperties;
using Elem = ElementDatabase.Elements;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// BattleDatabases puts every battle database onto one object and returns that object. With
        /// no root given it makes a "Databases" object; otherwise the components go onto the
        /// caller's object. The element and status databases are built first, because the monster
        /// database built last holds references to both.
        /// </summary>
        static GameObject BattleDatabases(GameObject root = null)
        {
            // ??= replaces only a null root, so an object passed in is used as it is.
            root ??= Obj("Databases");
            var elements = root.AddComponent<ElementDatabase>().L();
            // Seven elements each get a display entry with a white color and an icon sprite named
            // after the element, such as "FireIcon". Only Normal sets fontColorDark.
            foreach (var e in new[] { Elem.Normal, Elem.Fire, Elem.Water, Elem.Nature, Elem.Earth, Elem.Wind, Elem.Toxic })
                elements.elementPropDatabase.Add(new ElementDatabase.ElementProperties { element = e, color = Color.white, elementIcon = Sprite(e + "Icon"), fontColorDark = e == Elem.Normal });
            // Only Fire, Water, Nature and Earth get matchup entries; Normal, Wind and Toxic have
            // none here. For example, Fire is strong against Nature and weak against Water, and
            // Nature is strong against both Water and Earth. Earth alone passes a third array,
            // Wind, which Element stores as ineffectiveAgainstSelf.
            elements.elementProp_Prototype = new List<ElementDatabase.ElementProperties_Prototype>
            {
                Element(Elem.Fire, new[] { Elem.Nature }, new[] { Elem.Water }),
                Element(Elem.Water, new[] { Elem.Fire }, new[] { Elem.Nature }),
                Element(Elem.Nature, new[] { Elem.Water, Elem.Earth }, new[] { Elem.Fire }),
                Element(Elem.Earth, new[] { Elem.Fire }, new[] { Elem.Nature }, new[] { Elem.Wind }),
            };

            var statuses = root.AddComponent<StatusEffectIconDatabase>();
            statuses.standardIcon = Sprite("StatusIcon");
            // Poisoned stacks to 3 with HPChangesInNumber of -5. By its description's per-stack
            // rule, that is at most 15 HP a turn. Paralyzed has a 50 RNG chance to fail its
            // attack, and Frozen has 100. Frozen also stacks its duration up to 5 and has
            // elementImmunity against Fire. All three set passiveName and
            // FailToAttackDescriptionCondition to "" rather than leaving them unset.
            statuses.statusConditionDatabase = new List<StatusEffectIconDatabase.StatusConditionData>
            {
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = StatusEffect.Poisoned, description = "Loses 5 HP a turn per stack", icon = Sprite("Poisoned"),
                    stackable = true, maxStacks = 3, statusEffectCategory = StatusEffectIconDatabase.StatusEffectCategory.General_Status_Related, HPChangesInNumber = -5, passiveName = "", FailToAttackDescriptionCondition = "" },
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = StatusEffect.Paralyzed, description = "Slowed, may fail to move", icon = Sprite("Paralyzed"),
                    maxStacks = 1, statusEffectCategory = StatusEffectIconDatabase.StatusEffectCategory.Turn_Action_Related, RNG_Chance_To_Fail_Attacking = 50, passiveName = "", FailToAttackDescriptionCondition = "is paralyzed and cannot move!" },
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = StatusEffect.Frozen, description = "Frozen solid", icon = Sprite("Frozen"), spawnCancelIcon = true,
                    elementImmunity = true, immuneAgainstElement = Elem.Fire, durationStack = true, stackable = true, maxStacks = 5,
                    statusEffectCategory = StatusEffectIconDatabase.StatusEffectCategory.Turn_Action_Related, RNG_Chance_To_Fail_Attacking = 100, passiveName = "", FailToAttackDescriptionCondition = "is frozen solid!" },
            };

            var passives = root.AddComponent<PassiveDatabase>();
            // There is one passive for each of four ExecutionPosition values. These four names are
            // the exact strings Member puts into every team member's passiveList, so renaming one
            // here breaks the match.
            passives.passiveInfos = new List<PassiveDatabase.PassiveInfo>
            {
                new PassiveDatabase.PassiveInfo { name = "Warm Up", description = "Stretches as the turn starts.", executionPosition = PassiveDatabase.ExecutionPosition.TurnStart },
                new PassiveDatabase.PassiveInfo { name = "Battle Cry", description = "Roars before acting.", executionPosition = PassiveDatabase.ExecutionPosition.ActionBefore },
                new PassiveDatabase.PassiveInfo { name = "Thick Skin", description = "Braces when hit.", executionPosition = PassiveDatabase.ExecutionPosition.ActionReceiving },
                new PassiveDatabase.PassiveInfo { name = "Grand Entrance", description = "Shows off on entering.", executionPosition = PassiveDatabase.ExecutionPosition.WhenEnterBattleField },
            };

            // Only Tackle is given this ParticleSystem prefab as its skillGFX; every other skill
            // leaves gfx at null.
            var gfx = Prefab("SkillGFX", typeof(ParticleSystem));
            var skills = root.AddComponent<SkillsDataBase>();
            // The skill names are the strings BattleTeams lists, and each one it uses appears
            // here. Four TargetType values are covered: SelectedOne, AllEnemy, All and
            // EveryoneExceptMe. Leech Bite drains 50 percent of its damage. Venom Sting and Ice
            // Shard apply Poisoned and Frozen at triggerChance 100. Inferno costs 500 energy, far
            // above the 75 that Blaze, its only holder, starts with.
            skills.skillInfos = new List<SkillsDataBase.SkillInfo>
            {
                Skill("Tackle", Elem.Normal, 10, SkillsDataBase.TechniqueType.NormalAttack, SkillsDataBase.TargetType.SelectedOne, attack: 30, gfx: gfx),
                Skill("Flame Wave", Elem.Fire, 20, SkillsDataBase.TechniqueType.SpecialAttack, SkillsDataBase.TargetType.AllEnemy, spAttack: 20),
                Skill("Quake", Elem.Earth, 20, SkillsDataBase.TechniqueType.NormalAttack, SkillsDataBase.TargetType.All, attack: 20),
                Skill("Gale", Elem.Wind, 15, SkillsDataBase.TechniqueType.SpecialAttack, SkillsDataBase.TargetType.EveryoneExceptMe, spAttack: 15),
                Skill("Leech Bite", Elem.Nature, 10, SkillsDataBase.TechniqueType.NormalAttack, SkillsDataBase.TargetType.SelectedOne, attack: 20, hpDrain: 50),
                Skill("Venom Sting", Elem.Toxic, 10, SkillsDataBase.TechniqueType.NormalAttack, SkillsDataBase.TargetType.SelectedOne, attack: 10,
                    status: new StatusEffectInfo { statusEffect = StatusEffect.Poisoned, countAmmount = 3, triggerChance = 100, stackAmount = 1 }),
                Skill("Mend", Elem.Nature, 15, SkillsDataBase.TechniqueType.SpecialAttack, SkillsDataBase.TargetType.SelectedOne, heal: true, ai: SkillsDataBase.AITargetType.ToTeamMate),
                Skill("Ice Shard", Elem.Water, 10, SkillsDataBase.TechniqueType.SpecialAttack, SkillsDataBase.TargetType.SelectedOne, spAttack: 10,
                    status: new StatusEffectInfo { statusEffect = StatusEffect.Frozen, countAmmount = 2, triggerChance = 100, stackAmount = 1 }),
                Skill("Inferno", Elem.Fire, 500, SkillsDataBase.TechniqueType.SpecialAttack, SkillsDataBase.TargetType.SelectedOne, spAttack: 90),
            };

            // All three items are Usable. Potion is also the loot every default species drops in
            // Monster, and Antidote's cure becomes a single RemovesStatusEffects entry for
            // Poisoned.
            var items = root.AddComponent<InventoryItems>();
            items.ItemDataBase = new List<Items>
            {
                Item("Potion", "Heals 30 HP.", hp: 30),
                Item("Ether", "Restores 20 energy.", energy: 20),
                Item("Antidote", "Cures poison.", cure: StatusEffect.Poisoned),
            };

            var monsters = root.AddComponent<NBMonDatabase>();
            // The monster database refers to the same ElementDatabase and StatusEffectIconDatabase
            // components made earlier in this call, not to copies.
            monsters.elementDatabase = elements;
            monsters.statusEffectIconDatabase = statuses;
            // The multipliers are set before the species list is filled; the species entries hold
            // only base stats.
            StatMultipliers(monsters);
            // Starting from an empty list means every one of the 16 default species is added with
            // Monster's defaults.
            monsters.monsters = WithEverySpecies(new List<NBMonDatabase.MonsterInfo>());
            return root;
        }

        /// <summary>The game has one monster database: each scene's copy holds its multipliers and
        /// modifiers. Level multipliers make a level-5 stat twice its base (base + 4 x base x 0.25);
        /// a potential adds potential x 0.01 of that.</summary>
        static void StatMultipliers(NBMonDatabase db)
        {
            // Every level multiplier is 1 and every Norm_ value is 0.25. By the rule in the
            // summary, Rockbat's base HP of 40 becomes 40 + 4 x 40 x 0.25 = 80 at level 5.
            db.MaxHP = db.MaxEnergy = db.Speed = db.Attack = db.SPAttack = db.Defense = db.SPDefense = 1;
            db.Norm_MaxHP = db.Norm_MaxEnergy = db.Norm_Speed = db.Norm_Attack = db.Norm_SPAttack = db.Norm_Defense = db.Norm_SPDefense = 0.25f;
            // With 0.01 per point, a maxHpPotential of -50 takes half of that 80 away (80 - 40 =
            // 40), and -83 on Aquaturtle's 120 leaves 20.4.
            db.Potentialmodifier = 0.01f;
        }

        /// <summary>The game has one monster database: each scene's copy holds its own entries, then
        /// every other species an account, team or wild area of the example holds.</summary>
        internal static List<NBMonDatabase.MonsterInfo> WithEverySpecies(List<NBMonDatabase.MonsterInfo> own)
        {
            // The tuple order is hp, energy, speed, attack, spAttack, defense, spDefense;
            // BaseStats in the breeding scene takes defense before spAttack. A species whose
            // monsterName is already in own is skipped, so the caller's entry wins. DevLogin's
            // Pyrolynx, for example, keeps baseEXP 60 instead of 10. The list passed in is changed
            // in place.
            foreach (var (name, e1, e2, hp, energy, speed, attack, spAttack, defense, spDefense) in new[]
                     {
                         ("Firelion", Elem.Fire, Elem.Normal, 50, 50, 15, 30, 25, 15, 10),
                         ("Leafox", Elem.Nature, Elem.Normal, 45, 50, 10, 20, 20, 15, 15),
                         ("Aquaturtle", Elem.Water, Elem.Normal, 60, 40, 5, 15, 15, 15, 20),
                         ("Rockbat", Elem.Earth, Elem.Wind, 40, 40, 12, 20, 15, 10, 10),
                         ("Pyrolynx", Elem.Fire, Elem.Normal, 45, 50, 14, 25, 25, 12, 10),
                         ("Aquaphin", Elem.Water, Elem.Normal, 50, 45, 12, 20, 25, 12, 12),
                         ("Terrabun", Elem.Earth, Elem.Normal, 50, 40, 8, 20, 10, 20, 10),
                         ("Voltmoth", Elem.Wind, Elem.Normal, 40, 50, 16, 15, 25, 10, 10),
                         ("Pondi", Elem.Water, Elem.Normal, 55, 45, 8, 15, 20, 15, 15),
                         ("Cindra", Elem.Fire, Elem.Normal, 45, 50, 14, 25, 20, 12, 10),
                         ("Leafon", Elem.Nature, Elem.Normal, 45, 45, 10, 18, 18, 15, 15),
                         ("Voltik", Elem.Wind, Elem.Normal, 40, 50, 16, 18, 22, 10, 10),
                         ("Drakel", Elem.Fire, Elem.Earth, 60, 50, 12, 30, 25, 20, 15),
                         ("Pyrook", Elem.Fire, Elem.Normal, 20, 10, 8, 12, 9, 7, 6),
                         ("Aquaff", Elem.Water, Elem.Normal, 24, 12, 6, 8, 12, 9, 10),
                         ("Steamlet", Elem.Fire, Elem.Water, 18, 14, 10, 10, 11, 8, 8),
                     })
                if (!own.Exists(m => m.monsterName == name)) own.Add(Monster(name, e1, e2, hp, energy, speed, attack, spAttack, defense, spDefense));
            // The same list object that was passed in comes back, not a new one.
            return own;
        }

        /// <summary>
        /// Element copies each array into a new List. A null immune array becomes an empty list, so
        /// ineffectiveAgainstSelf is never null.
        /// </summary>
        static ElementDatabase.ElementProperties_Prototype Element(Elem element, Elem[] strong, Elem[] weak, Elem[] immune = null) => new ElementDatabase.ElementProperties_Prototype
        {
            element = element, strongAgainst = new List<Elem>(strong), weakAgainst = new List<Elem>(weak), ineffectiveAgainstSelf = new List<Elem>(immune ?? new Elem[0])
        };

        /// <summary>
        /// Skill gives every status list a new empty list unless a status is passed, so none is
        /// null. heal switches actionType to StatsRecovery and sets hp 10 and hpPercent 20;
        /// otherwise both are 0. The description is the name plus a period, the image is a sprite
        /// of the same name, and aiTargetType holds exactly one entry, ToEnemy unless ai is given.
        /// </summary>
        static SkillsDataBase.SkillInfo Skill(string name, Elem element, int energy, SkillsDataBase.TechniqueType technique, SkillsDataBase.TargetType target,
            int attack = 0, int spAttack = 0, int hpDrain = 0, StatusEffectInfo status = null, bool heal = false,
            SkillsDataBase.AITargetType ai = SkillsDataBase.AITargetType.ToEnemy, GameObject gfx = null) => new SkillsDataBase.SkillInfo
        {
            skillName = name, skillDescription = name + ".", skillImage = Sprite(name), skillGFX = gfx, skillElement = element, energyRequired = energy,
            actionType = heal ? SkillsDataBase.ActionType.StatsRecovery : SkillsDataBase.ActionType.Damage, techniqueType = technique, targetType = target,
            aiTargetType = new List<SkillsDataBase.AITargetType> { ai }, attack = attack, specialAttack = spAttack, HPDrainInPercent = hpDrain,
            hp = heal ? 10 : 0, hpPercent = heal ? 20 : 0,
            statusEffectList = status == null ? new List<StatusEffectInfo>() : new List<StatusEffectInfo> { status },
            removeStatusEffectList = new List<StatusEffectInfo>(), statusEffectListSelf = new List<StatusEffectInfo>(), removeStatusEffectListSelf = new List<StatusEffectInfo>(),
            StatusEffectDescription = ""
        };

        /// <summary>
        /// Item makes every entry Usable with a sprite named after it. A given cure becomes one
        /// StatusEffectInfo with countAmmount 1 and triggerChance 100; with no cure,
        /// RemovesStatusEffects is an empty list.
        /// </summary>
        static Items Item(string name, string info, int hp = 0, int energy = 0, StatusEffect? cure = null) => new Items
        {
            Name = name, Information = info, Type = ItemCategory.Usable, Icon = Sprite(name), HPRecovery = hp, EnergyRecover = energy,
            AddStatusEffects = new List<StatusEffectInfo>(), AddStatusEffectDescription = "",
            RemovesStatusEffects = cure == null ? new List<StatusEffectInfo>() : new List<StatusEffectInfo> { new StatusEffectInfo { statusEffect = cure.Value, countAmmount = 1, triggerChance = 100 } },
            ArtifactEffect = ""
        };

        /// <summary>
        /// Each species gets its own mesh prefab, named after it plus "Mesh", carrying an Animator
        /// with an Int "Action" parameter.
        /// </summary>
        static NBMonDatabase.MonsterInfo Monster(string name, Elem e1, Elem e2, int hp, int energy, int speed, int attack, int spAttack, int defense, int spDefense)
        {
            var mesh = Prefab(name + "Mesh");
            var animator = mesh.AddComponent<Animator>();
            animator.DeclareParameter("Action", AnimatorControllerParameterType.Int);
            // elements always holds two entries, and most species use Normal as the second. Every
            // default has baseEXP 10, drops 5 to 6 shards and 10 to 11 coins, and has a 100
            // RNGChance loot of one Potion.
            return new NBMonDatabase.MonsterInfo
            {
                monsterName = name, monsterDescription = "A wild " + name + ".", monsterSprite = Sprite(name), monsterMesh = mesh,
                elements = new List<Elem> { e1, e2 }, baseEXP = 10,
                monsterBaseStat = new NBMonDatabase.MonsterBaseStat { maxHpBase = hp, maxEnergyBase = energy, speedBase = speed, attackBase = attack, specialAttackBase = spAttack, defenseBase = defense, specialDefenseBase = spDefense },
                baseSkillAndPassive = new List<NBMonDatabase.BaseSkillAndPassive> { new NBMonDatabase.BaseSkillAndPassive { allBaseSkill = new List<string>() } },
                RealmShardsMinimumm = 5, RealmShardsMaximum = 6, RealmCoinMinimum = 10, RealmCoinMaximum = 11,
                LootLists = new List<NBMonDatabase.LootList> { new NBMonDatabase.LootList { RNGChance = 100, ItemDrop = new NBMonDatabase.LootItem { ItemName = "Potion", Quantity = 1 } } }
            };
        }

        /// <summary>A team member as the inspector (or a save) holds it; stats come from NBMonStatsCalculation.</summary>
        static NBMonDataSave Member(string owner, string nick, string monsterId, string uniqueId, int hp, int energy, params string[] skills) => new NBMonDataSave
        {
            owner = owner, nickName = nick, monsterId = monsterId, uniqueId = uniqueId, level = 5, hp = hp, energy = energy,
            setSkillByHPBoundaries = new List<NBMonDataSave.SkillByHP>(), statusEffectList = new List<StatusEffectCountGroup>(),
            skillList = new List<string>(skills), uniqueSkillList = new List<string>(), passiveList = new List<string> { "Warm Up", "Battle Cry", "Thick Skin", "Grand Entrance" },
            temporaryPassives = new List<string>(), maxHpPotential = 0, maxEnergyPotential = 0, speedPotential = 0, attackPotential = 0,
            specialAttackPotential = 0, defensePotential = 0, specialDefensePotential = 0
        };

        /// <summary>The teams of a debug start: the player's three and two wild monsters.</summary>
        static void BattleTeams(TeamManager player, TeamManager enemy)
        {
            // Each monsterId must equal a monsterName from WithEverySpecies, and each skill name
            // one from BattleDatabases. By the StatMultipliers rule, Firelion's base HP of 50
            // gives 100 at level 5, so Blaze starts 30 HP down. Fern's 90 (45 base) and Shelly's
            // 120 (60 base) are their full values.
            player.teamList = new List<NBMonDataSave>
            {
                Member("Player", "Blaze", "Firelion", "P-1", 70, 75, "Tackle", "Flame Wave", "Ice Shard", "Inferno"),
                Member("Player", "Fern", "Leafox", "P-2", 90, 75, "Leech Bite", "Venom Sting", "Mend", "Gale"),
                Member("Player", "Shelly", "Aquaturtle", "P-3", 120, 55, "Tackle", "Quake"),
            };
            // The wild two come in at full HP (TempBattleOnStartReset), one hit from fainting: their HP
            // potential takes their level-5 max HP (80 and 120) down to 40 and 20.
            enemy.teamList = new List<NBMonDataSave>
            {
                Member("", "Rocky", "Rockbat", "W-1", 40, 55, "Tackle").With(m => m.maxHpPotential = -50),
                Member("", "Wavy", "Aquaturtle", "W-2", 20, 55, "Tackle").With(m => m.maxHpPotential = -83),
            };
        }
    }
}
