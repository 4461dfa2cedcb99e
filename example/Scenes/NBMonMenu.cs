// The NBMon menu scene (NBMonUICanvas), the scene LoadNewScene_NBMonUICanvas loads by its UIName:
// NBMonUICanvas_Manager with its five pages (overview, stats, skills, items, Stella's PC), the
// team labels, the menu's own LoadNewScene_NBMonUICanvas (closing), music and SFX managers. The
// teams, inventory and artifacts are the prefab assets of MenuData; the music manager and the
// sound manager are the persistent ones a debug start carries (copies that arrive later go).
using System.Collections.Generic;
using System.Reflection;
using MoreMountains.Feedbacks;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Root path that every menu path below starts from; for example, the "Stats" tab resolves
        /// to "NBMonPanelUICanvas/Panel/Tabs/Stats" and its page to
        /// "NBMonPanelUICanvas/Panel/Pages/Stats".
        /// </summary>
        const string Menu = "NBMonPanelUICanvas/Panel";

        /// <summary>
        /// Builds the scene registered as "NBMonUICanvas". The loader is created before the manager
        /// because the manager stores a reference to it. The manager's lists are created before the
        /// tab and label loops and the page helpers, which all add to them.
        /// </summary>
        static void NBMonUICanvas()
        {
            // Read once, so the loader, the manager, the passive cards and the status effect
            // widgets all receive the same asset objects.
            var data = MenuData.Assets;
            // Builds the sound manager and the music manager. Its SFX list holds the "Button 1"
            // name that the tab buttons play below.
            MenuAudio();
            // Unity's Camera.main finds a camera by the "MainCamera" tag.
            Add<Camera>("NBMonCamera").tag = "MainCamera";
            BeautifyVolume();
            Add<UtilityCanvas>("UtilityCanvas");
            Add<NBMonUI_Canvas_MusicManager>("NBMonUICanvas_MusicManager");
            var sfx = Add<NBMonUI_Canvas_SFXManager>("SFXManager");

            // The loader gets the same team, PC and inventory assets that the manager is given
            // below, so both work on one set of objects.
            var scene = Add<LoadNewScene_NBMonUICanvas>("LoadNewScene_NBMonUICanvas", l =>
            {
                l.ThisObjectAsPrefab = data.SharedFlags;
                l.PublicKeyboardBinding = data.Keys;
                l.PlayerTeam = data.PlayerTeam;
                l.StellaPC = data.StellaPC;
                l.BlockChainPC = data.BlockChainPC;
                l.ThisPlayerInventory = data.Inventory;
            });
            // Assigned after Add returns, from a child object under the loader's path.
            scene.BlackScreenCanvasGroupNBMonUIScene = Add<CanvasGroup>("LoadNewScene_NBMonUICanvas/BlackScreen");

            var m = Add<NBMonUICanvas_Manager>("NBMonPanelUICanvas/NBMonPanelUICanvas_Manager");
            // Set through Serialized, which looks up the field by name by reflection and finds
            // public and non-public instance fields alike.
            Serialized(m, "OpenAtStart", true);
            m.PublicKeyboardBinding = data.Keys;
            m.ThisLoadNewScene_NBMonUICanvas = scene;
            m.ThisPlayerManagerPrefab = data.PlayerManager;
            m.ThisPlayerTeamManager = data.PlayerTeam;
            m.ThisPlayerStellaPCTeamManager = data.StellaPC;
            m.ThisPlayerBlockChainPCTeamManager = data.BlockChainPC;
            m.PlayerInventoryData = data.Inventory;
            m.StatusEffectDatabase = data.StatusIcons;
            m.NBMonDatabase = data.Monsters;
            m.SkillsDataBase = data.Skills;
            m.PassiveDataBase = data.Passives;
            m.ElementDatabase = data.ElementTable;
            m.ItemDatabase = data.ItemTable;
            m.TransparentSprite = Sprite("Transparent");
            m.MaleSprite = Sprite("Male");
            m.FemaleSprite = Sprite("Female");
            m.NBMonUICanvas_Object = Obj(Menu);
            // These lists start empty here and are filled by the loops below and by the page
            // helpers. Calling Add on an unassigned list would throw NullReferenceException.
            m.PageButtons = new List<GameObject>();
            m.Pages = new List<GameObject>();
            m.MonsterLabels = new List<GameObject>();
            m.PassiveCardObjects = new List<PassiveGroup_NBMonUICanvas>();
            m.EquippedSkills = new List<GameObject>();
            m.AvailableSkills = new List<GameObject>();
            m.AvailableSkills_InheritedOne = new List<GameObject>();

            // The array order fixes the page indices: Team 0, Stats 1, Skills 2, Items 3, PC 4.
            // PageButtons[i] and Pages[i] are added in the same pass, so a button and its page
            // share one index.
            string[] tabs = { "Team", "Stats", "Skills", "Items", "PC" };
            for (int i = 0; i < tabs.Length; i++)
            {
                // The loop variable is copied so that each lambda captures its own value. A C# for
                // loop has one shared i, so capturing i directly would make every tab call
                // OpenPage(5) once the loop has ended.
                int page = i;
                var tab = Button($"{Menu}/Tabs/{tabs[i]}", () => m.OpenPage(page));
                // A second listener, so one click both opens the page and plays the "Button 1"
                // SFX.
                tab.onClick.AddListener(() => sfx.PlayThisSFX("Button 1"));
                tab.tag = "PageButton";
                Label($"{Menu}/Tabs/{tabs[i]}/Text", tabs[i]);
                Highlight($"{Menu}/Tabs/{tabs[i]}/SelectionVisualIndication", "Selection");
                m.PageButtons.Add(tab.gameObject);
                m.Pages.Add(Obj($"{Menu}/Pages/{tabs[i]}"));
            }

            // The status icon object is wired first, then passed to EngineHost.Prefab. The same
            // object is given to all four labels as their statusEffectPrefab.
            var statusIcon = Obj("StatusIconPrefab");
            Add<CCBoxStatusEffect>("StatusIconPrefab", c =>
            {
                c.icon = Add<Image>("StatusIconPrefab/Icon");
                c.cancelLayer = Inactive(Obj("StatusIconPrefab/Cancel"));
                c.count = Label("StatusIconPrefab/Count");
                c.stack = Label("StatusIconPrefab/Stack");
            });
            EngineHost.Prefab(statusIcon);
            // Builds the four team labels, slots 0 to 3. Each label's button gets three listeners:
            // select, select-to-switch and use-potion. All three run on every click with the same
            // slot index.
            for (int i = 0; i < 4; i++)
            {
                // Copied for the same capture reason as page above; without the copy, every label
                // would pass 4.
                int slot = i;
                string p = $"{Menu}/Labels/Label{i}";
                Highlight($"{p}/Frame/SelectionVisualIndication", "Selection");
                var button = Button(p, () => m.SelectNBMonButton(slot));
                button.onClick.AddListener(() => m.SelectNBMonToSwitch(slot));
                button.onClick.AddListener(() => m.WantToUsePotionOnAnNBMon(slot));
                button.tag = "NBMonLabel";
                var label = MonsterLabel(p);
                label.MonsterInUICanvas = Add<Image>($"{p}/Icon");
                // The label's "ToPC" child gets its own button, which removes the NBMon in this
                // slot from the team.
                label.NBMonTeamRemoveButton = Button($"{p}/ToPC", () => m.RemoveNBMonFromTeam(slot));
                Add<OnScreenStatusEffect>(p, s =>
                {
                    s.statusEffectContainer = Obj($"{p}/Status");
                    s.statusEffectPrefab = statusIcon;
                    s.statusEffectIconDatabase = data.StatusIcons;
                });
                m.MonsterLabels.Add(button.gameObject);
            }

            // The switch button's Image is kept rather than the Button itself. WantToSwitchSprite
            // and CancelSwitchSprite are the two sprites assigned to that image.
            m.NBMonSwitchingButton = Button($"{Menu}/SwitchButton", m.WantToSwitchButton).GetComponent<Image>();
            m.WantToSwitchSprite = Sprite("WantToSwitch");
            m.CancelSwitchSprite = Sprite("CancelSwitch");
            m.SwitchingLog = Obj($"{Menu}/SwitchLog");
            m.SwitchtingLogText = Label($"{Menu}/SwitchLog/Text");
            Button($"{Menu}/CloseButton", m.CloseCanvas);

            // The page helpers run last, because they add to PassiveCardObjects, EquippedSkills
            // and the two AvailableSkills lists created above.
            OverviewAndStatsPages(m, data);
            SkillsPage(m);
            ItemsPage(m);
            StellaPCPage(m);
        }

        /// <summary>
        /// Wires the "Team" tab's page, which holds the monster overview, and then the "Stats"
        /// page.
        /// </summary>
        static void OverviewAndStatsPages(NBMonUICanvas_Manager m, MenuData data)
        {
            string p = $"{Menu}/Pages/Team";
            // The transform is stored on the manager before the rotator is added, so that the
            // rotator's lambda reads a set value for MeshToBeRotated.
            m.Model3DTransform = Obj($"{p}/Model").transform;
            Add<Image>($"{p}/Model");
            Add<NBMonUI_Canvas_RotateMeshNBMon>($"{p}/Model", r => { r.Manager = m; r.MeshToBeRotated = m.Model3DTransform; });
            m.SpeciesText = Label($"{p}/Species");
            m.MonsterInformationsText = Label($"{p}/Description");
            // The mutation text starts as "No".
            m.Mutation_Content = Label($"{p}/Mutation", "No");
            m.GenderImage = Add<Image>($"{p}/Gender");
            m.MonsterIcon = Add<Image>($"{p}/Icon");
            m.Monster_Element_1_Icon = Add<Image>($"{p}/Element1");
            m.Monster_Element_2_Icon = Add<Image>($"{p}/Element2");
            m.Monster_Mutation_Element_Icon = Add<Image>($"{p}/MutationElement");
            m.NBMonEXPCard_InThisCanvas = Add<NBMonEXPCard>($"{p}/EXP", e =>
            {
                e.NBMonName = Label($"{p}/EXP/Name");
                e.NBMonLevel = Label($"{p}/EXP/Level");
                e.NBMonEXPRequirement = Label($"{p}/EXP/Requirement");
                e.NBMonEXPGained = Label($"{p}/EXP/Gained");
                e.DefaultEXPSlider = Add<Slider>($"{p}/EXP/Bar");
                e.GainedEXPSlider = Add<Slider>($"{p}/EXP/GainedBar");
            });
            m.OwnerName = Label($"{p}/Owner");
            m.MonsterID = Label($"{p}/Id");
            m.MonsterTag = Label($"{p}/Tier");

            p = $"{Menu}/Pages/Stats";
            m.MonsterNameText = Label($"{p}/Title");
            m.BaseStats = Label($"{p}/Base");
            m.PotentialStats = Label($"{p}/Potential");
            m.EffortStats = Label($"{p}/Effort");
            // Three passive cards. Their database and tooltip-manager fields are set through
            // Serialized, and each card is added to PassiveCardObjects in index order.
            for (int i = 0; i < 3; i++)
            {
                var card = Add<PassiveGroup_NBMonUICanvas>($"{p}/Passives/Passive{i}");
                Serialized(card, "PassiveDatabase", data.Passives);
                Serialized(card, "NBMonUICanvas_Manager_Passive_Tooltip", m);
                card.PassiveName = Label($"{p}/Passives/Passive{i}/Name");
                card.PassiveImage = Add<Image>($"{p}/Passives/Passive{i}/Icon");
                m.PassiveCardObjects.Add(card);
            }
            // Alpha 0 makes the tooltip invisible without deactivating it. The skill, item and PC
            // tooltips start the same way.
            m.PassiveTooltipObject = Add<CanvasGroup>($"{p}/PassiveTooltip", g => g.alpha = 0);
            m.SelectedPassiveIcon = Add<Image>($"{p}/PassiveTooltip/Icon");
            m.SelectedPassiveName = Label($"{p}/PassiveTooltip/Name");
            m.SelectedPassiveDescription = Label($"{p}/PassiveTooltip/Description");
            m.Page_2_Tips = Label($"{p}/Tips", "Hover a passive to read it.").gameObject;
        }

        /// <summary>
        /// Wires four equipped skill slots, six learnable slots and one shared skill tooltip.
        /// </summary>
        static void SkillsPage(NBMonUICanvas_Manager m)
        {
            string p = $"{Menu}/Pages/Skills";
            m.TitleText = Label($"{p}/Title");
            // For each equipped slot, the same Image is set both as the slot UI's SkillIcon and as
            // the skill slot's SkillIcon_Equipped.
            for (int i = 0; i < 4; i++)
            {
                string s = $"{p}/Equipped/Slot{i}";
                Highlight($"{s}/Frame/Highlight", "Highlight");
                var ui = Add<NBMonUI_Canvas_EquippedSkillsUI>(s);
                ui.EmptyString = Label($"{s}/Empty", "Empty").gameObject;
                ui.DetailSkillObject = Obj($"{s}/Detail");
                ui.SkillIcon = Add<Image>($"{s}/Detail/Icon");
                // Equipped slots take their name, cost and power texts from the "/Detail" child.
                // The learnable slots below pass their own path for both arguments.
                var slot = SkillSlot(m, s, $"{s}/Detail", NBMonUI_Canvas_SkillSlots.SkillSlotType.Equipped);
                slot.SkillIcon_Equipped = ui.SkillIcon;
                m.EquippedSkills.Add(slot.gameObject);
            }
            // Reads slot 0, so it has to follow the loop; on an empty list, index 0 would throw
            // ArgumentOutOfRangeException.
            m.DefaultEquippedSkillsComponents = m.EquippedSkills[0].GetComponent<NBMonUI_Canvas_EquippedSkillsUI>();
            for (int i = 0; i < 6; i++)
            {
                // Indices 0 to 3 map to Base0 to Base3 and go to AvailableSkills. Indices 4 and 5
                // map to Inherited0 and Inherited1 (i - 4) and go to AvailableSkills_InheritedOne;
                // for example, i = 5 gives "Learnable/Inherited1".
                string s = i < 4 ? $"{p}/Learnable/Base{i}" : $"{p}/Learnable/Inherited{i - 4}";
                Highlight($"{s}/Frame/HighlightKeyboardSelection", "Highlight");
                var slot = SkillSlot(m, s, s, NBMonUI_Canvas_SkillSlots.SkillSlotType.NonEquipped);
                slot.SkillIcon_NonEquipped = Add<Image>($"{s}/Icon");
                slot.EquippedHighlightImage = Highlight($"{s}/Equipped", "Equipped");
                (i < 4 ? m.AvailableSkills : m.AvailableSkills_InheritedOne).Add(slot.gameObject);
            }
            m.SkillTooltipCanvasGroup = Add<CanvasGroup>($"{p}/Tooltip", g => g.alpha = 0);
            // The chained assignment stores the one SkillToolTip component in both
            // SkillToolTipManager and ElementSpritesDatabase.
            m.SkillToolTipManager = m.ElementSpritesDatabase = Add<SkillToolTip>($"{p}/Tooltip", t =>
            {
                t.Skill_Name = Label($"{p}/Tooltip/Name");
                t.Skill_Cost = Label($"{p}/Tooltip/Cost");
                t.Skill_ToolTip = Label($"{p}/Tooltip/Description");
                t.Skill_PowHit = Label($"{p}/Tooltip/Power");
                t.Skill_Icon = Add<Image>($"{p}/Tooltip/Icon");
                t.Element_1 = Add<Image>($"{p}/Tooltip/Element");
                t.Effect = Add<Image>($"{p}/Tooltip/Effect");
                // Reflection fills every public Sprite field of SkillToolTip with the sprite named
                // after that field. A Sprite field added later is filled the same way without
                // changing this code.
                foreach (var f in typeof(SkillToolTip).GetFields())
                    if (f.FieldType == typeof(Sprite)) f.SetValue(t, Sprite(f.Name));
            });
            // The tip text names right click or Space as the ways to equip a skill.
            m.Page_3_Tips = Label($"{p}/Tips", "Right click or Space to equip a skill.").gameObject;
        }

        /// <summary>
        /// Wires the currency texts, the four item category buttons, the item tooltip and the item
        /// slot prefab.
        /// </summary>
        static void ItemsPage(NBMonUICanvas_Manager m)
        {
            string p = $"{Menu}/Pages/Items";
            m.NBCTokenText = Label($"{p}/REC");
            m.RealmShardsText = Label($"{p}/RES");
            // Each category button passes its category as a string to the one ItemTypeButtons
            // method.
            m.Consumable = Button($"{p}/Consumable", () => m.ItemTypeButtons("Consumable"));
            m.Capture = Button($"{p}/Capture", () => m.ItemTypeButtons("Capture"));
            m.KeyItem = Button($"{p}/KeyItem", () => m.ItemTypeButtons("KeyItem"));
            m.Artifacts = Button($"{p}/Artifacts", () => m.ItemTypeButtons("Artifacts"));
            m.ItemSlotParent = Obj($"{p}/Slots");
            m.ItemTooltipCanvasGroup = Add<CanvasGroup>($"{p}/Tooltip", g => g.alpha = 0);
            m.ItemNameText_Tooltip = Label($"{p}/Tooltip/Name");
            m.ItemDescriptionText_Tooltip = Label($"{p}/Tooltip/Description");
            m.ItemIcon_Tooltip = Add<Image>($"{p}/Tooltip/Icon");
            m.Page_4_Tips = Label($"{p}/Tips", "Hover an item to read it.").gameObject;

            // The slot object is tagged and fully wired (component, button, highlight, feedback
            // children) before EngineHost.Prefab is called. The value it returns is what the
            // manager keeps.
            var prefab = Obj("ItemSlot");
            prefab.tag = "ItemButton";
            var slot = Add<NBMonUI_Canvas_ItemSlotUI>("ItemSlot", s =>
            {
                s.ItemIcon = Add<Image>("ItemSlot/Icon");
                s.QuantityText = Label("ItemSlot/Quantity");
                s.EquippedImage = Highlight("ItemSlot/Equipped", "Equipped");
                s.ItemFrame = Add<Image>("ItemSlot/Frame");
                s.SFX = "Hover";
            });
            // Both OnItemUse and OnEquipArtifact run on every click of a slot.
            var use = Button("ItemSlot", slot.OnItemUse);
            use.onClick.AddListener(slot.OnEquipArtifact);
            Highlight("ItemSlot/Highlight", "Highlight");
            Add<MMFeedbacks>("ItemSlot/Feedbacks/selected");
            Add<MMFeedbacks>("ItemSlot/Feedbacks/deselected");
            m.ItemSlotPrefab = EngineHost.Prefab(prefab);
        }

        /// <summary>
        /// Wires the PC page: storage switch buttons, menu buttons, the stored-NBMon tooltip, the
        /// release dialog and the NBMon slot prefab.
        /// </summary>
        static void StellaPCPage(NBMonUICanvas_Manager m)
        {
            string p = $"{Menu}/Pages/PC";
            // Index 0 selects the local PC and 1 the blockchain PC.
            Button($"{p}/Local", () => m.SwitchStellaPC(0));
            Button($"{p}/Blockchain", () => m.SwitchStellaPC(1));
            Button($"{p}/TeamManage", () => m.StellaPCMenuButton("TeamManage"));
            // The "Log" button passes the string "NBMonLog", not its own name.
            Button($"{p}/Log", () => m.StellaPCMenuButton("NBMonLog"));
            m.Stella_NBMonSlot_Parent = Obj($"{p}/Slots").transform;
            m.StellaNBMonTooltip = Add<CanvasGroup>($"{p}/Tooltip", g => g.alpha = 0);
            m.Stella_MonsterLabel = MonsterLabel($"{p}/Tooltip/Label").gameObject;
            m.Stella_NBMon_Icon = Add<Image>($"{p}/Tooltip/Icon");
            m.Stella_NBMon_Element_1 = Add<Image>($"{p}/Tooltip/Element1");
            m.Stella_NBMon_Element_2 = Add<Image>($"{p}/Tooltip/Element2");
            m.Stella_NBMon_Mutation = Add<Image>($"{p}/Tooltip/Mutation");
            m.Stella_NBMonBaseStats = Label($"{p}/Tooltip/Stats");
            m.Page_5_Tips = Label($"{p}/Tips", "Click a stored NBMon to take it into the team.").gameObject;
            m.Page_5_Text = Label($"{p}/Text", "Stella's Portable PC");
            // The release dialog starts inactive. Yes calls ReleaseNBMon and No calls ResetStuffs.
            m.Page_5_NBMonReleaseObject = Inactive(Obj($"{p}/Release"));
            m.Page_5_NBMonReleaseText = Label($"{p}/Release/Text");
            Button($"{p}/Release/Yes", m.ReleaseNBMon);
            Button($"{p}/Release/No", m.ResetStuffs);

            // Follows the same prefab pattern as the item slot: tag, wire, then EngineHost.Prefab,
            // with the result stored on the manager.
            var prefab = Obj("NBMonSlot");
            prefab.tag = "NBMonSlot";
            var slot = Add<NBMonUI_Canvas_StellaNBMonSlot>("NBMonSlot", s =>
            {
                s.NBMonImage = Add<Image>("NBMonSlot/Icon");
                s.SFXName = "Release";
                s.SFXNamePointerEnter = "Hover";
            });
            // A click on a slot calls the slot's own transfer method; the tip text describes this
            // as taking the NBMon into the team.
            Button("NBMonSlot", slot.TransferThisNBMonToPlayerInformationTeamManager);
            Highlight("NBMonSlot/MonsterFrame/Highlight", "Highlight");
            Add<MMFeedbacks>("NBMonSlot/Feedbacks/selected");
            Add<MMFeedbacks>("NBMonSlot/Feedbacks/deselected");
            m.Stella_NBMonSlot_Prefab = EngineHost.Prefab(prefab);
        }

        /// <summary>
        /// Shared by the equipped and learnable slots. It tags the object "SkillButton" and reads
        /// its texts from the details path. Its SFX names "Hover" and "Equip" are both in
        /// MenuAudio's SFX list.
        /// </summary>
        static NBMonUI_Canvas_SkillSlots SkillSlot(NBMonUICanvas_Manager m, string path, string details, NBMonUI_Canvas_SkillSlots.SkillSlotType type)
        {
            Obj(path).tag = "SkillButton";
            return Add<NBMonUI_Canvas_SkillSlots>(path, s =>
            {
                s.NBMonUICanvas_Manager = m;
                s.SlotType = type;
                s.SkillNameText = Label($"{details}/Name");
                s.SkillCost = Label($"{details}/Cost");
                s.PowerIcon = Add<Image>($"{details}/Power");
                s.SkillPower = Label($"{details}/Power/Value");
                s.PointerEnter = "Hover";
                s.EquipUnequip = "Equip";
            });
        }

        /// <summary>
        /// Used for the four team labels and for the PC tooltip label, so all of them get the same
        /// six children.
        /// </summary>
        static OnScreenMonsterLabel MonsterLabel(string path) => Add<OnScreenMonsterLabel>(path, l =>
        {
            l.monsterName = Label($"{path}/Name");
            l.levelText = Label($"{path}/Level");
            l.hpText = Label($"{path}/HP");
            l.energyText = Label($"{path}/Energy");
            l.hpSlider = Add<Slider>($"{path}/HPBar");
            l.epSlider = Add<Slider>($"{path}/EnergyBar");
        });

        /// <summary>A marker image, hidden until a script shows it.</summary>
        static Image Highlight(string path, string sprite)
        {
            // The sprite is set first and the object is then deactivated, so the caller gets a
            // ready but hidden image.
            var image = Add<Image>(path, i => i.sprite = Sprite(sprite));
            Inactive(image.gameObject);
            return image;
        }

        /// <summary>The persistent music manager and sound manager a debug start carries; a scene
        /// that arrives with copies drops them (DontDestroyThisGameObject, MMSoundManager).</summary>
        static void MenuAudio()
        {
            // The child handler is created first so that it can be handed to the MusicManager
            // below. It shares the "MMSoundManager" path with the MMSoundManager.
            var handler = Add<MMSoundManagerChildHandler>("MMSoundManager");
            Add<MMSoundManager>("MMSoundManager");
            var music = Obj("Music Manager");
            // The object's tag and DontDestroyThisGameObject.TagName use the same string,
            // "MusicManager".
            music.tag = "MusicManager";
            Add<DontDestroyThisGameObject>("Music Manager", d => d.TagName = "MusicManager");
            Add<AudioSource>("Music Manager");
            Add<MusicManager>("Music Manager", mm =>
            {
                // Background music volume starts at 0.8 and SFX volume at 1.
                mm.BGMSFXVolumeData = Add<BGMSFXVolumeData>("Music Manager", v => { v.BGMVolumeData = 0.8f; v.SFXVolumeData = 1f; });
                mm.ThisMMSoundChildHandler = handler;
                mm.musicDatas = new List<MusicManager.MusicData>();
                mm.sfxDatas = new List<MusicManager.MusicData>();
                // Both music entries get a clip created under their own name with the length
                // argument 120f, and both get id 1.
                foreach (var name in new[] { "NBMonUICanvasLobby", "Pondry Hills" })
                    mm.musicDatas.Add(new MusicManager.MusicData { audioName = name, MusicClip = AudioClip.Create(name, 120f), id = 1 });
                // The ten SFX names include every name played or assigned in this scene: "Button
                // 1", "Hover", "Equip" and "Release". Their clips are created with 0.5f and no id.
                foreach (var name in new[] { "UIOpen", "UIClose", "Button 1", "Button 2", "Button 3", "Button 4", "CancelButton", "Hover", "Equip", "Release" })
                    mm.sfxDatas.Add(new MusicManager.MusicData { audioName = name, MusicClip = AudioClip.Create(name, 0.5f) });
                // The default music options use the Music track with looping on, volume 1 and ID
                // 1, the same id as the music entries. The SFX defaults use the Sfx track at
                // volume 1 without setting Loop.
                Serialized(mm, "defaultMusicOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Music, Loop = true, Volume = 1f, ID = 1 });
                Serialized(mm, "defaultSFXOption", new MMSoundManagerPlayOptions { MmSoundManagerTrack = MMSoundManager.MMSoundManagerTracks.Sfx, Volume = 1f });
            });
        }

        /// <summary>
        /// Creates a new VolumeProfile on each call and adds a Beautify override to it.
        /// NBMonUICanvas discards the returned Volume.
        /// </summary>
        static Volume BeautifyVolume() => Add<Volume>("Global Volume", v =>
        {
            v.profile = ScriptableObject.CreateInstance<VolumeProfile>();
            v.profile.Add<Beautify.Universal.Beautify>();
        });

        /// <summary>Sets a private [SerializeField] field, as the scene file does.</summary>
        static void Serialized(object target, string field, object value)
            => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }
}
