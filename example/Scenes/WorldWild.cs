// The world scene's wild creatures (N1–N7): the tall grass (a wild area with its encounter parties),
// the spawner manager and three spawners with their creature prefabs (Leafox: timid, flees;
// Firelion: aggressive, alerts and shoots; Rockbat: a boss), each with its behaviour tree, model
// animator (states and animation events) and colliders; the capture ball, the catch card and the
// wild-monster database with its quest components; a trainer with an NPC battle trigger; and the
// player's wild parts (encounter and sneaking triggers, battle colliders, detection range, energy
// bar, aim reticle, throwables, companion call).
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime.Tasks.Movement.AstarPathfindingProject;
using Calcatz.WorldSpaceCanvasUI.Templates;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.ThirdPersonController.Items;
using Pathfinding;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void WildArea()
        {
            // One wild-monster database asset is built here and shared by the grass stats, the
            // catch card and every creature prefab below.
            var db = WildMonsterDatabase();
            // The enemy side a battle takes (the touched creature's or the trainer's team, or a grass
            // party), kept with the mock references the battle scene reads.
            Add<TeamManager>("GameManager/MockReferenceManager/Enemy", t =>
            {
                t.Owner = "Wild";
                t.teamList = new List<NBMonDataSave>();
                t.monsterTemplate = BattleMonsterTemplate();
            });
            // The PlayerManagerPrefab joins the TeamManager added just above on the same object.
            // Its teamManager is read with GetComponent, so the TeamManager has to be added first.
            Add<PlayerManagerPrefab>("GameManager/MockReferenceManager/Enemy", p => { p.playerId = "Wild"; p.teamManager = p.GetComponent<TeamManager>(); });
            // The enemy is fetched back through WildKept rather than taken from Add. Every
            // reference below therefore points at whichever copy EngineHost.FindAny returns for
            // that path.
            var enemy = WildEnemyTeam();

            // The kept managers this scene's objects refer to (on a reload, the ones from the first load).
            var mock = WildKept<MockReferenceManager>("GameManager/MockReferenceManager");
            // The mock manager gets three handles on the one enemy object: the GameObject, its
            // TeamManager and its PlayerManagerPrefab.
            mock.enemyPlayerGameobject = enemy.gameObject;
            mock.enemyPlayerTeam = enemy;
            mock.enemyPlayer = enemy.GetComponent<PlayerManagerPrefab>();
            var music = Obj("GameManager/Music Manager").GetComponent<MusicManager>();
            // These names are looked up elsewhere in this scene. "Wild Encounter" is the player's
            // detection music, and "Fire Charge" and "Fire Shot" are the creatures' charging and
            // attack sounds.
            music.musicDatas.AddRange(Sounds(("Wild Encounter", 60f)));
            music.sfxDatas.AddRange(Sounds(("Cube Effect 1", 0.5f), ("Cube Captured", 1f), ("Fire Charge", 0.5f), ("Fire Shot", 0.5f)));
            // The slot names must match the item database entries (Capture Cube, Sweet Berry, Sour
            // Berry); the player starts with 8, 3 and 3. Assigning a new list replaces any slots
            // already there.
            Obj("GameManager/Player Data/PlayerInventory").GetComponent<PlayerInventoryData>().CaptureItemSlots = new List<PlayerItemSlotsData>
            {
                new PlayerItemSlotsData { ItemName = "Capture Cube", Quantity = 8 },
                new PlayerItemSlotsData { ItemName = "Sweet Berry", Quantity = 3 },
                new PlayerItemSlotsData { ItemName = "Sour Berry", Quantity = 3 },
            };
            var team = WildKept<TeamManager>("GameManager/Player Data/PlayerTeam");
            var storage = WildKept<TeamManager>("GameManager/Player Data/StellaPC");
            var player = PlayerPrefab();
            // The capture pickup gets both the team and the StellaPC storage from the kept Player
            // Data.
            player.GetComponent<PlayerCapturePickup>().thisPlayerInformation = team;
            player.GetComponent<PlayerCapturePickup>().stellaPlayerInformation = storage;
            // Passing true lets GetComponentInChildren find the realm inventory canvas even on an
            // inactive child.
            player.GetComponentInChildren<RealmInventoryCanvas>(true).playerInventory = WildKept<PlayerInventoryData>("GameManager/Player Data/PlayerInventory");

            // The tall grass: steps here start random encounters, and a crouching player sneaks.
            var grass = Obj("Tall Grass");
            grass.tag = "WildArea";
            // With unit scale, the 12×4×20 box centred at (-14, 0, -10) covers x from -20 to -8
            // and z from -20 to 0.
            grass.transform.position = new Vector3(-14, 0, -10);
            grass.AddComponent<BoxCollider>().size = new Vector3(12, 4, 20);
            // The box is a trigger, so the player walks through the grass and raises trigger
            // events instead of colliding.
            grass.GetComponent<BoxCollider>().isTrigger = true;
            Add<WildAreaTriggerInfo>("Tall Grass", w =>
            {
                w.nameLocation = "Pondry Hills Grass";
                w.EnemyInformation = enemy.gameObject;
                // There are two grass parties: a Leafox pair at levels 3 and 4, and a single
                // Rockbat at level 5. WildParty puts each one on its own TeamManager under Tall
                // Grass/Parties.
                w.WildNBMonEncounterParties = new List<TeamManager>
                {
                    WildParty("Tall Grass/Parties/Leafox Pair", WildMember("Leafox", 3), WildMember("Leafox", 4)),
                    WildParty("Tall Grass/Parties/Rockbat", WildMember("Rockbat", 5)),
                };
            });
            // The grass stats calculation targets the shared enemy object, not the grass itself.
            Add<NBMonStatsCalculation>("Tall Grass", s =>
            {
                s.TargetNBMonInformation = enemy.gameObject;
                s.MonsterDataBase = db;
                s.EXPTableGeneratorPrefab = WildExpTable();
            });

            // Spawners: each fills its spawn points when the area is entered, then tops up on its timer
            // while the manager's cap allows.
            Obj("Firelion Lookout").transform.position = new Vector3(20, 0, -20);
            var parent = Obj("Wild NBMons");
            // Resistance is 0 for Leafox, 1 for Firelion and 0.5 for Rockbat. Leafox takes the
            // Sweet Berry and the other two take the Sour Berry.
            var leafox = WildCreature("Leafox", db, new[] { "Sweet Berry" }, resistance: 0f);
            var firelion = WildCreature("Firelion", db, new[] { "Sour Berry" }, resistance: 1f, aggressive: true);
            var rockbat = WildCreature("Rockbat", db, new[] { "Sour Berry" }, resistance: 0.5f, boss: true);
            // The Leafox spawner's timer is 5, against 600 for the other two; each spawner has one
            // spawn point at the given world position.
            WildSpawner("Leafox", leafox, parent, 5f, new Vector3(-3, 0, -10));
            WildSpawner("Firelion", firelion, parent, 600f, new Vector3(9, 0, -12));
            WildSpawner("Rockbat", rockbat, parent, 600f, new Vector3(3, 0, -22));
            Add<NBMonSpawnerManager>("NBMon Spawner Manager", m =>
            {
                // The cap is 3, with three spawners of one spawn point each.
                m.MaximumWildNBMonSpawned = 3;
                m.NBMonTimeDurability = 150f; // outlasts a capture run (wild-capture.txt): no hit creature times out mid-capture
            });

            // The catch card and the wild-monster list captures look up, with the quest components a
            // capture hands its monster's quest data to.
            var card = Add<CanvasGroup>("NBMonCatchedCanvas/Card", g => g.alpha = 0);
            Add<NBMonCatchCanvas>("NBMonCatchedCanvas", c =>
            {
                c.CapturedNBMonCanvas = card;
                c.NBMon2DImage = Add<Image>("NBMonCatchedCanvas/Card/Picture");
                Label("NBMonCatchedCanvas/Card/Title", "Caught!");
                c.NameText = Label("NBMonCatchedCanvas/Card/Name");
                c.LevelText = Label("NBMonCatchedCanvas/Card/Level");
                // These fields are set by name through SceneKit.Set, with TimeForShow at 3 and
                // LerpTimeDuration at 0.5.
                SceneKit.Set(c, "NBMonDatabase", db);
                SceneKit.Set(c, "TimeForShow", 3f);
                SceneKit.Set(c, "LerpTimeDuration", 0.5f);
                SceneKit.Set(c, "DefaultPosition", Obj("NBMonCatchedCanvas/Default Position").transform);
                SceneKit.Set(c, "FinishPosition", Obj("NBMonCatchedCanvas/Finish Position").transform);
            });
            // A Transform is a reference, so positioning it after handing it to the card still
            // moves the one the card holds.
            Obj("NBMonCatchedCanvas/Default Position").transform.localPosition = new Vector3(0, -300, 0);
            card.transform.localPosition = new Vector3(0, -300, 0);
            Add<WildNBMon_Database>("WildNBMon_Database", d =>
            {
                // The list holds the same three prefabs the spawners use.
                d.WildNBMonList = new[] { leafox, firelion, rockbat };
                // It is added disabled and set to count on Disable, the same setup each creature
                // prefab carries.
                d.IncrementOnDestroy = Add<IncrementOnDestroy>("WildNBMon_Database", i => { i.enabled = false; i.incrementOn = IncrementOnDestroy.IncrementOn.Disable; });
                // When this trigger runs, its Lua sets the quest "Catch a Leafox" to success.
                d.DialogueSystemTrigger = Add<DialogueSystemTrigger>("WildNBMon_Database", t => t.luaCode = "SetQuestState(\"Catch a Leafox\", \"success\")");
                d.QuestManagerInScene = Obj("QuestManager").GetComponent<QuestManager>();
            });

            // A trainer whose dialogue starts an NPC battle.
            Add<TeamManager>("Trainer", t =>
            {
                t.Owner = "Trainer Mira";
                // The chained assignment sets both isNPC and isHuman to true.
                t.isNPC = t.isHuman = true;
                t.MusicName = "Trainer Battle";
                t.Environment = "Beach";
                t.BattleTurnLimit = 20;
                // The members' owner is the trainer's name, which gives unique ids such as
                // "Trainer Mira-Firelion-6".
                t.teamList = new List<NBMonDataSave> { WildMember("Firelion", 6, t.Owner), WildMember("Leafox", 5, t.Owner) };
            });
            Add<NPCBattleTrigger>("Trainer", n =>
            {
                // The battle trigger is looked up on the scene's "BattleTrigger" object, and the
                // trainer's own TeamManager, added just above, is the team it uses.
                n.ThisNPCBattleTrigger = Obj("BattleTrigger").GetComponent<BattleTrigger>();
                n.ThisNPCTeam = n.GetComponent<TeamManager>();
                n.EnemyInformation = enemy;
                n.NPCBattleIndex = 2;
            }).transform.position = new Vector3(30, 0, 20);
        }

        static partial void PlayerWildParts(GameObject player)
        {
            var locomotion = player.GetComponent<UltimateCharacterLocomotion>();
            // This replaces the whole item-ability array with one Aim ability on the right mouse
            // button (KeyCode.Mouse1).
            locomotion.ItemAbilities = new ItemAbility[] { new ItemAbility { State = "Aim", InputKey = KeyCode.Mouse1 } };
            // The new Animator is kept for the realm inventory further down.
            var animator = player.AddComponent<Animator>();
            player.AddComponent<PlayerWildTriggerCollider>();
            var sneaking = player.AddComponent<AbilityBridgeSneaking>();
            // The sneaking bridge and the detection manager each get their volume data from a
            // separate VolumeData call.
            sneaking.BGMSFXVolumeData = VolumeData();
            // The trigger manager needs the sneaking bridge created just above.
            player.AddComponent<PlayerTriggerManager>().abilityBridgeSneaking = sneaking;
            // Transform.Find returns null when no child has that path, so this call and the other
            // Find calls throw on a player without these children.
            player.transform.Find("Colliders/Capsule").tag = "Player Collider";

            // Where a creature touches the player decides who has the advantage.
            var battleColliders = player.transform.Find("BattleColliders").gameObject;
            // Local z is forward: the front box sits 0.8 ahead of the player's origin and the back
            // box 0.8 behind, both 1 up.
            foreach (var (name, z) in new[] { ("PlayerFrontCollider", 0.8f), ("PlayerBackCollider", -0.8f) })
            {
                var side = Child(battleColliders, name);
                side.transform.localPosition = new Vector3(0, 1, z);
                side.AddComponent<BoxCollider>().isTrigger = true;
            }

            var hud = player.transform.Find("Canvas & System/Normal UI Canvas").gameObject;
            var detection = Child(player, "Detection");
            // The detection trigger reaches 12 units, beyond the 10-unit view distance a
            // creature's sight check uses.
            detection.AddComponent<SphereCollider>().radius = 12;
            detection.GetComponent<SphereCollider>().isTrigger = true;
            var detectionHud = Child(hud, "Detection");
            var d = detection.AddComponent<PlayerDetectionManager>();
            d.VisibilityUI = Child(detectionHud, "Eye");
            // The eye and the warning each carry their own Animator, and the warning text is a
            // single "!".
            d.VisibilityUI.AddComponent<Animator>();
            d.TextUI = Child(detectionHud, "Warning");
            d.TextUI.AddComponent<Animator>();
            d.TextUI.AddComponent<TextMeshProUGUI>().text = "!";
            d.lastMusicNamePrefab = LastMusic();
            // The same name is added to the music manager's list in WildArea.
            d.DetectedNBMonMusic = "Wild Encounter";
            d.BGMSFXVolumeData = VolumeData();

            var bar = Child(hud, "Energy Bar");
            // Once this AbilityEnergyBridge exists under the player, PlayerScreenParts finds it
            // and skips building its own energy bar.
            var energy = bar.AddComponent<AbilityEnergyBridge>();
            energy.player = player;
            energy.PlayerManagerPrefab = player.GetComponent<PlayerManagerPrefab>();
            energy.simpleSprite = Sprite("Energy_Normal");
            energy.rechargingSprite = Sprite("Energy_Recharging");
            energy.waterSprite = Sprite("Energy_Water");
            energy.barPlacement = Child(bar, "Fill").AddComponent<Image>();
            // The fill starts on the normal sprite, and the bar's CanvasGroup starts at alpha 0.
            energy.barPlacement.sprite = energy.simpleSprite;
            energy.displayUI = bar.AddComponent<ProgressBar>();
            energy.displayUI.canvasGroup = bar.AddComponent<CanvasGroup>();
            energy.displayUI.canvasGroup.alpha = 0;

            var reticle = Child(hud, "Aim Reticle");
            var aim = reticle.AddComponent<CustomAimScript>();
            aim.PlayerGameObject = player;
            aim.ThisCanvasGroup = reticle.AddComponent<CanvasGroup>();
            // The reticle starts invisible, with an appear/disappear rate of 0.1.
            aim.ThisCanvasGroup.alpha = 0;
            aim.AppearDisappearRate = 0.1f;

            // The throwables the realm inventory selects (Q/E) and the throw uses.
            var thrower = Child(Child(player, "Items"), "Throwable");
            var grenade = thrower.AddComponent<GrenadeItem>();
            grenade.ThrownObject = WildThrowable();
            var throwFrom = Child(thrower, "Throw Location");
            throwFrom.transform.localPosition = new Vector3(0, 0, 1.5f);
            thrower.AddComponent<ThirdPersonGrenadeItemProperties>().ThrowLocation = throwFrom.transform;
            var inventory = Child(hud, "Realm Inventory").AddComponent<RealmInventoryCanvas>();
            inventory.RealmInventoryCanvasObject = inventory.gameObject.AddComponent<CanvasGroup>();
            inventory.PlayerAnimator = animator;
            inventory.inventoryDatabase = WildItems();
            // The grenade item is the throw the inventory triggers; its ThrownObject is the shared
            // thrown-ball prefab.
            inventory.throwDummy = grenade;
            inventory.CharacterController = player;
            inventory.throwableName = Child(inventory.gameObject, "Name").AddComponent<TextMeshProUGUI>();
            inventory.selectedItemQuantity = Child(inventory.gameObject, "Quantity").AddComponent<TextMeshProUGUI>();
            inventory.previousItemImage = Child(inventory.gameObject, "Previous").AddComponent<Image>();
            inventory.currentItemImage = Child(inventory.gameObject, "Current").AddComponent<Image>();
            inventory.nextItemImage = Child(inventory.gameObject, "Next").AddComponent<Image>();
            // The fade values are: faded items at 0.3, unfaded at 1, with a lerp time of 0.3.
            SceneKit.Set(inventory, "LerpTimeDuration", 0.3f);
            SceneKit.Set(inventory, "AlphaValueUnFade", 1f);
            SceneKit.Set(inventory, "AlphaValueFade", 0.3f);
            // The pickup is added here with no references; WildArea sets its team and storage on
            // the player that PlayerPrefab returns.
            player.AddComponent<PlayerCapturePickup>();
            player.AddComponent<CallPlayerNBMon>().PlayerNBMonPrefab = WildCompanion();
        }

        /// <summary>A kept manager's component: on a reload, the one the first load kept.</summary>
        static T WildKept<T>(string path) => EngineHost.FindAny(path).GetComponent<T>();

        /// <summary>
        /// The builder adds the database and its three species, and the call then reads the
        /// component back from the returned object.
        /// </summary>
        static NBMonDatabase WildMonsterDatabase() => Asset("Wild NBMon Database", go =>
        {
            var db = go.AddComponent<NBMonDatabase>();
            StatMultipliers(db);
            db.monsters = WithEverySpecies(new List<NBMonDatabase.MonsterInfo>
            {
                WildSpecies("Leafox", 45, 50, 10, 20, 20, 15, 15),
                WildSpecies("Firelion", 50, 50, 15, 30, 25, 15, 10),
                WildSpecies("Rockbat", 40, 40, 12, 20, 15, 10, 10),
            });
        }).GetComponent<NBMonDatabase>();

        /// <summary>
        /// Stats are positional: hp, energy, speed, attack, special attack, defense, special
        /// defense. Firelion's row gives hp 50, energy 50, speed 15, attack 30, special attack 25,
        /// defense 15, special defense 10.
        /// </summary>
        static NBMonDatabase.MonsterInfo WildSpecies(string name, int hp, int energy, int speed, int attack, int spAttack, int defense, int spDefense) => new NBMonDatabase.MonsterInfo
        {
            monsterName = name, monsterDescription = "A wild " + name + ".", monsterSprite = Sprite(name), Tier = NBMonDatabase.NBMonTierType.Wild,
            monsterBaseStat = new NBMonDatabase.MonsterBaseStat { maxHpBase = hp, maxEnergyBase = energy, speedBase = speed, attackBase = attack, specialAttackBase = spAttack, defenseBase = defense, specialDefenseBase = spDefense },
        };

        static EXPTableGenerator WildExpTable() => Asset("EXPTableGenerator", go => go.AddComponent<EXPTableGenerator>()).GetComponent<EXPTableGenerator>();

        static TeamManager WildEnemyTeam() => WildKept<TeamManager>("GameManager/MockReferenceManager/Enemy");

        /// <summary>
        /// WildMember("Leafox", 3) gets the id "Wild-Leafox-3", so the Leafox pair stays distinct
        /// only through its levels. The second skill is Flame Wave for Firelion, Leech Bite for
        /// Leafox and Gale for any other species, such as Rockbat.
        /// </summary>
        static NBMonDataSave WildMember(string species, int level, string owner = "Wild") => new NBMonDataSave
        {
            owner = owner, nickName = species, monsterId = species, level = level, uniqueId = owner + "-" + species + "-" + level, // the battle finds a member by it
            setSkillByHPBoundaries = new List<NBMonDataSave.SkillByHP>(), statusEffectList = new List<NBMonProperties.StatusEffectCountGroup>(),
            skillList = new List<string> { "Tackle", species == "Firelion" ? "Flame Wave" : species == "Leafox" ? "Leech Bite" : "Gale" },
            uniqueSkillList = new List<string>(), passiveList = new List<string>(), temporaryPassives = new List<string>(),
        };

        /// <summary>
        /// Each party is its own TeamManager at the given path, holding a fresh list of the members
        /// passed in.
        /// </summary>
        static TeamManager WildParty(string path, params NBMonDataSave[] members) => Add<TeamManager>(path, t =>
        {
            t.Owner = "Wild";
            t.Environment = "Forest";
            t.MusicName = "Wild Battle";
            t.teamList = new List<NBMonDataSave>(members);
        });

        static GameObject WildEffect(string name) => Asset(name, go =>
        {
            go.AddComponent<ParticleSystem>();
            go.AddComponent<CFX_AutoDestructShuriken>();
        });

        /// <summary>
        /// Each spawner owns one prefab and one spawn point at NBMon Spawners/&lt;name&gt;/Spawn
        /// Point. The NBMonSpawners tag goes on the object of the returned spawner.
        /// </summary>
        static void WildSpawner(string name, GameObject prefab, GameObject parent, float timer, Vector3 spawnPoint)
        {
            var point = Obj("NBMon Spawners/" + name + "/Spawn Point");
            point.transform.position = spawnPoint;
            Add<WildNBMonSpawner>("NBMon Spawners/" + name, s =>
            {
                s.NBMonPrefabsToSpawn = new List<GameObject> { prefab };
                s.NBMonLocations = new List<GameObject> { point };
                s.Parent = parent;
                s.LevelRange = 4;
                s.Timer = timer;
                s.Environment = "Forest";
                s.RandomBattleDataIndex = 1;
            }).tag = "NBMonSpawners";
        }

        /// <summary>A wild creature prefab: its team, behaviour tree, model with the animator's states
        /// and animation events, battle collider, the hitbox the companion targets and its despawn range.</summary>
        static GameObject WildCreature(string name, NBMonDatabase db, string[] berries, float resistance, bool aggressive = false, bool boss = false) => Asset(name, root =>
        {
            // The root and the model's hitbox both carry the WildNBMon tag.
            root.tag = "WildNBMon";
            root.layer = 26;
            var tree = root.AddComponent<BehaviorTree>();
            var param = root.AddComponent<WildNBMonParam>();
            var script = root.AddComponent<WildNBMonScript>();
            var team = root.AddComponent<TeamManager>();
            team.Owner = "Wild";
            // Only boss creatures get the Boss Battle music, and the team starts with one level-4
            // member of the species.
            team.MusicName = boss ? "Boss Battle" : "Wild Battle";
            team.teamList = new List<NBMonDataSave> { WildMember(name, 4) };
            var stats = root.AddComponent<NBMonStatsCalculation>();
            stats.TargetNBMonInformation = root;
            stats.MonsterDataBase = db;
            stats.WildNBMonTeam = true;
            // The stats are marked as a wild team with a level range of 4, the same LevelRange the
            // spawners get.
            stats.WildNBMonLevelRange = 4;
            stats.EXPTableGeneratorPrefab = WildExpTable();
            // Both movers start still: AIPath cannot move and the NavMeshAgent's speed is 0.
            root.AddComponent<AIPath>().canMove = false;
            root.AddComponent<NavMeshAgent>().speed = 0;
            var battleCollider = root.AddComponent<SphereCollider>();
            battleCollider.radius = 1.5f;
            battleCollider.isTrigger = true;
            // The quest data a capture of this creature counts under.
            var quest = root.AddComponent<IncrementOnDestroy>();
            quest.enabled = false;
            quest.incrementOn = IncrementOnDestroy.IncrementOn.Disable;
            // For Leafox the variable is "Leafox Caught", with a maximum of 10.
            quest.variable = name + " Caught";
            quest.max = 10;
            quest.alertMessage = name + " caught for the quest";
            root.AddComponent<DialogueSystemTrigger>().condition.luaConditions = new[] { "Variable[\"" + name + "_Caught\"] >= 1" };

            var model = Child(root, "Model");
            var anim = model.AddComponent<Animator>();
            // Each state is keyed by a value of the Action integer, and the tree below picks them:
            // 0 idle, 1 on sight, 2 alert, 3 homing or fleeing, 4 at a bait, 5 caught, 6 charge
            // and shot.
            anim.DeclareParameter("Action", AnimatorControllerParameterType.Int);
            // Each event pairs a time in seconds with a name. For example, state 6 lasts 1.2 with
            // the charging particle at 0.2 and the ranged attack at 0.8.
            anim.DeclareState("Action", 0, 2f, true, (1.5f, "WildNBMonEllipsisParticle"));
            anim.DeclareState("Action", 1, 1f, true);
            anim.DeclareState("Action", 2, 1f, false, (0.1f, "WildNBMonOnAlertParticle"));
            anim.DeclareState("Action", 3, 0.6f, true);
            anim.DeclareState("Action", 4, 1f, true);
            // Caught: the clip plays out to the destroy event, whatever the other branches set meanwhile.
            anim.DeclareFinalState("Action", 5, 2f, (0.5f, "WildNBMonGotCaughtParticle"), (1.5f, "WildNBMonDestroy"));
            anim.DeclareState("Action", 6, 1.2f, false, (0.2f, "WildNBMonChargingParticle"), (0.8f, "WildNBMonRangedAttack"));
            // The model's event animator gets the same param the root carries.
            model.AddComponent<WildNBMonEventAnimator>().param = param;
            var hitbox = Child(model, "Hitbox");
            hitbox.tag = "WildNBMon";
            hitbox.AddComponent<BoxCollider>();
            // Of the three creatures only Leafox is neither aggressive nor a boss, so only it gets
            // this 50-unit despawn range.
            if (!aggressive && !boss)
            {
                var range = Child(root, "Despawn Range");
                range.AddComponent<SphereCollider>().radius = 50;
                range.GetComponent<SphereCollider>().isTrigger = true;
                range.AddComponent<DestroyObjectWhenPlayerExit>().ThisNBMonGameObject = root;
            }

            // The param gathers the capture ball, a timer of 10, the bait berries, and the
            // animator and battle collider built above.
            param.ball = WildCaptureBall();
            param.Timer = 10;
            param.berryName = berries;
            param.animator = anim;
            param.battleCollider = battleCollider;
            param.Aggressive = aggressive;
            param.Resistance = resistance;
            param.IconPrefab = Asset("Wild NBMon Icon", icon => { icon.AddComponent<SpriteRenderer>().sprite = Sprite("Icon_WildNBMon"); icon.AddComponent<MinimapIconScript>(); });
            // Three anchor children sit at (0, y, z): particles 2.5 up, the ball 0.5 up and 1.5
            // ahead, attacks 1 up and 1 ahead. Find reads them back right after, so the names have
            // to match.
            foreach (var (part, y, z) in new[] { ("Particle Position", 2.5f, 0f), ("Ball Position", 0.5f, 1.5f), ("Attack Position", 1f, 1f) })
                Child(root, part).transform.localPosition = new Vector3(0, y, z);
            param.ParticlePosition = root.transform.Find("Particle Position").gameObject;
            param.BallPosition = root.transform.Find("Ball Position").gameObject;
            param.AttackPosition = root.transform.Find("Attack Position").gameObject;
            param.AlertParticle = WildEffect("Alert FX");
            param.EllipsisParticle = WildEffect("Ellipsis FX");
            param.HitImpactParticle = WildEffect("Hit Impact FX");
            param.CaughtParticle = WildEffect("Caught FX");
            param.ChargingParticle = WildEffect("Charging FX");
            param.ProjectileAttack = WildProjectile();
            // Damage 15 and the two sound names are set on every creature, though only the
            // aggressive branch plays the charge-and-shoot state.
            param.MonsterDamage = 15;
            param.ChargingSFX = "Fire Charge";
            param.AttackSFX = "Fire Shot";
            if (aggressive) param.pathName = "Firelion Lookout";

            script.BossNBMon = boss;
            script.ThisNBMonTeam = team;
            // The script points at the kept enemy team, the one WildArea wires into the mock
            // manager.
            script.EnemyInformation = WildEnemyTeam();

            // The tree: a capture hit and the despawn check run beside the rest; then, first that
            // holds: a favourite bait, a run already under way, the player in sight, the way home, idling.
            var hit = new WildNBMon_OnHitBall { ParentObject = root, ImpactParticle = WildEffect("Ball Impact FX"), SparkParticle = WildEffect("Spark FX") };
            // The caught pose lasts its clip (2 s), out of step with the 3-second idle that would
            // otherwise reset the animator in the same frame each time.
            tree.Branches.Add(new BehaviorTree.Branch(hit, WildIdle(anim, 5, 2f)) { Parallel = true });
            // A boss gets only the capture-hit branch and a plain idle. The return ends the
            // builder before the despawn, bait, sight and homing branches are added.
            if (boss)
            {
                tree.Branches.Add(new BehaviorTree.Branch(WildIdle(anim, 0, 3f)));
                return;
            }
            // The tree's despawn distance is 60, while the Leafox despawn trigger reaches 50.
            tree.Branches.Add(new BehaviorTree.Branch(new DestroyThisNBMonWhenPlayerIsTooFar { PlayerDistanceToMakeThisNBMonDespawn = 60 }) { Parallel = true });
            // One SharedGameObject is handed to both the lure check and Seek, so the bait the
            // check stores is the target Seek walks to. Seek moves at speed 4 and stops within 1,
            // and the creature then idles in state 4 for 3.
            var bait = new SharedGameObject();
            tree.Branches.Add(new BehaviorTree.Branch(new WildNBMon_Lured_Conditional { Item = bait }, new Seek { target = bait, speed = 4, arriveDistance = 1 }, WildIdle(anim, 4, 3f)));
            // The same sight task serves as the sight branch's condition and goes inside each
            // flee.
            var see = new WildNBMon_CanSeeObject { fieldOfViewAngle = 90, viewDistance = 10, viewHeight = 3, Action = 1, ThisObjectAnimator = anim };
            if (aggressive)
            {
                // When alerted, aggressive creatures path at speed 10. On sight they first play
                // the alert pose (state 2, 1) and the charge-and-shoot (state 6, 1.2), then path.
                tree.Branches.Add(new BehaviorTree.Branch(new WildNBMon_OnAlert_Conditional(), new WildNBMon_PathToTarget { Speed = 10 }));
                tree.Branches.Add(new BehaviorTree.Branch(see, WildIdle(anim, 2, 1f), WildIdle(anim, 6, 1.2f), new WildNBMon_PathToTarget { Speed = 10 }));
            }
            else
            {
                // Timid creatures flee both when alerted and on sight.
                tree.Branches.Add(new BehaviorTree.Branch(new WildNBMon_OnAlert_Conditional(), WildFlee(see, anim)));
                tree.Branches.Add(new BehaviorTree.Branch(see, WildFlee(see, anim)));
            }
            // Homing uses speed 3 and state 3, and the last branch idles in state 0 for 3.
            tree.Branches.Add(new BehaviorTree.Branch(new WildNBMon_ReturnToSpawnPoint { Speed = 3, minDistance = 0.3f, maxDistance = 0.6f, maxDistanceFromSpawn = 4, Action = 3, ThisObjectAnimator = anim }));
            tree.Branches.Add(new BehaviorTree.Branch(WildIdle(anim, 0, 3f)));
        });

        static WildNBMon_Idle_Action WildIdle(Animator anim, int action, float seconds)
            => new WildNBMon_Idle_Action { Action = action, ThisObjectAnimator = anim, Timer = seconds };

        /// <summary>
        /// Every flee uses the same settings: speed 10, length 5, strength 1, spread 4, state 3.
        /// </summary>
        static WildNBMon_Flee WildFlee(WildNBMon_CanSeeObject see, Animator anim)
            => new WildNBMon_Flee { Speed = 10, Length = 5, Strength = 1, Spread = 4, canSeeObject = see, Action = 3, ThisObjectAnimator = anim };

        /// <summary>The capture ball a hit creature turns into; it rolls the capture and hands the monster on.</summary>
        static GameObject WildCaptureBall() => Asset("Capture Ball", go =>
        {
            go.AddComponent<SphereCollider>();
            var ball = go.AddComponent<WildNBMon_BallMonster>();
            ball.CapturedParticle = WildEffect("Captured FX");
            ball.FailedParticle = WildEffect("Break Free FX");
            // The ball reads the kept team and StellaPC storage, the same two the player's capture
            // pickup gets.
            ball.thisPlayerInformation = WildKept<TeamManager>("GameManager/Player Data/PlayerTeam");
            ball.stellaPlayerInformation = WildKept<TeamManager>("GameManager/Player Data/StellaPC");
        });

        static GameObject WildProjectile() => Asset("Fire Bolt", go =>
        {
            go.AddComponent<SphereCollider>().radius = 0.3f;
            // Gravity is off on the bolt's Rigidbody, and its travel speed is 20.
            go.AddComponent<Rigidbody>().useGravity = false;
            var bolt = go.AddComponent<WildNBMonProjectileScript>();
            bolt.travelSpeed = 20;
            bolt.ImpactParticle = WildEffect("Fire Impact FX");
        });

        /// <summary>The thrown object: its item (and so its tag and what it does on impact) comes from the
        /// realm inventory's selection when it is thrown.</summary>
        static GameObject WildThrowable() => Asset("Thrown Ball", go =>
        {
            go.tag = "NBMonCaptureItem";
            go.AddComponent<SphereCollider>().radius = 0.3f;
            go.AddComponent<Rigidbody>();
            var data = go.AddComponent<ThrowableItemData>();
            data.ThisObjectMeshRenderer = go.AddComponent<MeshRenderer>();
            data.ThisObjectMeshFilter = go.AddComponent<MeshFilter>();
            // The per-category renderer list starts empty.
            data.MeshRendererDataForEachCategory = new List<FeelThrowBallMeshRenderers>();
            data.BerryGFX = Asset("Berry GFX", gfx => gfx.AddComponent<MeshRenderer>());
            go.AddComponent<FeelThrowBallIsTrigger>().ThisBallItemData = data;
        });

        static InventoryItems WildItems() => Asset("Wild Item Database", go =>
        {
            // One lure prefab, a 10-unit trigger with a decoy, serves both berries.
            var lure = Asset("Berry Lure", l =>
            {
                var range = l.AddComponent<SphereCollider>();
                range.radius = 10;
                range.isTrigger = true;
                l.AddComponent<WildNBMon_DecoyItem>();
            });
            var items = go.AddComponent<InventoryItems>();
            // Only the Capture Cube has a capture rate, 1; each berry names the lure prefab to
            // spawn instead.
            items.ItemDataBase = new List<Items>
            {
                new Items { Name = "Capture Cube", Information = "Captures a wild NBMon.", Type = ItemCategory.Capture, CaptureItemType = CaptureItemType.NBMonCaptureItem, CaptureRate = 1f, Icon = Sprite("Capture Cube") },
                new Items { Name = "Sweet Berry", Information = "Some NBMons love it.", Type = ItemCategory.Capture, CaptureItemType = CaptureItemType.NBMonLureItem, LureItemPrefabToSpawn = lure, Icon = Sprite("Sweet Berry") },
                new Items { Name = "Sour Berry", Information = "A few NBMons love it.", Type = ItemCategory.Capture, CaptureItemType = CaptureItemType.NBMonLureItem, LureItemPrefabToSpawn = lure, Icon = Sprite("Sour Berry") },
            };
        }).GetComponent<InventoryItems>();

        /// <summary>The player's companion NBMon: it follows the player, or goes to the wild creature it was sent to.</summary>
        static GameObject WildCompanion() => Asset("Player NBMon", go =>
        {
            var agent = go.AddComponent<NavMeshAgent>();
            // The companion moves at 6, stops 1.5 from its target and has a 6-unit trigger around
            // it.
            agent.speed = 6;
            agent.stoppingDistance = 1.5f;
            var range = go.AddComponent<SphereCollider>();
            range.radius = 6;
            range.isTrigger = true;
            var param = go.AddComponent<PlayerParamForNBMon>();
            param.PlayerNBMon_Model = Child(go, "Model");
            var tree = go.AddComponent<BehaviorTree>();
            // The player-seek branch comes before the wild-seek branch; their speeds are 6 and 8,
            // and both arrive within 2.
            tree.Branches.Add(new BehaviorTree.Branch(new PlayerNBMon_Seek_Player { speed = 6, arriveDistance = 2 }));
            tree.Branches.Add(new BehaviorTree.Branch(new PlayerNBMon_Seek_WildNBMon { speed = 8, arriveDistance = 2 }));
        });
    }
}
