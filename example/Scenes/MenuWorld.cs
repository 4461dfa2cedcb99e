// A small world scene (MenuWorldTest) holding the world-side parts of the NBMon menu: the menu key
// binding and LoadNewScene_NBMonUICanvas (object "NBMonInventory"), the player it checks and puts
// back, the pause menu and post-processing it closes, the persistent player manager that records
// where the player stood, the session bootstrap that signs in and loads the teams and items from
// PlayFab, and the team panel (PlayerCanvasManager, PlayerCanvasAndSystem, MonsterLabelNotInBattle).
using System.Collections.Generic;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void MenuWorldTest()
        {
            var data = MenuData.Assets;
            MenuData.SeedAccount();
            MenuAudio();

            var manager = Obj("Player Manager");
            manager.tag = "PlayerManager";
            Add<DontDestroyThisGameObject>("Player Manager", d => d.TagName = "PlayerManager");
            Add<PlayerManagerScene>("Player Manager", p =>
            {
                p.spawnDataRelated = Add<SpawnDataRelated>("Player Manager");
                p.PrefabVersionOfLoadNewScene_NBMonUICanvas = data.SharedFlags;
            });
            Add<Camera>("Main Camera").tag = "MainCamera";
            Add<PostProcessingManager>("PostProcessing", p => p.DemoVolume = BeautifyVolume());
            Obj("[HUD Navigation Canvas]");
            var dialogue = Inactive(Obj("Dialogue Panel"));

            var player = Obj("Player Character");
            player.tag = "Player";
            player.transform.position = new Vector3(12, 0, 30);
            var locomotion = Add<UltimateCharacterLocomotion>("Player Character", l => l.Abilities = new Ability[] { new CheckNotMoving(), new Die() });
            Add<OpsivePlayerConditionReader>("Player Character", r => r.ThisPlayerController = locomotion);
            Add<BattleColliderLogic>("Player Character", b => { b.ThisPlayerCharacterLocomotion = locomotion; b.BattleColliders = Obj("Player Character/BattleColliders"); });

            // The HUD and the team panel.
            var hud = Add<CanvasGroup>("Canvas & System");
            Add<PlayerCanvasAndSystem>("Canvas & System", c => c.CanvasAndSystemObject = hud.gameObject);
            var location = Add<CanvasGroup>("Canvas & System/LocationText");
            var realm = Add<CanvasGroup>("Canvas & System/RealmInformation");
            var panel = Add<PlayerCanvasManager>("Canvas & System/PlayerCanvas", p =>
            {
                p.ThisObjectCanvas = Add<Canvas>("Canvas & System/PlayerCanvas");
                p.TeamCanvasParent = Inactive(Obj("Canvas & System/PlayerCanvas/Team"));
            });
            panel.TeamCanvasCloseButton = Button("Canvas & System/PlayerCanvas/Team/Close", () => panel.ToggleTeamCanvasManagerParent(false)).gameObject;
            Button("Canvas & System/TeamButton", () => panel.ToggleTeamCanvasManagerParent(true));
            Add<MonsterLabelNotInBattle>("Canvas & System/PlayerCanvas/Team", t =>
            {
                t.MonsterLabel = MonsterLabel("Canvas & System/PlayerCanvas/Team/Label");
                t.ThisPlayerInformation = data.PlayerTeam.gameObject;
                t.NBMonTeamButtons = new List<Button>();
                for (int i = 0; i < 4; i++)
                {
                    int slot = i;
                    var button = Button($"Canvas & System/PlayerCanvas/Team/Slot{i}", () => t.RefreshUIButton(slot));
                    button.interactable = false;
                    t.NBMonTeamButtons.Add(button);
                }
            });

            // The pause menu that the menu key closes.
            var pause = Add<PlayerMainMenuButton>("Main Menu Panel", p =>
            {
                p.PublicKeyboardBinding = data.Keys;
                p.LocationText = location;
                p.RealmInformation = realm;
            });
            var navigation = Add<MainMenuNavigationKeyboard>("Main Menu Panel");
            foreach (var name in new[] { "Inventory", "Quest", "Option" })
                Serialized(navigation, name + "HighLight", Highlight($"Main Menu Panel/{name} Button/Inline", "Highlight").gameObject);
            Highlight("Main Menu Panel/Quit Button/Inline", "Highlight");
            Button("Main Menu Panel/Quit Button");
            Obj("QuestManager");

            var open = Add<LoadNewScene_NBMonUICanvas>("NBMonInventory", l =>
            {
                l.ShouldFindMainCamera = true;
                l.UIName = "NBMonUICanvas";
                l.ThisObjectAsPrefab = data.SharedFlags;
                l.PublicKeyboardBinding = data.Keys;
                l.LastMusicNamePrefab = data.LastMusic;
                l.PlayerTeam = data.PlayerTeam;
                l.StellaPC = data.StellaPC;
                l.BlockChainPC = data.BlockChainPC;
                l.ThisPlayerInventory = data.Inventory;
                l.DummyUICanvas = Obj("NBMonInventory/DummyUICanvas");
                l.BlackScreenCanvasGrouMainScene = Add<CanvasGroup>("NBMonInventory/BlackScreen", g => g.alpha = 0);
                l.LocationTextGroup = location.gameObject;
                l.RealmInformation = realm.gameObject;
                l.DialogueObject = dialogue;
            });
            open.tag = "NBMonInventory";
            Serialized(open, "mainMenuNavigationKeyboard", navigation);

            // The session bootstrap: signs in when no session is open, then loads teams and items.
            Add<PlayFabLogin_SelnoRia>("PlayFabLogin", p => { p.PlayerTeam = data.PlayerTeam; p.StellaPC = data.StellaPC; p.BlockChainPC = data.BlockChainPC; });
            Add<PlayFabQuest>("PlayFabQuest", q => q.UsedDialogueDatabase = ScriptableObject.CreateInstance<DialogueDatabase>());
            Add<MockReferenceManager>("MockDatabase Manager", m => m.RealmID = 1).tag = "MockDatabase Manager";
        }
    }
}
