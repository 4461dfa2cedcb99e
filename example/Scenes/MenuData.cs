// The NBMon menu's data assets: the prefab assets both the world scene and the menu scene point
// at (the three teams, the inventory, the player's artifacts, the key bindings, the shared
// LoadNewScene_NBMonUICanvas flags, the last music name) and the databases the menu reads, with a
// few entries each. Assets live for the whole run, as prefab assets do in a player; Reset drops
// them so a test starts from the inspector values again. The menu's scripts take the teams and the
// inventory only from fields set in the scene, so both scenes name the same objects: in a run that
// has loaded the world, the player's data the world keeps in GameManager ("Player Data"); in a
// start of the menu alone, the demo team and bag below.
using System.Collections.Generic;
using UnityEngine;
using static ElementDatabase;
using static NBMonProperties;

namespace Example
{
    /// <summary>
    /// Holds the menu's shared assets as one lazily built instance. The first read of Assets runs
    /// the constructor. The constructor takes the teams and bag the world left under GameManager,
    /// or builds the demo ones when the world's team is missing. It then always builds the player
    /// manager, key bindings, shared assets and databases.
    /// </summary>
    public sealed class MenuData
    {
        static MenuData assets;

        /// <summary>
        /// The ??= operator builds the instance on the first read only. Later reads return the same
        /// object until Reset.
        /// </summary>
        public static MenuData Assets => assets ??= new MenuData();

        /// <summary>
        /// Drops only the cached reference. Objects already handed out stay as they are, but the
        /// next read of Assets builds new ones.
        /// </summary>
        public static void Reset() => assets = null;

        /// <summary>The player's data the world keeps in GameManager (the copy of the first load; a later
        /// load's copy destroys itself), or null while no world has loaded.</summary>
        public static T PlayerData<T>(string name) where T : Component
            => EngineHost.FindAny("GameManager/Player Data/" + name)?.GetComponent<T>();

        /// <summary>
        /// These fields are readonly, so each is set once in the constructor. The teams and bag may
        /// come from the world; every other field is always built here.
        /// </summary>
        public readonly TeamManager PlayerTeam, StellaPC, BlockChainPC;
        public readonly PlayerInventoryData Inventory;
        public readonly PlayerManagerPrefab PlayerManager;
        public readonly PublicKeyboardBinding Keys;
        public readonly LoadNewScene_NBMonUICanvas SharedFlags;
        public readonly LastMusicNamePrefab LastMusic;
        public readonly NBMonDatabase Monsters;
        public readonly SkillsDataBase Skills;
        public readonly PassiveDatabase Passives;
        public readonly ElementDatabase ElementTable;
        public readonly StatusEffectIconDatabase StatusIcons;
        public readonly InventoryItems ItemTable;

        /// <summary>
        /// Creates the named prefab through SceneKit and adds one component of type T to it.
        /// </summary>
        static T Asset<T>(string name) where T : Component => SceneKit.Prefab(name).AddComponent<T>();

        MenuData()
        {
            // The four lookups go to the world's Player Data. Each yields null while no world has
            // loaded.
            PlayerTeam = PlayerData<TeamManager>("PlayerTeam");
            StellaPC = PlayerData<TeamManager>("StellaPC");
            BlockChainPC = PlayerData<TeamManager>("StellaBlockChainPC");
            Inventory = PlayerData<PlayerInventoryData>("PlayerInventory");
            // Only the player team decides. When it is missing, all four are built from the demo
            // data. When it exists, the other three keep whatever the world lookups returned.
            if (PlayerTeam == null)
            {
                PlayerTeam = Asset<TeamManager>("PlayerTeam");
                // Matches the owner the Mon helper writes into each demo member.
                PlayerTeam.Owner = "Selno";
                PlayerTeam.teamList = DemoTeam();
                StellaPC = Asset<TeamManager>("StellaPC");
                StellaPC.teamList = DemoStellaPC();
                BlockChainPC = Asset<TeamManager>("StellaBlockChainPC");
                BlockChainPC.teamList = DemoBlockChainPC();

                Inventory = Asset<PlayerInventoryData>("PlayerInventory");
                // Every slot name is an item defined below. For example, "Small Potion" has
                // quantity 3. The usable, capture and key items are in ItemDataBase, and the three
                // artifacts are in ArtifactDatabase.
                Inventory.ItemSlots = Slots(("Small Potion", 3), ("Energy Drink", 2), ("Battle Tonic", 1));
                Inventory.CaptureItemSlots = Slots(("Capture Orb", 5));
                Inventory.KeyItemSlots = Slots(("Old Map", 1));
                Inventory.ArtifactSlots = Slots(("Lucky Charm", 1), ("Power Ring", 1), ("Sun Crown", 1));
            }

            // Built whether or not the world has loaded, always with an empty artifact list.
            PlayerManager = Asset<PlayerManagerPrefab>("PlayerManagerPrefab");
            PlayerManager.playerArtifacts = new List<string>();

            Keys = Asset<PublicKeyboardBinding>("PublicKeyboardBinding");
            // Binds I, Q and Tab to the NBMon, quest and main menu keys.
            Keys.NBMonMenuKey = KeyCode.I;
            Keys.QuestMenuKey = KeyCode.Q;
            Keys.MainMenuKey = KeyCode.Tab;

            // The same project assets the world's builder names (SceneKit.Asset).
            SharedFlags = SceneKit.Asset("LoadNewScene_NBMonUICanvas", go => go.AddComponent<LoadNewScene_NBMonUICanvas>()).GetComponent<LoadNewScene_NBMonUICanvas>();
            LastMusic = SceneKit.Asset("LastMusicNamePrefab", go =>
            {
                var m = go.AddComponent<LastMusicNamePrefab>();
                // The chained assignment starts both the current and the last music name as
                // "Pondry Hills".
                m.CurrentMusicName = m.LastMusicName = "Pondry Hills";
            }).GetComponent<LastMusicNamePrefab>();

            Skills = Asset<SkillsDataBase>("SkillsDataBase");
            // The Skill helper derives each skill's action and technique type. Tackle (20, 0)
            // becomes a Damage NormalAttack, Ember (0, 35) a Damage SpecialAttack, and Heal Pulse
            // (0, 0) a StatsRecovery.
            Skills.skillInfos = new List<SkillsDataBase.SkillInfo>
            {
                Skill("Splash", "Throws a splash of water.", Elements.Water, 5, 30, 0),
                Skill("Tidal Wave", "A wave crashes on every foe.", Elements.Water, 15, 0, 55),
                Skill("Heal Pulse", "Restores 30 HP to an ally.", Elements.Nature, 10, 0, 0),
                Skill("Tackle", "A full-body charge.", Elements.Normal, 2, 20, 0),
                Skill("Ember", "A small flame.", Elements.Fire, 6, 0, 35),
                Skill("Flame Burst", "A bursting flame that scorches.", Elements.Fire, 18, 0, 60),
                Skill("Vine Whip", "Strikes with a vine.", Elements.Nature, 6, 35, 0),
                Skill("Spark", "An electric jolt.", Elements.Electric, 5, 0, 30),
            };

            Monsters = Asset<NBMonDatabase>("NBMonDatabase");
            // The five species are passed through Scenes.WithEverySpecies, and its result is
            // stored. Each species names its base skills from the skill table above.
            Monsters.monsters = Scenes.WithEverySpecies(new List<NBMonDatabase.MonsterInfo>
            {
                Species("Pondi", "A calm pond dweller that keeps water in its cheeks.", NBMonDatabase.NBMonTierType.Origin, Elements.Water, Elements.Null, "Splash", "Tidal Wave", "Heal Pulse", "Tackle"),
                Species("Cindra", "A hot-tempered lizard whose tail never goes out.", NBMonDatabase.NBMonTierType.Hybrid, Elements.Fire, Elements.Brawler, "Ember", "Tackle"),
                Species("Leafon", "It naps in the sun and grows a leaf each day.", NBMonDatabase.NBMonTierType.Wild, Elements.Nature, Elements.Null, "Vine Whip", "Tackle", "Heal Pulse"),
                Species("Voltik", "Its fur crackles before a storm.", NBMonDatabase.NBMonTierType.Wild, Elements.Electric, Elements.Wind, "Spark", "Tackle"),
                Species("Drakel", "A scaled drake of the old volcano.", NBMonDatabase.NBMonTierType.Hybrid, Elements.Reptile, Elements.Fire, "Ember", "Flame Burst"),
            });

            Passives = Asset<PassiveDatabase>("PassiveDatabase");
            // These are the passives the demo members list, for example "Water Veil" and "Thick
            // Skin" on Bubbles.
            Passives.passiveInfos = new List<PassiveDatabase.PassiveInfo>
            {
                new PassiveDatabase.PassiveInfo { name = "Water Veil", description = "Takes less damage from Fire skills." },
                new PassiveDatabase.PassiveInfo { name = "Thick Skin", description = "Defense rises when HP is low." },
                new PassiveDatabase.PassiveInfo { name = "Quick Feet", description = "Speed rises after a critical hit." },
            };

            ElementTable = Asset<ElementDatabase>("ElementDatabase");
            // The live element table is left as an empty list.
            ElementTable.elementPropDatabase = new List<ElementProperties>();

            StatusIcons = Asset<StatusEffectIconDatabase>("StatusEffectIconDatabase");
            // Holds the standard icon plus one row: the Poisoned icon, which matches the one
            // effect a demo member carries.
            StatusIcons.standardIcon = SceneKit.Sprite("StatusIcon");
            StatusIcons.statusConditionDatabase = new List<StatusEffectIconDatabase.StatusConditionData>
            {
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = StatusEffect.Poisoned, icon = SceneKit.Sprite("Poisoned") },
            };

            ItemTable = Asset<InventoryItems>("InventoryItems");
            // Each row goes through the Item helper, which creates both status lists before its
            // setup action runs; that is why Small Potion can add to RemovesStatusEffects. Basic
            // Ball and Great Ball share the Ball setup.
            ItemTable.ItemDataBase = new List<Items>
            {
                Item("Small Potion", "Restores 30 HP and cures poison.", ItemCategory.Usable, i => { i.HPRecovery = 30; i.RemovesStatusEffects.Add(new StatusEffectInfo { statusEffect = StatusEffect.Poisoned }); }),
                Item("Energy Drink", "Restores half of the energy.", ItemCategory.Usable, i => i.EnergyRecover_Percentage = 50),
                Item("Battle Tonic", "Restores 50 HP. Only works in battle.", ItemCategory.Usable, i => { i.HPRecovery = 50; i.ConsumableType = ConsumableType.BattleOnly; }),
                Item("Capture Orb", "Throw it at a weakened wild NBMon.", ItemCategory.Capture, i => { i.CaptureItemType = CaptureItemType.NBMonCaptureItem; i.CaptureRate = 0.5f; }),
                Item("Old Map", "A map of the island, worn at the folds.", ItemCategory.Key, i => { }),
                // The world's items (the bag the world and the cloud hold).
                Item("Potion", "Restores 20 HP.", ItemCategory.Usable, i => i.HPRecovery = 20),
                Item("Super Potion", "Restores 60 HP.", ItemCategory.Usable, i => i.HPRecovery = 60),
                Item("Basic Ball", "A plain ball for catching wild NBMons.", ItemCategory.Capture, Ball),
                Item("Great Ball", "A ball that catches more often.", ItemCategory.Capture, Ball),
                Item("Realm Key", "Opens a realm's gate.", ItemCategory.Key, i => { }),
            };
            // Artifacts are a separate list. All three are shared items, with tiers C, B and A.
            ItemTable.ArtifactDatabase = new List<Items>
            {
                Item("Lucky Charm", "Raises the critical rate of the team.", ItemCategory.Artifacts, i => { i.ArtifactTier = ArtifactTier.C; i.ArtifactType = ArtifactType.Shared_Item; }),
                Item("Power Ring", "Raises the attack of the team.", ItemCategory.Artifacts, i => { i.ArtifactTier = ArtifactTier.B; i.ArtifactType = ArtifactType.Shared_Item; }),
                Item("Sun Crown", "Raises every stat of the team.", ItemCategory.Artifacts, i => { i.ArtifactTier = ArtifactTier.A; i.ArtifactType = ArtifactType.Shared_Item; }),
            };
        }

        /// <summary>The demo player's team and Stella PC lists: the menu's own when it starts alone,
        /// and the cloud save of the test account PlayFabLogin_SelnoRia signs in to (Accounts).</summary>
        public static List<NBMonDataSave> DemoTeam() => new List<NBMonDataSave>
        {
            Mon("Bubbles", "Pondi", "Demo-0001", Gender.Male, 12, 70, 120, 40, 40, new[] { "Splash", "Tackle" }, new[] { "Spark" }, new[] { "Water Veil", "Thick Skin" }, poisoned: true),
            Mon("Blaze", "Cindra", "Demo-0002", Gender.Female, 9, 95, 95, 10, 60, new[] { "Ember", "Tackle", "Flame Burst" }, new[] { "Flame Burst" }, new[] { "Quick Feet" }, mutated: true),
            Mon("Sprout", "Leafon", "Wild-0003", Gender.Female, 5, 50, 50, 30, 30, new[] { "Vine Whip" }, new string[0], new[] { "Thick Skin" }),
            Mon("Zap", "Voltik", "Wild-0004", Gender.Male, 7, 44, 44, 35, 35, new[] { "Spark", "Tackle" }, new string[0], new string[0]),
        };

        /// <summary>
        /// Built with the same Mon helper as the team, so these members are owned by "Selno" too.
        /// </summary>
        public static List<NBMonDataSave> DemoStellaPC() => new List<NBMonDataSave>
        {
            Mon("Fern", "Leafon", "Wild-0005", Gender.Male, 4, 40, 40, 25, 25, new[] { "Vine Whip" }, new string[0], new string[0]),
            Mon("Ashy", "Cindra", "Demo-0006", Gender.Female, 6, 61, 61, 33, 33, new[] { "Ember" }, new string[0], new string[0]),
        };

        /// <summary>
        /// Holds a single level-15 Drakel.
        /// </summary>
        public static List<NBMonDataSave> DemoBlockChainPC() => new List<NBMonDataSave>
        {
            Mon("Scales", "Drakel", "0x7a1f-0007", Gender.Male, 15, 150, 150, 70, 70, new[] { "Ember", "Flame Burst" }, new string[0], new[] { "Thick Skin" }),
        };

        /// <summary>
        /// Values derive from level. currentExp is level × 30, nextLevelExpRequired is level × 100,
        /// and each of the five stats adds level to a fixed base. For Bubbles at level 12 that
        /// gives 360 of 1200 EXP, speed 32, attack 37, special attack 34, defense 30 and special
        /// defense 29. Potentials and efforts are the same for every member. The arrays are copied
        /// into new lists.
        /// </summary>
        static NBMonDataSave Mon(string nickName, string species, string uniqueId, Gender gender, int level, int hp, int maxHp, int energy, int maxEnergy,
            string[] skills, string[] uniqueSkills, string[] passives, bool poisoned = false, bool mutated = false)
            => new NBMonDataSave
            {
                owner = "Selno", nickName = nickName, monsterId = species, uniqueId = uniqueId, gender = gender, level = level,
                currentExp = level * 30, nextLevelExpRequired = level * 100, hp = hp, maxHp = maxHp, energy = energy, maxEnergy = maxEnergy,
                speed = 20 + level, attack = 25 + level, specialAttack = 22 + level, defense = 18 + level, specialDefense = 17 + level,
                maxHpPotential = 41, maxEnergyPotential = 37, speedPotential = 28, attackPotential = 45, specialAttackPotential = 33, defensePotential = 30, specialDefensePotential = 26,
                maxHpEffort = 12, attackEffort = 8, speedEffort = 4,
                MutationAcquired = mutated,
                skillList = new List<string>(skills), uniqueSkillList = new List<string>(uniqueSkills), passiveList = new List<string>(passives),
                statusEffectList = poisoned ? new List<StatusEffectCountGroup> { new StatusEffectCountGroup(StatusEffect.Poisoned, 3, 1) } : new List<StatusEffectCountGroup>(),
                setSkillByHPBoundaries = new List<NBMonDataSave.SkillByHP>(), temporaryPassives = new List<string>(),
            };

        /// <summary>
        /// Builds one slot per pair, in the order given. No pairs gives an empty list.
        /// </summary>
        static List<PlayerItemSlotsData> Slots(params (string name, int quantity)[] slots)
        {
            var list = new List<PlayerItemSlotsData>();
            foreach (var (name, quantity) in slots) list.Add(new PlayerItemSlotsData { ItemName = name, Quantity = quantity });
            return list;
        }

        /// <summary>
        /// The action type is Damage when attack plus special attack is above 0, and StatsRecovery
        /// otherwise. The technique is NormalAttack only when attack is above 0, so a skill with
        /// neither value, such as Heal Pulse, is recorded as SpecialAttack. The image is the sprite
        /// named after the skill.
        /// </summary>
        static SkillsDataBase.SkillInfo Skill(string name, string description, Elements element, int energy, int attack, int specialAttack)
            => new SkillsDataBase.SkillInfo
            {
                skillName = name, skillDescription = description, skillImage = SceneKit.Sprite(name), skillElement = element, energyRequired = energy,
                attack = attack, specialAttack = specialAttack,
                actionType = attack + specialAttack > 0 ? SkillsDataBase.ActionType.Damage : SkillsDataBase.ActionType.StatsRecovery,
                techniqueType = attack > 0 ? SkillsDataBase.TechniqueType.NormalAttack : SkillsDataBase.TechniqueType.SpecialAttack,
            };

        /// <summary>
        /// Each species gets a mesh prefab named after it plus "Mesh" (for Pondi, "PondiMesh")
        /// carrying an Animator. Its elements list always holds two entries, with Null filling the
        /// second for a single-element species. All base skills go into one BaseSkillAndPassive
        /// entry.
        /// </summary>
        static NBMonDatabase.MonsterInfo Species(string name, string description, NBMonDatabase.NBMonTierType tier, Elements first, Elements second, params string[] skills)
        {
            // The model the menu shows, with its animator.
            var mesh = SceneKit.Prefab(name + "Mesh");
            mesh.AddComponent<Animator>();
            return new NBMonDatabase.MonsterInfo
            {
                monsterName = name, monsterDescription = description, monsterSprite = SceneKit.Sprite(name), monsterMesh = mesh,
                elements = new List<Elements> { first, second }, Tier = tier,
                baseSkillAndPassive = new List<NBMonDatabase.BaseSkillAndPassive> { new NBMonDatabase.BaseSkillAndPassive { allBaseSkill = new List<string>(skills) } },
            };
        }

        /// <summary>The world's balls catch, the great ball more often (the world's item database and this one).</summary>
        public static void Ball(Items item)
        {
            item.CaptureItemType = CaptureItemType.NBMonCaptureItem;
            // The rate is chosen by name, so Name must already be set, which the Item helper does.
            // "Great Ball" gets 0.6, and any other name, such as "Basic Ball", gets 0.3.
            item.CaptureRate = item.Name == "Great Ball" ? 0.6f : 0.3f;
        }

        static Items Item(string name, string information, ItemCategory type, System.Action<Items> setup)
        {
            // Name, icon and both status lists are set before the setup action runs, so a setup
            // may read the name or add to either list.
            var item = new Items { Name = name, Information = information, Type = type, Icon = SceneKit.Sprite(name), RemovesStatusEffects = new List<StatusEffectInfo>(), AddStatusEffects = new List<StatusEffectInfo>() };
            setup(item);
            return item;
        }
    }
}
