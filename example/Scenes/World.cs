// The world scene (MiniIsland): the kept managers (GameManager), the player spawn and scene info,
// the camera and HUD the spawn hooks, and the objects kept across loads. The pause menu, options
// and maps are in WorldMenus.cs; other areas add their parts through the partial methods below.
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using Opsive.UltimateCharacterController.Camera;
using PixelCrushers.DialogueSystem;
using SickscoreGames.HUDNavigationSystem;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the world scene; the order of steps matters because later steps look up, by path,
        /// objects and components that earlier steps created.
        /// </summary>
        static void MiniIsland()
        {
            // The developer's switches, first so the music scripts find them when they wake.
            Add<DebugOptions>("Debug Options", d => { d.DebugPlayThisMusic = true; d.DebugMusicManager = true; }).tag = "DebugOptions";
            // The GameManager goes first: the spawn setup below reads its PlayerManagerScene, and
            // later parts read its Player Data and Music Manager children.
            var game = GameManager();
            var devCube = Obj("DevCube");
            // The DevCube is the one object handed to DisableDevelopingObject's removal list.
            Add<DisableDevelopingObject>("DevTools", d => d.DevObjectWantsToBeRemoved = new List<GameObject> { devCube });
            Add<DebugChangeScene>("DevTools");
            Add<LoadScene>("Portal", l => l.sceneId = LoadScene.SceneId.TurnBased);

            // The spawn: a player placed in the scene for testing stays off, so the prefab spawns at
            // the first spawn point; the player manager treats the scene as one with its own player.
            var debugPlayer = Inactive(Obj("Debug Player"));
            // SpawnInit gets the inactive debug player, not the prefab; the prefab is held in
            // player1 of the same manager.
            game.GetComponentInChildren<PlayerManagerScene>().SpawnInit = debugPlayer;
            var camera = Obj("Main Camera", typeof(Camera), typeof(CameraController));
            // The "MainCamera" tag goes on the camera that FirstPlayerSpawn, BattleTrigger and
            // QuestManager also receive directly.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 3, -6);
            Obj("Spawn Points/Start").transform.position = new Vector3(10, 0, 5);
            Obj("Spawn Points/Dock").transform.position = new Vector3(-30, 0, 40);
            Add<ThisSceneInfo>("Scene Info", s =>
            {
                // The first spawn location is the same object as the first entry of
                // spawnLocations, so both name "Start" at the Start point, (10, 0, 5).
                s.firstSpawnLocation = new ThisSceneInfo.SpawnLocation { name = "Start", location = Obj("Spawn Points/Start").transform };
                s.spawnLocations = new List<ThisSceneInfo.SpawnLocation> { s.firstSpawnLocation, new ThisSceneInfo.SpawnLocation { name = "Dock", location = Obj("Spawn Points/Dock").transform } };
            });
            Add<PlayerSpawnerLocations>("Scene Info", p =>
            {
                p.spawnData = SpawnData();
                // The Opsive spawners are listed in the same order as spawnLocations, Start then
                // Dock.
                p.OpsivePlayerSpawner = new List<GameObject> { Obj("Opsive Spawners/Start"), Obj("Opsive Spawners/Dock") };
            });
            Obj("Spawn Init"); // before the quest manager: its Start finds the player this one spawns
            // The key binding is made before the quest manager, which takes it as an argument.
            var keys = KeyBinding();
            var quests = QuestManager(keys, camera.transform);
            // CheckCanSpawn must be added before FirstPlayerSpawn, whose setup fetches it from the
            // same object with GetComponent; added later, that lookup would find nothing.
            Add<CheckCanSpawn>("Spawn Init", c => c.canSpawn = true);
            Add<FirstPlayerSpawn>("Spawn Init", f =>
            {
                // These fields are filled through Set by name, with the quest manager, the debug
                // player and the camera built above.
                Set(f, "checkCanSpawn", f.GetComponent<CheckCanSpawn>());
                Set(f, "questManager", quests);
                Set(f, "ExistingPlayerObject", debugPlayer);
                Set(f, "MainCamera", camera.GetComponent<Camera>());
            });

            var hud = Obj("[HUD Navigation System]", typeof(HUDNavigationSystem), typeof(HUDPlayerFinder));
            Obj("[HUD Navigation Canvas]", typeof(Canvas));
            // The battle trigger keeps the camera's transform and is tagged "BattleTrigger".
            Add<BattleTrigger>("BattleTrigger", b => b.CameraPosition = camera.transform).tag = "BattleTrigger";
            Add<DialoguePanelInstance>("Dialogue Panel", d => d.Panel = Inactive(Obj("Dialogue Panel/Panel")));
            // Post processing comes before BattleCanvas, which fetches the Volume at "Post
            // Processing/Global Volume".
            PostProcessing("Post Processing");
            BattleCanvas();
            NBMonInventory(keys, game);
            WorldMenus(keys, quests);

            // WildArea runs first, since MusicAndSound copies its encounter data from the "Tall
            // Grass" WildAreaTriggerInfo; MusicAndSound also runs after BattleCanvas and
            // WorldMenus, reading the Location CanvasGroup and adding a pause menu only when no
            // PlayerMainMenuButton exists yet.
            WildArea();
            ItemsAndQuests();
            MusicAndSound();
            ScreenFeedback();
            TeamPanel();
        }

        // Parts of the world scene built in their own files.
        static partial void WildArea();
        /// <summary>
        /// A partial method with no body in any file does nothing when called, so each area can be
        /// left out.
        /// </summary>
        static partial void ItemsAndQuests();
        static partial void MusicAndSound();
        static partial void ScreenFeedback();
        static partial void TeamPanel();

        /// <summary>The managers kept across loads; a later load's copy destroys itself.</summary>
        static GameObject GameManager()
        {
            // The component's TagName and the object's tag are both "GameManager".
            var game = Add<DontDestroyThisGameObject>("GameManager", d => d.TagName = "GameManager").gameObject;
            game.tag = "GameManager";
            Add<PlayerManagerScene>("GameManager/Player Manager", p =>
            {
                p.player1 = PlayerPrefab();
                p.spawnDataRelated = SpawnData();
            });
            Add<BattleTransitionManager>("GameManager/BattleTransitionManager", b => b.ThePrefab = LastMusic());
            // Of the three team managers only PlayerTeam gets an owner and a monster template; the
            // two storage teams keep their defaults.
            Add<TeamManager>("GameManager/Player Data/PlayerTeam", t => { t.Owner = "Player"; t.monsterTemplate = BattleMonsterTemplate(); });
            Add<TeamManager>("GameManager/Player Data/StellaPC");
            Add<TeamManager>("GameManager/Player Data/StellaBlockChainPC");
            Add<PlayerInventoryData>("GameManager/Player Data/PlayerInventory");
            // The player's side a battle takes: the team and the bag.
            var player = Add<PlayerManagerPrefab>("GameManager/Player Data/PlayerTeam", p =>
            {
                p.playerId = "Player";
                p.teamManager = p.GetComponent<TeamManager>();
                p.playerInventoryData = Obj("GameManager/Player Data/PlayerInventory");
            });
            // The mock references point at the same player object, team and PlayerManagerPrefab,
            // and take the battle database with the "Forest" environment.
            Add<MockReferenceManager>("GameManager/MockReferenceManager", m =>
            {
                m.thisPlayerGameObject = player.gameObject;
                m.thisPlayerTeam = player.teamManager;
                m.thisPlayer = player;
                m.monsterDatabase = BattleMonsterDatabase();
                m.Environment = "Forest";
            }).tag = "MockDatabase Manager";
            // The stats calculation a battle's end levels the player's team up with.
            Add<NBMonStatsCalculation>("GameManager/MockReferenceManager", s =>
            {
                // The stats calculation targets the player's team object and reads the battle
                // database and the wild EXP table.
                s.TargetNBMonInformation = player.gameObject;
                s.MonsterDataBase = BattleMonsterDatabase();
                s.EXPTableGeneratorPrefab = WildExpTable();
            });

            // Music: MusicManager plays through the MMSoundManager next to it.
            var sound = Add<MMSoundManager>("GameManager/MMSoundManager");
            var handler = Add<MMSoundManagerChildHandler>("GameManager/MMSoundManager");
            // The Music Manager object gets an AudioSource and the "MusicManager" tag before the
            // MusicManager component is added to it.
            Obj("GameManager/Music Manager", typeof(AudioSource)).tag = "MusicManager";
            Add<MusicManager>("GameManager/Music Manager", m =>
            {
                m.MMSoundManagerObject = sound.gameObject;
                m.MMSoundManager = sound;
                m.ThisMMSoundChildHandler = handler;
                m.BGMSFXVolumeData = VolumeData();
                // Here the two area tracks get ids 1 and 2 and the five sound effects ids 1 to 5,
                // as Sounds numbers each list from 1.
                m.musicDatas = Sounds(("Pondry Hills", 60f), ("Tidal Shore", 60f));
                m.sfxDatas = Sounds(("UIOpen", 0.5f), ("UIClose", 0.5f), ("BattleTransitionSFX", 2f), ("Quest Start", 1f), ("Quest End", 1f));
                // Only the music option loops, and it plays under ID 1; the SFX, monster voice and
                // NPC voice options all use the Sfx track at volume 1.
                Set(m, "defaultMusicOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Music, Loop = true, Volume = 1, ID = 1 });
                Set(m, "defaultSFXOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx, Volume = 1 });
                Set(m, "defaultNBMonVoiceOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx, Volume = 1 });
                Set(m, "defaultNPCVoiceOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx, Volume = 1 });
            });
            return game;
        }

        /// <summary>
        /// Turns (name, length) pairs into music data in argument order, numbering from 1:
        /// Sounds(("A", 1f), ("B", 2f)) yields ids 1 and 2, and an empty call yields an empty list.
        /// </summary>
        static List<MusicManager.MusicData> Sounds(params (string name, float length)[] sounds)
        {
            var list = new List<MusicManager.MusicData>();
            int id = 1;
            foreach (var (name, length) in sounds)
                list.Add(new MusicManager.MusicData { audioName = name, MusicClip = AudioClip.Create(name, length), id = id++ });
            return list;
        }

        // The project's monster database and the monster template a battle spawns from (the battle's
        // data assets), which the kept references hand to the battle scene.
        static NBMonDatabase BattleMonsterDatabase() => Asset("Battle Databases", go => BattleDatabases(go)).GetComponent<NBMonDatabase>();

        /// <summary>
        /// The battle template is built from the same battle database the mock references use.
        /// </summary>
        static GameObject BattleMonsterTemplate() => Asset("NBMonTemplate", go => MonsterTemplate(go, BattleMonsterDatabase()));

        // Data holders the scenes share (prefab assets the scripts write to).
        static SpawnDataRelated SpawnData() => Asset("SpawnData", go => go.AddComponent<SpawnDataRelated>().CurrentRealmLastLocation = "Pondry Hills").GetComponent<SpawnDataRelated>();

        static LastMusicNamePrefab LastMusic() => Asset("LastMusicNamePrefab", go =>
        {
            var m = go.AddComponent<LastMusicNamePrefab>();
            // Both the last and the current music name start as "Pondry Hills", the same name the
            // area's PlayThisMusic is given.
            m.LastMusicName = m.CurrentMusicName = "Pondry Hills";
        }).GetComponent<LastMusicNamePrefab>();

        static BGMSFXVolumeData VolumeData() => Asset("BGMSFXVolumeData", go =>
        {
            var v = go.AddComponent<BGMSFXVolumeData>();
            v.BGMVolumeData = 0.8f;
            v.SFXVolumeData = 0.7f;
            v.WildNBMonMusic = true;
        }).GetComponent<BGMSFXVolumeData>();

        static PublicKeyboardBinding KeyBinding() => Add<PublicKeyboardBinding>("Keyboard Binding", k =>
        {
            // Tab, M, O, I, J and L are bound to the main menu, map, options, NBMon menu, quest
            // menu and mini quest panel.
            k.MainMenuKey = KeyCode.Tab;
            k.MapKey = KeyCode.M;
            k.OptionMenuKey = KeyCode.O;
            k.NBMonMenuKey = KeyCode.I;
            k.QuestMenuKey = KeyCode.J;
            k.MiniQuestPanelKey = KeyCode.L;
        });

        /// <summary>The quest journal with an empty quest database; the quest area fills it.</summary>
        static QuestManager QuestManager(PublicKeyboardBinding keys, Transform camera)
        {
            var q = Add<QuestManager>("QuestManager");
            // The quest canvas and its right panel start inactive; the mini quest panel stays
            // active and its own transform is the parent for its entries.
            q.QuestCanvas = Inactive(Obj("Quest Canvas"));
            q.QuestPanelTransformParent = Obj("Quest Canvas/Quest List").transform;
            q.NoQuestIndicatorObject = Obj("Quest Canvas/No Quest");
            q.QuestUIRightPanel = Inactive(Obj("Quest Canvas/Right Panel"));
            q.MiniQuestPanel = Obj("Mini Quest Panel");
            q.MiniQuestPanelTransformParent = q.MiniQuestPanel.transform;
            // A new, empty DialogueDatabase created in code, not loaded from an asset.
            q.DialogueDatabase = ScriptableObject.CreateInstance<DialogueDatabase>();
            q.MainCamera = camera;
            q.PublicKeyboardBinding = keys;
            return q;
        }

        /// <summary>A post-processing manager with the Beautify volume it blurs and vignettes.</summary>
        static PostProcessingManager PostProcessing(string path)
        {
            var volume = Add<Volume>(path + "/Global Volume");
            // The profile is created in code and given a Beautify and a Bloom override before the
            // manager receives the volume.
            volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
            volume.profile.Add<Beautify.Universal.Beautify>();
            volume.profile.Add<UnityEngine.Rendering.Universal.Bloom>();
            return Add<PostProcessingManager>(path, p => p.DemoVolume = volume);
        }

        /// <summary>The battle-start effect canvas: feedbacks, a white flash and two fading groups.</summary>
        static UCanvasBattleStart BattleStartCanvas(string path, Volume volume)
        {
            var u = Add<UCanvasBattleStart>(path);
            u.mmBattleStart = Add<MMFeedbacks>(path + "/MM Battle Start");
            u.mmBattleStartFade = Add<MMFeedbacks>(path + "/MM Battle Start Fade");
            u.mmBattleWhite = Add<MMFeedbacks>(path + "/MM Battle White");
            u.WhiteBG = Add<Image>(path + "/White BG");
            // Both fading groups start at alpha 0, so nothing of the battle-start effect shows at
            // first.
            u.TransitionBattleCanvasGroup = Add<CanvasGroup>(path + "/Transition", g => g.alpha = 0);
            u.LoadingTextandElementCanvasGroup = Add<CanvasGroup>(path + "/Loading Text", g => g.alpha = 0);
            u.DemoVolume = volume;
            return u;
        }

        static void BattleCanvas()
        {
            var c = Add<CanvasUtilityManager>("[UCanvas]");
            c.uCanvasBattleStart = BattleStartCanvas("[UCanvas]/Battle Start", Obj("Post Processing/Global Volume").GetComponent<Volume>());
            c.uCanvasLocationText = Add<UCanvasLocationText>("[UCanvas]/Location", l =>
            {
                // The Location object carries both the location text component and its
                // CanvasGroup, hidden at alpha 0.
                l.ThisCanvasGroup = Add<CanvasGroup>("[UCanvas]/Location", g => g.alpha = 0);
                l.mmUCanvasTrigger = Add<MMFeedbacks>("[UCanvas]/Location/MM Trigger");
            });
            Set(c, "locationNameText", Label("[UCanvas]/Location/Name"));
            // The battle transition canvas starts inactive.
            c.BattleTransitionCanvas = Inactive(Obj("[UCanvas]/Battle Transition"));
        }

        /// <summary>The NBMon menu's opener in the world (the menu is its own scene).</summary>
        static void NBMonInventory(PublicKeyboardBinding keys, GameObject game)
        {
            var n = Add<LoadNewScene_NBMonUICanvas>("NBMonInventory");
            n.gameObject.tag = "NBMonInventory";
            // ShouldFindMainCamera is on, and the UI this opener loads is named "NBMonUICanvas".
            n.ShouldFindMainCamera = true;
            n.UIName = "NBMonUICanvas";
            n.DummyUICanvas = Obj("NBMonInventory/Dummy UI Canvas"); // active: each load restores the world UI (RevertBackIntoNormalInMainScene)
            n.BlackScreenCanvasGrouMainScene = Add<CanvasGroup>("NBMonInventory/Dummy UI Canvas/Black Screen", g => g.alpha = 0);
            n.LastMusicNamePrefab = LastMusic();
            n.PublicKeyboardBinding = keys;
            n.DialogueObject = Obj("Dialogue Panel/Panel");
            // ThisObjectAsPrefab is a separate prefab asset with its own
            // LoadNewScene_NBMonUICanvas, not this scene instance.
            n.ThisObjectAsPrefab = Asset("LoadNewScene_NBMonUICanvas", go => go.AddComponent<LoadNewScene_NBMonUICanvas>()).GetComponent<LoadNewScene_NBMonUICanvas>();
            // The names passed to MenuData.PlayerData match the children GameManager creates under
            // Player Data.
            n.PlayerTeam = MenuData.PlayerData<TeamManager>("PlayerTeam");
            n.StellaPC = MenuData.PlayerData<TeamManager>("StellaPC");
            n.BlockChainPC = MenuData.PlayerData<TeamManager>("StellaBlockChainPC");
            n.ThisPlayerInventory = MenuData.PlayerData<PlayerInventoryData>("PlayerInventory");
        }
    }
}
