// The battle scene (TurnBased): the battle managers (with the trigger of the world's battle quest),
// the two spawn sides, the canvases and menus, the cutscene and camera objects and the databases.
// Entered from an encounter, it takes the teams the world's MockReferenceManager carries; loaded
// directly, it holds a debug start of its own (MockReferenceManager with both teams, the player's
// inventory and the music manager).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A private [SerializeField] as the inspector sets it.</summary>
        static void Set(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

        static MMFeedbacks Feedback(string path) => Add<MMFeedbacks>(path);

        static void TurnBased()
        {
            // The return portal loads MiniIsland asynchronously, by name.
            Add<LoadScene>("ReturnPortal", l => { l.useManualSceneName = true; l.sceneName = "MiniIsland"; l.async = true; });
            var db = BattleDatabases();
            // A MockReferenceManager carried over from the world supplies the teams; only a
            // directly loaded scene builds the debug start.
            var mock = MockReferenceManager.instances != null ? MockReferenceManager.instances : BattleDebugStart(db);

            // Managers
            var manager = Add<BattleManager>("Battle Manager");
            var go = manager.gameObject;
            manager.skillDatabase = db.GetComponent<SkillsDataBase>();
            manager.elementDatabase = db.GetComponent<ElementDatabase>();
            manager.ItemDatabase = db.GetComponent<InventoryItems>();
            manager.PlayerTeam = mock.thisPlayerGameObject;
            manager.EnemyTeam = mock.enemyPlayerGameobject;
            manager.battleAI = true;
            manager.loadFromSaveData = false;
            manager.timeToWaitForCanvas = 3f;
            // NPCIncrement, BattleQuestManager and timer are private fields, set the way the
            // inspector would.
            Set(manager, "NPCIncrement", Add<PixelCrushers.DialogueSystem.IncrementOnDestroy>("Battle Manager/NPCIncrement"));
            var quests = Add<BattleQuestManager>("Battle Manager/Quests");
            // The world's battle quest: the second Leafox defeated sends Meadow Trouble back to Mira.
            quests.QuestTriggers = new List<PixelCrushers.DialogueSystem.DialogueSystemTrigger>
            {
                Add<PixelCrushers.DialogueSystem.DialogueSystemTrigger>("Battle Manager/Quests/Meadow Trouble", t =>
                {
                    t.condition.luaConditions = new[] { "Variable[\"Leafox_Defeated\"] >= 2" };
                    t.luaCode = "SetQuestState(\"Meadow Trouble\", \"returnToNPC\")";
                }),
            };
            Set(manager, "BattleQuestManager", quests);
            go.AddComponent<BattleStateManager>();
            var turns = go.AddComponent<BattleTurnManager>();
            // "Team 1" and "Team 2" are the same strings BattleSide and PositionLogic use to tell
            // the sides apart.
            turns.TurnPlayer1 = Add<BattleTurnPlayer>("Battle Manager/TurnPlayer1", p => p.teamId = "Team 1");
            turns.TurnPlayer2 = Add<BattleTurnPlayer>("Battle Manager/TurnPlayer2", p => p.teamId = "Team 2");
            go.AddComponent<BattleTurnChoose>();
            var ai = go.AddComponent<BattleAIManager>();
            ai.skillsDatabase = manager.skillDatabase;
            var action = go.AddComponent<ActionLogic>();
            action.BattleCameraLogic = go.AddComponent<BattleCameraLogic>();
            action.CameraShakerFeedbacks = Feedback("Battle Manager/CameraShake");
            action.SpecialAttackCastingGFX = Prefab("CastingGFX", typeof(ParticleSystem));
            go.AddComponent<OrderLogic>();
            go.AddComponent<PassiveLogic>().passiveDatabase = db.GetComponent<PassiveDatabase>();
            Set(go.AddComponent<StatusEffectLogic>(), "StatusEffectDatabase", db.GetComponent<StatusEffectIconDatabase>());
            go.AddComponent<BattleAnimatorManager>();
            go.AddComponent<BattleEXPManager>();
            go.AddComponent<BattleVictoryChecker>();
            go.AddComponent<BattleMenuButton>();
            go.AddComponent<BattleMenuInputSwitchCanvas>();
            go.AddComponent<UtilityCanvas>();
            go.AddComponent<SlowMotionDebugging>();
            Set(manager, "timer", go.AddComponent<TimerBattling>());
            manager.ThisMusic = go.AddComponent<PlayThisMusic>();
            manager.ThisMusic.BattleOnly = true;
            manager.ThisMusic.BattleCameraPosition = Obj("Main Camera").transform;
            manager.MainCamera = Obj("Main Camera");
            manager.DirectorCameraObject = Obj("DirectorCamera");
            manager.TerrainSpawner = Add<SpawnEnvironment>("Terrain", t =>
            {
                t.DebugFloor = Obj("Terrain/DebugFloor");
                // "Forest" has to match the environment name the MockReferenceManager carries; the
                // debug start sets the same name.
                t.EnvironmentDatabases = new List<EnvironmentDatabase> { new EnvironmentDatabase { Environment = "Forest", EnvironmentPrefab = Inactive(Obj("Terrain/Forest")) } };
            });
            // Both volume references point at the one BeautifyShaderManager.
            manager.AzureVolume = manager.BeautifyVolume = Add<BeautifyShaderManager>("PostProcess", b =>
            {
                b.Volume = b.gameObject.AddComponent<Volume>();
                b.Volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
                b.Volume.profile.Add<Vignette>();
                b.Volume.profile.Add<WhiteBalance>();
                b.DefaultIntensityValue = 0.2f;
            });
            BeautifyVolume(); // the global volume each game scene carries (the world's post-processing resets it on load)
            var account = go.AddComponent<PlayFabAccountManager>();
            account.BattleManager = manager;
            // The inventory comes from whichever MockReferenceManager is in use, carried or debug.
            account.ThisPlayerInventory = mock.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>();
            manager.PlayFabAccountManager = account;
            // The scene's start event: the enemy team comes in at full HP (its stats are worked out on
            // wake; the battle's start draws the labels).
            var reset = Add<TempBattleOnStartReset>("Battle Manager/OnStartReset");
            UnityAction<Scene, LoadSceneMode> onStart = null;
            // onStart starts as null so the handler can refer to itself. It unsubscribes on its
            // first call, so the enemy HP reset runs once, on this scene's load.
            SceneManager.sceneLoaded += onStart = (scene, mode) => { SceneManager.sceneLoaded -= onStart; reset.ResetEnemyHP(); };

            var teams = Add<BattleTeamManager>("BattleTeamManager");
            Set(teams, "NBMonOnScreenPrefab", Prefab("NBMonOnScreen", typeof(NBMonOnScreen)));
            // The canvas is built before the sides, since each side adds its labels to the
            // canvas's BattleCanvasManager lists.
            var canvas = BattleCanvas(manager, db, mock);
            teams.SpawnLocation1 = BattleSide("Team 1", canvas, db);
            teams.SpawnLocation2 = BattleSide("Team 2", canvas, db);
            manager.TeamPositionLogics = new List<NBMonSpawnLocationPositionLogic>
            {
                PositionLogic("Team 1", teams.SpawnLocation1), PositionLogic("Team 2", teams.SpawnLocation2)
            };
            BattleCutscenes();
        }

        /// <summary>The battle scene as the editor runs it online: the developer's PlayFab account
        /// (teams in its user data, items in its inventory, the Realm Key durable: no use count) is set
        /// on PlayFabAccountManager, and the PlayFab stand-in is seeded with that account.</summary>
        static void TurnBasedOnline()
        {
            // A throwaway object holds two TeamManagers so BattleTeams can fill their lists. Only
            // those lists are used, and the object is removed at once.
            var player = new GameObject("seed").AddComponent<TeamManager>();
            var enemy = player.gameObject.AddComponent<TeamManager>();
            BattleTeams(player, enemy);
            Object.DestroyImmediate(player.gameObject);
            // The server keeps each monster's stats with it.
            foreach (var m in player.teamList.Concat(enemy.teamList)) { m.maxHp = 120; m.maxEnergy = 100; }
            var id = PlayFab.PlayFabServerState.AddAccount("dev", "dev@nbmon.test", "devpass", "Dev");
            PlayFab.PlayFabServerState.SetUserData(id, "CurrentPlayerTeam", Newtonsoft.Json.JsonConvert.SerializeObject(player.teamList));
            PlayFab.PlayFabServerState.SetUserData(id, "EnemyTeam", Newtonsoft.Json.JsonConvert.SerializeObject(enemy.teamList));
            // Items 1 to 3 stack and are used up in one use. The Realm Key has no consumable info,
            // so it stays.
            PlayFab.PlayFabServerState.SetCatalog("Items",
                new PlayFab.AdminModels.CatalogItem { ItemId = "1", DisplayName = "Potion", ItemClass = "Usable", IsStackable = true, Consumable = new PlayFab.AdminModels.CatalogItemConsumableInfo { UsageCount = 1 } },
                new PlayFab.AdminModels.CatalogItem { ItemId = "2", DisplayName = "Antidote", ItemClass = "Usable", IsStackable = true, Consumable = new PlayFab.AdminModels.CatalogItemConsumableInfo { UsageCount = 1 } },
                new PlayFab.AdminModels.CatalogItem { ItemId = "3", DisplayName = "Ball", ItemClass = "Capture", IsStackable = true, Consumable = new PlayFab.AdminModels.CatalogItemConsumableInfo { UsageCount = 1 } },
                new PlayFab.AdminModels.CatalogItem { ItemId = "4", DisplayName = "Realm Key", ItemClass = "Key" });
            // Grants are by catalog item id: 4 Potions, 1 Antidote, 2 Balls and the Realm Key.
            PlayFab.PlayFabServerState.GrantItem(id, "Items", "1", 4);
            PlayFab.PlayFabServerState.GrantItem(id, "Items", "2", 1);
            PlayFab.PlayFabServerState.GrantItem(id, "Items", "3", 2);
            PlayFab.PlayFabServerState.GrantItem(id, "Items", "4", 1);
            // The server state is seeded before the scene is built. The credentials are then set
            // on the account manager that TurnBased added.
            TurnBased();
            var account = Obj("Battle Manager").GetComponent<PlayFabAccountManager>();
            account.Email = "dev@nbmon.test";
            account.Password = "devpass";
            // The developer's button that sends a move choice to the cloud.
            var insert = Add<PlayerInsertTargetToAzure>("Canvas/InsertTarget");
            insert.ThisButton = Button("Canvas/InsertTarget", insert.SendSelectionDataToAzure);
            insert.Data = new PlayerSelectionData { CurrentMonster = "P-1", SkillSlotUsed = 0, TargetMonsterIndexLocation = "0", TargetMonsterTeam = "Team 2" };
        }

        /// <summary>
        /// The side needs at least two slots, as BattleSide builds. Each spawn point's parent is
        /// its slot object, held as a Transform for the first slot and a GameObject for the second.
        /// </summary>
        static NBMonSpawnLocationPositionLogic PositionLogic(string team, NBMonSpawnLocation side) => side.gameObject.AddComponent<NBMonSpawnLocationPositionLogic>().With(p =>
        {
            p.Team = team;
            p.ThisSpawnLocation = side;
            p.ThisTeamFirstNBMonLocation = side.SpawnLocation[0].transform.parent;
            p.ThisTeamSecondNBMonLocation = side.SpawnLocation[1].transform.parent.gameObject;
        });

        /// <summary>The debug start's carried objects: the MockReferenceManager with both teams, the
        /// stats calculation, the player's inventory and the music manager.</summary>
        static MockReferenceManager BattleDebugStart(GameObject db)
        {
            var template = MonsterTemplate(Prefab("NBMonTemplate"), db.GetComponent<NBMonDatabase>());

            var root = Obj("MockDatabase Manager");
            root.tag = "MockDatabase Manager";
            var mock = root.AddComponent<MockReferenceManager>();
            mock.monsterDatabase = db.GetComponent<NBMonDatabase>();
            mock.NoOneHasAdvantage = true;
            mock.Environment = "Forest";
            mock.thisPlayerGameObject = Obj("MockDatabase Manager/Player");
            mock.enemyPlayerGameobject = Obj("MockDatabase Manager/Enemy");
            mock.thisPlayerTeam = mock.thisPlayerGameObject.AddComponent<TeamManager>();
            mock.enemyPlayerTeam = mock.enemyPlayerGameobject.AddComponent<TeamManager>();
            BattleTeams(mock.thisPlayerTeam, mock.enemyPlayerTeam);
            mock.thisPlayerTeam.isHuman = true;
            // Both teams spawn from one template, built once.
            mock.thisPlayerTeam.monsterTemplate = mock.enemyPlayerTeam.monsterTemplate = template;
            mock.enemyPlayerTeam.MusicName = "Battle";
            // L gives ItemSlots a list before the slots are added.
            var inventory = Add<PlayerInventoryData>("MockDatabase Manager/PlayerInventory").L();
            inventory.REC = 100;
            inventory.RES = 50;
            inventory.ItemSlots.Add(new PlayerItemSlotsData { ItemName = "Potion", Quantity = 3 });
            // A slot with zero quantity stays in the list.
            inventory.ItemSlots.Add(new PlayerItemSlotsData { ItemName = "Ether", Quantity = 0 });
            inventory.ItemSlots.Add(new PlayerItemSlotsData { ItemName = "Antidote", Quantity = 2 });
            mock.thisPlayer = mock.thisPlayerGameObject.AddComponent<PlayerManagerPrefab>();
            mock.thisPlayer.playerId = "Player";
            mock.thisPlayer.teamManager = mock.thisPlayerTeam;
            mock.thisPlayer.playerInventoryData = inventory.gameObject;
            mock.enemyPlayer = mock.enemyPlayerGameobject.AddComponent<PlayerManagerPrefab>();
            mock.enemyPlayer.playerId = "Wild";
            mock.enemyPlayer.teamManager = mock.enemyPlayerTeam;
            // The world the player came from, to return to after the battle.
            root.AddComponent<BattleTransitionManager>().currentSceneName = "MiniIsland";
            root.AddComponent<PlayerManagerScene>().existingPlayer = true;
            var expTable = Add<EXPTableGenerator>("MockDatabase Manager/EXPTable");
            // One stats calculation is added per team, both on the root object.
            foreach (var team in new[] { mock.thisPlayerGameObject, mock.enemyPlayerGameobject })
                root.AddComponent<NBMonStatsCalculation>().With(s => { s.TargetNBMonInformation = team; s.MonsterDataBase = mock.monsterDatabase; s.EXPTableGeneratorPrefab = expTable; });

            BattleMusicManager("MusicManager");
            return mock;
        }

        /// <summary>The music manager a battle plays its music and button sounds through.</summary>
        static void BattleMusicManager(string path)
        {
            var music = Obj(path);
            music.tag = "MusicManager";
            var sound = music.AddComponent<MoreMountains.Tools.MMSoundManager>();
            // L gives the music and sound lists before the clips are added.
            var musicManager = music.AddComponent<MusicManager>().L();
            musicManager.ThisMMSoundChildHandler = music.AddComponent<MMSoundManagerChildHandler>();
            musicManager.MMSoundManager = sound;
            musicManager.BGMSFXVolumeData = music.AddComponent<BGMSFXVolumeData>().With(v => { v.BGMVolumeData = 1; v.SFXVolumeData = 1; });
            // Each id is the list count before the add, so it equals the clip's index: World 0,
            // Battle 1, Win 2.
            foreach (var name in new[] { "World", "Battle", "Win" })
                musicManager.musicDatas.Add(new MusicManager.MusicData { audioName = name, MusicClip = AudioClip.Create(name, 60f), id = musicManager.musicDatas.Count });
            foreach (var name in new[] { "Button 1", "Button 2", "Button 3" })
                musicManager.sfxDatas.Add(new MusicManager.MusicData { audioName = name, MusicClip = AudioClip.Create(name, 0.1f) });
            // The world track is current at start.
            musicManager.currentMusic = musicManager.musicDatas[0];
        }

        /// <summary>The monster template a team's members are spawned from in battle.</summary>
        static GameObject MonsterTemplate(GameObject template, NBMonDatabase db)
        {
            var bridge = template.AddComponent<NBMonBridge>();
            Set(bridge, "monsterDatabase", db);
            bridge.spawnMonsterTransform = new GameObject("Model");
            bridge.spawnMonsterTransform.transform.SetParent(template.transform, false);
            EngineHost.Prefab(bridge.spawnMonsterTransform);
            bridge.ThisMonsterIncrementOnDestroy = template.AddComponent<PixelCrushers.DialogueSystem.IncrementOnDestroy>();
            bridge.ThisMonsterIncrementOnDestroy.incrementOn = PixelCrushers.DialogueSystem.IncrementOnDestroy.IncrementOn.Disable;
            // Off: the faint counts itself (NBMonOnScreen.OnDeath), so removing the monster adds no second count.
            bridge.ThisMonsterIncrementOnDestroy.enabled = false;
            return template;
        }

        /// <summary>
        /// Runs the setup on the object and returns it, so a build step reads as one expression.
        /// </summary>
        static T With<T>(this T c, System.Action<T> setup) { setup(c); return c; }

        /// <summary>Empty lists in a component's serialized list fields, as the inspector shows them,
        /// so the builder can fill them.</summary>
        static T L<T>(this T c) where T : Component
        {
            // Only null List<T> fields the inspector would serialize (public or [SerializeField])
            // are filled. Lists that already exist are kept, and other collection types are left
            // alone.
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    f.SetValue(c, System.Activator.CreateInstance(f.FieldType));
            return c;
        }

        /// <summary>One side of the field: two slots, each with its spawn point, highlights, attack
        /// position, floating texts and on-screen label.</summary>
        static NBMonSpawnLocation BattleSide(string team, GameObject canvas, GameObject db)
        {
            string name = team == "Team 1" ? "SpawnLocation1" : "SpawnLocation2";
            // L gives the side its serialized lists before entries are added.
            var side = Add<NBMonSpawnLocation>(name).L();
            // The sides stand 10 units apart on z, facing each other across the origin.
            side.transform.position = new Vector3(0, 0, team == "Team 1" ? -5 : 5);
            var labels = canvas.GetComponent<BattleCanvasManager>();
            // Each list below gets one entry per slot in the same order, so index i names slot i
            // in every list. The AttackPosition[i] read relies on that.
            for (int i = 0; i < 2; i++)
            {
                string slot = name + "/Slot" + i;
                // The two slots sit at x -2 and 2 within their side.
                Obj(slot).transform.localPosition = new Vector3(i == 0 ? -2 : 2, 0, 0);
                side.SpawnLocation.Add(Inactive(Obj(slot + "/Spawn")));
                side.CurrentTurnHighlightObject.Add(Inactive(Obj(slot + "/CurrentTurn")));
                var highlight = Add<HighlightDetect>(slot + "/Highlight");
                highlight.gameObject.AddComponent<BoxCollider>();
                highlight.graphic = Obj(slot + "/Highlight/Graphic");
                side.SelectHighlight.Add(highlight.gameObject);
                side.AttackPosition.Add(Obj(slot + "/AttackPosition"));
                // The attack point moves 1.5 toward the other side. Slot 0 of Team 1 attacks from
                // world (-2, 0, -3.5), and slot 0 of Team 2 from (-2, 0, 3.5).
                side.AttackPosition[i].transform.localPosition = new Vector3(0, 0, team == "Team 1" ? 1.5f : -1.5f);
                side.NormalDamageFeedback.Add(Feedback(slot + "/Feedback/Normal"));
                side.EffectiveDamageFeedback.Add(Feedback(slot + "/Feedback/Effective"));
                side.IneffectiveDamageFeedback.Add(Feedback(slot + "/Feedback/Ineffective"));
                side.HPDrainOrRecoveryFeedback.Add(Feedback(slot + "/Feedback/HPDrain"));
                side.ENDrainOrRecoveryFeedback.Add(Feedback(slot + "/Feedback/ENDrain"));
                side.EnergyDamageFeedback.Add(Feedback(slot + "/Feedback/EnergyDamage"));
                var label = MonsterLabel("Canvas/Labels/" + (team == "Team 1" ? "Player" : "Enemy") + i, db);
                side.CanvasLabelLocation.Add(label);
                (team == "Team 1" ? labels.Team1Label : labels.Team2Label).Add(label);
            }
            return side;
        }

        /// <summary>A monster's HP/energy/level label with its status-effect icons.</summary>
        static GameObject MonsterLabel(string path, GameObject db)
        {
            var statuses = db.GetComponent<StatusEffectIconDatabase>();
            var cp = Add<CPMonsterLabel>(path);
            cp.statusEffectIconDatabase = statuses;
            var label = cp.onScreenMonsterLabel = MonsterLabelTexts(cp.gameObject, path);
            // The fainted text starts hidden, and the status-effect icons use the same object as
            // their faint container.
            label.FaintedText = Inactive(Label(path + "/Fainted", "Fainted").gameObject);
            label.MonsterInUICanvas = Add<Image>(path + "/Label/Portrait");
            var icons = cp.onScreenStatusEffect = cp.gameObject.AddComponent<OnScreenStatusEffect>();
            icons.statusEffectIconDatabase = statuses;
            icons.statusEffectContainer = Obj(path + "/Label/Statuses");
            icons.monsterFaintContainer = label.FaintedText;
            icons.statusEffectPrefab = StatusIconPrefab();
            return cp.gameObject;
        }

        static GameObject StatusIconPrefab()
        {
            var icon = Prefab("StatusIcon");
            var box = icon.AddComponent<CCBoxStatusEffect>();
            box.icon = icon.AddComponent<Image>();
            foreach (var part in new[] { "Cancel", "Count", "Stack" })
            {
                var child = new GameObject(part);
                child.transform.SetParent(icon.transform, false);
                EngineHost.Prefab(child);
                // Cancel stays a plain object, while Count and Stack each get a text.
                if (part == "Cancel") box.cancelLayer = child;
                else if (part == "Count") box.count = child.AddComponent<TextMeshProUGUI>();
                else box.stack = child.AddComponent<TextMeshProUGUI>();
            }
            TooltipTriggers(icon, TooltipCanvasManager.CanvasType.StatusEffect);
            return icon;
        }
    }
}
