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
            // The HUD's group is kept only to go into the pause menu's
            // disableTheseCanvasGroupIfActive list below.
            var hud = Add<CanvasGroup>("Canvas/HUD");
            // The same location group goes to the pause menu and, as its GameObject, to the
            // inventory canvas.
            var location = Add<CanvasGroup>("Canvas/Location Text");
            Label("Canvas/Location Text/Text", "Pondry Hills");
            // realmInfo has three users: the pause menu, the inventory canvas (as a GameObject)
            // and, through WorldMap, the WorldmapManager.
            var realmInfo = Add<CanvasGroup>("Canvas/Realm Information");
            Label("Canvas/Realm Information/Text", "Realm: Pondry Hills");

            // PauseMenuUntilWorldMenus checks this same path and builds its bare menu only when no
            // PlayerMainMenuButton is found on it, so both strings must stay equal.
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
            // The menu is placed at the CurrentPosition it was just given, x 1200, so the stored
            // value and the real position agree from the start.
            pause.transform.localPosition = pause.CurrentPosition;
            var navigation = Add<MainMenuNavigationKeyboard>(menu);
            // GetComponent only reads, so NBMonInventory must already carry
            // LoadNewScene_NBMonUICanvas; its method is taken as a click handler two lines down.
            var inventory = Obj("NBMonInventory").GetComponent<LoadNewScene_NBMonUICanvas>();
            var option = Add<OptionSettingIcon>("Canvas/Option Icon");
            SubButton(menu + "/Inventory Button", navigation, "Team, items and storage", inventory.OpenNBMonUICanvasInOtherScene);
            SubButton(menu + "/Quest Button", navigation, "Your quests", quests.OpenQuestUICanvas);
            SubButton(menu + "/Option Button", navigation, "Sound and screen", option.ButtonEvent);
            // QuitGameButton is added before SubButton so that its QuitGame method can be passed
            // as the click handler.
            var quit = Add<QuitGameButton>(menu + "/Quit Button");
            SubButton(menu + "/Quit Button", navigation, "Leave the game", quit.QuitGame);
            // These Inline objects are the inactive Highlight images that SubButton made, so these
            // links come after the SubButton calls; the Quit button's Inline gets no field.
            Set(navigation, "InventoryHighLight", Obj(menu + "/Inventory Button/Inline"));
            Set(navigation, "QuestHighLight", Obj(menu + "/Quest Button/Inline"));
            Set(navigation, "OptionHighLight", Obj(menu + "/Option Button/Inline"));
            Set(navigation, "optionSettingIcon", option);
            // The inventory and the quest manager hold the same MainMenuNavigationKeyboard as
            // every sub-button, so there is one navigation object for the whole menu.
            Set(inventory, "mainMenuNavigationKeyboard", navigation);
            Set(quests, "mainMenuNavigationKeyboard", navigation);
            inventory.LocationTextGroup = location.gameObject;
            inventory.RealmInformation = realmInfo.gameObject;

            // OptionPanel takes the option icon and navigation made here, and WorldMap takes
            // realmInfo, so both run after the menu is wired.
            OptionPanel(keys, option, navigation);
            WorldMap(keys, quests, realmInfo);
        }

        /// <summary>
        /// Builds one menu entry: a click handler, a text label, a hidden highlight, and a
        /// PlayerSubMenuButton holding a hidden description and the shared navigation.
        /// </summary>
        static void SubButton(string path, MainMenuNavigationKeyboard navigation, string description, UnityEngine.Events.UnityAction onClick)
        {
            Button(path, onClick);
            // The label is the last path segment without " Button": "Canvas/Main Menu/Quest
            // Button" gives "Quest", and "Quit Button" gives "Quit".
            Label(path + "/Label", path.Substring(path.LastIndexOf('/') + 1).Replace(" Button", ""));
            // The highlight is created inactive at path/Inline; the menu's navigation links find
            // these by that path.
            Inactive(Add<Image>(path + "/Inline", i => i.sprite = Sprite("Highlight")).gameObject);
            Add<PlayerSubMenuButton>(path, s =>
            {
                // The description is made inactive and handed over as its GameObject, so it stays
                // hidden until something activates it.
                s.ThisButtonDescription = Inactive(Label(path + "/Description", description).gameObject);
                Set(s, "MainMenuNavigationKeyboard", navigation);
            });
        }

        /// <summary>
        /// Builds the selection marker for each option row: an inactive Image with the "Selected"
        /// sprite, returned as its GameObject.
        /// </summary>
        static GameObject Selected(string path) => Inactive(Add<Image>(path, i => i.sprite = Sprite("Selected")).gameObject);

        static void OptionPanel(PublicKeyboardBinding keys, OptionSettingIcon option, MainMenuNavigationKeyboard navigation)
        {
            const string panel = "Canvas/Option Panel";
            // SoundOption and, further down, ResolutionSettings are both added on the panel's own
            // object.
            var sound = Add<SoundOption>(panel);
            option.PublicKeyboardBinding = keys;
            // The panel starts inactive; the icon holds it as OptionPanel and holds the
            // SoundOption as soundOption.
            option.OptionPanel = Inactive(sound.gameObject);
            option.soundOption = sound;
            Set(option, "mainMenuNavigationKeyboard", navigation);
            // The icon itself also clicks through to ButtonEvent, the same handler the menu's
            // Option button uses.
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
            // Both sliders call the one SliderChange and drop the new value, so SliderChange has
            // only the sliders and texts assigned above to read from.
            sound.BGMSlider.onValueChanged.AddListener(_ => sound.SliderChange());
            sound.SFXSlider.onValueChanged.AddListener(_ => sound.SliderChange());

            var resolution = Add<ResolutionSettings>(panel);
            resolution.resDropdown = Add<Dropdown>(panel + "/Resolution");
            resolution.resDropdown.captionText = Add<Text>(panel + "/Resolution/Label");
            // The Dropdown passes the chosen index as an int to SetResolution; the Toggle below
            // passes its bool to ToggleFullscreen.
            resolution.resDropdown.onValueChanged.AddListener(resolution.SetResolution);
            resolution.toggleFullscreen = Add<Toggle>(panel + "/Fullscreen");
            resolution.toggleFullscreen.onValueChanged.AddListener(resolution.ToggleFullscreen);
        }

        /// <summary>The world map (its camera, canvas and zoom slider), the minimap camera that follows
        /// the player, and an NPC whose map icons the minimap clamps to its edge.</summary>
        static void WorldMap(PublicKeyboardBinding keys, QuestManager quests, CanvasGroup realmInfo)
        {
            // The zoom range is 100 to 500 and starts at 500, the same value as the map camera's
            // orthographicSize below.
            var slider = Add<Slider>("Canvas/World Map/Zoom Slider", z => { z.minValue = 100; z.maxValue = 500; z.value = 500; });
            Add<WorldMapSlider>("Canvas/World Map/Zoom Slider");
            var mapCamera = Inactive(Obj("Worldmap Camera"));
            // The map camera sits 500 units up, and Euler(90, 0, 0) turns its forward axis
            // straight down; the object stays inactive.
            mapCamera.transform.position = new Vector3(0, 500, 0);
            mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            Add<WorldMapCamera>("Worldmap Camera", w =>
            {
                // orthographicSize is half the view height, so 500 shows 1000 world units from top
                // to bottom at the starting zoom.
                w.CameraObject = Add<Camera>("Worldmap Camera", c => { c.orthographic = true; c.orthographicSize = 500; });
                w.worldMapSlider = slider;
                w.dragSpeed = 1;
                w.zoomSpeed = 100;
            });
            // Size 40 shows 80 units from top to bottom; the Elder's minimap icon clamps to a
            // MinimapRadius of the same 40.
            var minimapCamera = Add<Camera>("Minimap Camera", c => { c.orthographic = true; c.orthographicSize = 40; });
            // Unity throws when a tag not defined in the project is assigned, so "Minimap Camera"
            // must exist in the tag list.
            minimapCamera.gameObject.tag = "Minimap Camera";
            minimapCamera.transform.position = new Vector3(0, 100, 0);
            minimapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
            minimapCamera.gameObject.AddComponent<MinimapScript>();

            Add<WorldmapManager>("WorldmapManager", m =>
            {
                m.KeyBind = keys;
                m.WorldmapCam = mapCamera;
                m.MinimapCam = minimapCamera.gameObject;
                // The world map canvas starts inactive, like the map camera handed over above.
                m.WorldMapCanvas = Inactive(Obj("Canvas/World Map"));
                m.QuestObject = quests.QuestCanvas;
                m.DialogueObject = Obj("Dialogue Panel/Panel");
                m.BattleTransitionBG = Obj("[UCanvas]/Battle Transition");
                m.OptionPanel = Obj("Canvas/Option Panel");
                m.NBMonUICanvasPanel = Obj("NBMonInventory/Dummy UI Canvas");
                m.RealmInformation = realmInfo;
            });

            Obj("Elder").transform.position = new Vector3(300, 0, 200);
            var indicator = Add<SpriteRenderer>("Elder/Quest Indicator", r => { r.sprite = Sprite("Icon_Question"); r.color = Color.yellow; });
            var icon = Add<SpriteRenderer>("Elder/Map Icons/Minimap Icon");
            // With the Elder at height 0, this puts the icon at 99.5, just below the minimap
            // camera at 100 and above the ground that camera looks down on.
            icon.transform.localPosition = new Vector3(0, 99.5f, 0);
            icon.gameObject.AddComponent<MinimapIconClamping>().MinimapRadius = 40;
            Add<SpriteRenderer>("Elder/Map Icons/Worldmap Icon");
            // MinimapIndicator gets the yellow question-mark indicator and the Map Icons parent
            // that holds both map icons.
            Add<MinimapIndicator>("Elder", i => { i.QuestIndicator = indicator; i.Child = Obj("Elder/Map Icons"); });
        }
    }
}
