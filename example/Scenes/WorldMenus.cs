// The world's menus (MiniIsland): the pause menu with its keyboard navigation and sub-buttons, the
// options panel (volumes, wild-music toggle, resolution, fullscreen) and the HUD groups they fade.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void WorldMenus(PublicKeyboardBinding keys, QuestManager quests)
        {
            var hud = Add<CanvasGroup>("Canvas/HUD");
            var location = Add<CanvasGroup>("Canvas/Location Text");
            Label("Canvas/Location Text/Text", "Pondry Hills");
            var realmInfo = Add<CanvasGroup>("Canvas/Realm Information");
            Label("Canvas/Realm Information/Text", "Realm: Pondry Hills");

            const string menu = "Canvas/Main Menu";
            var pause = Add<PlayerMainMenuButton>(menu, p =>
            {
                p.PublicKeyboardBinding = keys;
                p.CurrentPosition = new Vector3(1200, 0, 0);
                p.MainMenuTransparentBG = Inactive(Add<Image>("Canvas/Main Menu BG", i => i.sprite = Sprite("Transparent BG")).gameObject);
                p.LocationText = location;
                p.RealmInformation = realmInfo;
                p.disableTheseCanvasGroupIfActive = new List<CanvasGroup> { hud };
            });
            pause.transform.localPosition = pause.CurrentPosition;
            var navigation = Add<MainMenuNavigationKeyboard>(menu);
            var inventory = Obj("NBMonInventory").GetComponent<LoadNewScene_NBMonUICanvas>();
            var option = Add<OptionSettingIcon>("Canvas/Option Icon");
            SubButton(menu + "/Inventory Button", navigation, "Team, items and storage", inventory.OpenNBMonUICanvasInOtherScene);
            SubButton(menu + "/Quest Button", navigation, "Your quests", quests.OpenQuestUICanvas);
            SubButton(menu + "/Option Button", navigation, "Sound and screen", option.ButtonEvent);
            var quit = Add<QuitGameButton>(menu + "/Quit Button");
            SubButton(menu + "/Quit Button", navigation, "Leave the game", quit.QuitGame);
            Set(navigation, "InventoryHighLight", Obj(menu + "/Inventory Button/Inline"));
            Set(navigation, "QuestHighLight", Obj(menu + "/Quest Button/Inline"));
            Set(navigation, "OptionHighLight", Obj(menu + "/Option Button/Inline"));
            Set(navigation, "osi", option);
            Set(inventory, "mainMenuNavigationKeyboard", navigation);
            Set(quests, "mainMenuNavigationKeyboard", navigation);
            inventory.LocationTextGroup = location.gameObject;
            inventory.RealmInformation = realmInfo.gameObject;

            OptionPanel(keys, option, navigation);
        }

        static void SubButton(string path, MainMenuNavigationKeyboard navigation, string description, UnityEngine.Events.UnityAction onClick)
        {
            Button(path, onClick);
            Label(path + "/Label", path.Substring(path.LastIndexOf('/') + 1).Replace(" Button", ""));
            Inactive(Add<Image>(path + "/Inline", i => i.sprite = Sprite("Highlight")).gameObject);
            Add<PlayerSubMenuButton>(path, s =>
            {
                s.ThisButtonDescription = Inactive(Label(path + "/Description", description).gameObject);
                Set(s, "MainMenuNavigationKeyboard", navigation);
            });
        }

        static GameObject Selected(string path) => Inactive(Add<Image>(path, i => i.sprite = Sprite("Selected")).gameObject);

        static void OptionPanel(PublicKeyboardBinding keys, OptionSettingIcon option, MainMenuNavigationKeyboard navigation)
        {
            const string panel = "Canvas/Option Panel";
            var sound = Add<SoundOption>(panel);
            option.PublicKeyboardBinding = keys;
            option.OptionPanel = Inactive(sound.gameObject);
            option.so = sound;
            Set(option, "mainMenuNavigationKeyboard", navigation);
            Button("Canvas/Option Icon", option.ButtonEvent);

            sound.ThisVolumeData = VolumeData();
            sound.BGMVolumeText = Label(panel + "/BGM/Value");
            sound.BGMSlider = Add<Slider>(panel + "/BGM/Slider");
            sound.BGMSelected = Selected(panel + "/BGM/Selected");
            sound.SFXVolumeText = Label(panel + "/SFX/Value");
            sound.SFXSlider = Add<Slider>(panel + "/SFX/Slider");
            sound.SFXSelected = Selected(panel + "/SFX/Selected");
            sound.WildNBMonMusicButton = Button(panel + "/Wild Music/Button", sound.EnableDisableWildNBMonMusic);
            sound.CheckImage = Add<Image>(panel + "/Wild Music/Button/Check", i => i.sprite = Sprite("Check"));
            sound.WildMonsterSelected = Selected(panel + "/Wild Music/Selected");
            sound.CloseButton = Button(panel + "/Close Button", option.CloseCanvas);
            sound.BGMSlider.onValueChanged.AddListener(_ => sound.SliderChange());
            sound.SFXSlider.onValueChanged.AddListener(_ => sound.SliderChange());

            var resolution = Add<ResolutionSettings>(panel);
            resolution.resDropdown = Add<Dropdown>(panel + "/Resolution");
            resolution.resDropdown.captionText = Add<Text>(panel + "/Resolution/Label");
            resolution.resDropdown.onValueChanged.AddListener(resolution.SetResolution);
            resolution.toggleFullscreen = Add<Toggle>(panel + "/Fullscreen");
            resolution.toggleFullscreen.onValueChanged.AddListener(resolution.ToggleFullscreen);
        }
    }
}
