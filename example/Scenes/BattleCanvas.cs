// The battle scene's canvases: the command menu, the skill cards, the item menu, the message box,
// the team (switch) panel, the tooltips, the speed and camera toggles and the end-of-battle panel,
// with the inspector's event wiring; and the cutscene objects the dynamic camera plays.
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A listener as the inspector stores it: kept when the scripts clear theirs.</summary>
        static void Persistent(UnityEvent e, UnityAction call) => UnityEditor.Events.UnityEventTools.AddPersistentListener(e, call);

        /// <summary>
        /// Builds the battle canvas root with its managers and fills in each panel under fixed
        /// "Canvas/..." paths. The order matters: the menu buttons, the item manager and the end
        /// canvas must exist before the final block adds the command menu's click listeners. It
        /// then builds the team panel and returns the root. The battle manager, the database object
        /// and the mock player are the only sources for databases, inventory and the player object.
        /// </summary>
        static GameObject BattleCanvas(BattleManager manager, GameObject db, MockReferenceManager mock)
        {
            var canvasGo = Obj("Canvas");
            var canvas = canvasGo.AddComponent<BattleCanvasManager>().L();
            var buttons = canvasGo.AddComponent<AllBattleButtonsScript>().L();
            var navigation = canvasGo.AddComponent<BattleMenuNavigation>();
            // The description manager gets the same canvas manager and the skill and item
            // databases the battle manager holds, plus the passive database component found on db.
            var description = canvasGo.AddComponent<BattleDescriptionManager>();
            description.CanvasManager = canvas;
            Set(description, "SkillDatabase", manager.skillDatabase);
            Set(description, "PassiveDatabase", db.GetComponent<PassiveDatabase>());
            Set(description, "ItemDatabase", manager.ItemDatabase);
            TooltipCanvases(canvasGo.AddComponent<TooltipCanvasManager>());
            // One inventory object feeds both the item menu's PlayerItemInventory and the end
            // canvas's PlayerInventory lookup further down.
            var inventory = mock.thisPlayer.playerInventoryData;

            // The command menu
            canvas.BattleMenuObject = Obj("Canvas/BattleMenu");
            // Keyed by command type so the five buttons can be wired by kind after the loop: into
            // the canvas manager, into the button script and, at the end, to their click actions.
            var menu = new Dictionary<BattleCanvasManager.SelectorInputType, Button>();
            foreach (var type in new[] { BattleCanvasManager.SelectorInputType.Abilities, BattleCanvasManager.SelectorInputType.Inventory,
                         BattleCanvasManager.SelectorInputType.Wait, BattleCanvasManager.SelectorInputType.Team, BattleCanvasManager.SelectorInputType.Escape })
            {
                // The child path and the label text both come from the enum name, so Wait becomes
                // "Canvas/BattleMenu/Wait" with the label "Wait".
                string path = "Canvas/BattleMenu/" + type;
                var b = menu[type] = Button(path);
                Label(path + "/Text", type.ToString());
                // Each command button carries its own selector data: its type, its selected and
                // unselected feedback under its own path, its icon image and its background, which
                // is the button's own Image.
                var data = b.gameObject.AddComponent<BattleMenuSelectorData>();
                Set(data, "selectorInputType", type);
                Set(data, "onSelectedFeedback", Feedback(path + "/Selected"));
                Set(data, "onUnSelectedFeedback", Feedback(path + "/Unselected"));
                data.SelectorIcon = Add<Image>(path + "/Icon");
                data.SelectorBG = b.GetComponent<Image>();
            }
            Set(canvas, "AbilitiesButton", menu[BattleCanvasManager.SelectorInputType.Abilities].gameObject);
            Set(canvas, "InventoryButton", menu[BattleCanvasManager.SelectorInputType.Inventory].gameObject);
            Set(canvas, "WaitButton", menu[BattleCanvasManager.SelectorInputType.Wait].gameObject);
            Set(canvas, "TeamButton", menu[BattleCanvasManager.SelectorInputType.Team].gameObject);
            Set(canvas, "EscapeButton", menu[BattleCanvasManager.SelectorInputType.Escape].gameObject);
            // The button script's QuestButton is given the Abilities button; the other four fields
            // match their command type by name.
            Set(buttons, "QuestButton", menu[BattleCanvasManager.SelectorInputType.Abilities]);
            Set(buttons, "ItemButton", menu[BattleCanvasManager.SelectorInputType.Inventory]);
            Set(buttons, "WaitButton", menu[BattleCanvasManager.SelectorInputType.Wait]);
            Set(buttons, "TeamButton", menu[BattleCanvasManager.SelectorInputType.Team]);
            Set(buttons, "EscapeButton", menu[BattleCanvasManager.SelectorInputType.Escape]);
            buttons.DescriptionObject = Obj("Canvas/BattleMenu/Description");
            // Kept in a variable because every item card below adds this component's
            // UseItemThisTurn as a second click listener.
            var itemButton = canvasGo.AddComponent<ItemButtonScript>();
            itemButton.ItemButton = menu[BattleCanvasManager.SelectorInputType.Inventory];
            canvasGo.AddComponent<TeamButtonScript>().TeamButton = menu[BattleCanvasManager.SelectorInputType.Team];

            // The message box
            canvas.movementDescriptionParent = Obj("Canvas/Message");
            // The button script is given the same message parent the canvas manager holds, so both
            // refer to one object.
            canvas.movementDescription = Add<Text>("Canvas/Message/Text");
            buttons.MovementDescriptionObject = canvas.movementDescriptionParent;

            // The skill menu: cards spawned per monster, the selector and the target prompt
            canvas.SkillMenuObject = Obj("Canvas/SkillMenu");
            // Canvas groups are added to the skill menu and the selector; the menu background is a
            // sibling object, not a child of the skill menu.
            canvas.SkillMenuObject.AddComponent<CanvasGroup>();
            canvas.SkillMenuObjectBG = Obj("Canvas/SkillMenuBG");
            canvas.SelectorObject = Obj("Canvas/Selector");
            canvas.SelectorObject.AddComponent<CanvasGroup>();
            var skills = canvas.SkillMenuObject.AddComponent<BattleMenuInputSkillCanvas>();
            skills.skillParent = canvas.SkillMenuObject;
            skills.skillContainer = Obj("Canvas/SkillMenu/Skills");
            // The card prefab is built once here, and the skill canvas spawns its copies into
            // skillContainer.
            skills.skillCardPrefab = SkillCardPrefab();
            skills.returnToBattleMenuContainer = Obj("Canvas/SkillMenu/Return");
            skills.rechooseSkillContainer = Obj("Canvas/SkillMenu/Rechoose");
            skills.askChooseNBmon = Inactive(Label("Canvas/SkillMenu/AskTarget", "Choose the target").gameObject);
            skills.askGoBackPrevMonster = Inactive(Label("Canvas/SkillMenu/AskBack", "Press Escape to go back").gameObject);
            skills.monsterName = Add<Text>("Canvas/SkillMenu/Prompt");
            // The navigation's music field is given the battle manager's own GameObject, along
            // with the skill menu and its background.
            Set(navigation, "playThisMusicScene", manager.gameObject);
            Set(navigation, "skillMenuParent", canvas.SkillMenuObject);
            Set(navigation, "skillsBG", canvas.SkillMenuObjectBG);

            // The item menu
            var items = canvasGo.AddComponent<ItemBattleManager>().L();
            items.ItemDataBase = manager.ItemDatabase;
            items.StatusEffectDatabase = db.GetComponent<StatusEffectIconDatabase>();
            items.PlayerItemInventory = inventory;
            // The item canvas is built inactive, and its content is filled in under the same path
            // below.
            items.ItemBattleInventoryCanvas = Inactive(Obj("Canvas/Items"));
            // Builds three item cards, Item0 to Item2. Their click listeners are persistent and
            // run in the order they are added: the card's UseItem first, then the turn-spending
            // UseItemThisTurn.
            for (int i = 0; i < 3; i++)
            {
                string path = "Canvas/Items/Item" + i;
                var card = ItemCard(path);
                Persistent(card.pressButton.onClick, card.UseItem);
                Persistent(card.pressButton.onClick, itemButton.UseItemThisTurn);
                items.ItemCards.Add(card.gameObject);
            }
            // The page and close buttons under the item canvas call straight into the item
            // manager.
            Button("Canvas/Items/Left", items.LeftButton);
            Button("Canvas/Items/Right", items.RightButton);
            Button("Canvas/Items/Close", items.CloseItemCanvas);
            // The account manager on the battle manager is given the same item manager instance.
            manager.PlayFabAccountManager.ItemBattleManager = items;

            // The speed toggle, the dynamic camera toggle and the screen fades
            manager.FastFowardLogic = Add<FastFowardLogic>("Canvas/FastForward", f =>
            {
                f.NormalSpeedSprite = Sprite("1x");
                f.FastFowardSprite = Sprite("2x");
                f.ButtonIcon = Add<Image>("Canvas/FastForward/Icon");
                f.ButtonIcon.sprite = f.NormalSpeedSprite;
                f.SpeedText = Inactive(Label("Canvas/FastForward/SpeedText", "2x").gameObject);
            });
            // Binds to the instance assigned on the line above, so the assignment has to come
            // first.
            Button("Canvas/FastForward", manager.FastFowardLogic.OnFastFowardButton);
            manager.BattleTransitionCanvas = Add<BattleTransitionCanvas>("Canvas/Transition", t =>
            {
                t.WhiteBG = Add<CanvasGroup>("Canvas/Transition/White");
                // Only the black fade gets its alpha set to 0 here; the white one keeps the
                // CanvasGroup default of 1.
                t.BlackBG = Add<CanvasGroup>("Canvas/Transition/Black", g => g.alpha = 0);
            });

            // The end-of-battle panel
            canvas.BattleEnd = Inactive(Obj("Canvas/BattleEnd"));
            canvas.BattleEndText = Label("Canvas/BattleEnd/Title");
            canvas.NBShardsGive = Inactive(Label("Canvas/BattleEnd/Shards", "NB Shards earned!").gameObject);
            // The battle manager's EndCanvas and this local refer to the same component, which
            // lives on the BattleEnd panel.
            var end = manager.EndCanvas = canvas.BattleEnd.AddComponent<BattleEndCanvas>().L();
            end.RES_Text = Label("Canvas/BattleEnd/RES");
            end.REC_Text = Label("Canvas/BattleEnd/REC");
            Set(end, "PlayerComponent", mock.thisPlayerGameObject);
            Set(end, "ItemDatabase", manager.ItemDatabase);
            end.PlayerInventory = inventory.GetComponent<PlayerInventoryData>();
            end.RewardTransform = Obj("Canvas/BattleEnd/Rewards").transform;
            // The reward card prefab gets its frame image from its own Image and a TextMeshProUGUI
            // text. The item database is the battle manager's, the same one the end canvas holds.
            end.RewardCardPrefab = Prefab("RewardCard", typeof(RewardFramesComponent), typeof(Image));
            var reward = end.RewardCardPrefab.GetComponent<RewardFramesComponent>();
            reward.ItemDatabase = manager.ItemDatabase;
            reward.ThisFrameImage = end.RewardCardPrefab.GetComponent<Image>();
            reward.Text = end.RewardCardPrefab.AddComponent<TextMeshProUGUI>();
            // Four EXP cards, EXP0 to EXP3. Each has name, requirement, gained and level texts and
            // two sliders, one for before the gain and one for after. Each card is stored inactive
            // in the end canvas's list in index order.
            for (int i = 0; i < 4; i++)
            {
                string path = "Canvas/BattleEnd/EXP" + i;
                var card = Add<NBMonEXPCard>(path);
                card.NBMonName = Label(path + "/Name");
                card.NBMonEXPRequirement = Label(path + "/Required");
                card.NBMonEXPGained = Label(path + "/Gained");
                card.NBMonLevel = Label(path + "/Level");
                card.DefaultEXPSlider = Add<Slider>(path + "/Before");
                card.GainedEXPSlider = Add<Slider>(path + "/After");
                end.EXPCards.Add(Inactive(card.gameObject));
            }
            Button("Canvas/BattleEnd/Return", canvas.ReturnToWorld);

            // The wiring of the command menu
            var menuButton = manager.GetComponent<BattleMenuButton>();
            // These are runtime listeners added with AddListener, unlike the persistent ones on
            // the item and skill cards. The Abilities button calls ChooseSkill with true.
            menu[BattleCanvasManager.SelectorInputType.Abilities].onClick.AddListener(() => menuButton.ChooseSkill(true));
            menu[BattleCanvasManager.SelectorInputType.Inventory].onClick.AddListener(items.ItemCanvasButton);
            menu[BattleCanvasManager.SelectorInputType.Wait].onClick.AddListener(manager.WaitFunction);
            menu[BattleCanvasManager.SelectorInputType.Team].onClick.AddListener(() => manager.GetComponent<BattleMenuInputSwitchCanvas>().PreparehMonsterViaTeamManager());
            menu[BattleCanvasManager.SelectorInputType.Escape].onClick.AddListener(manager.EscapeBattleButton);
            // Puts the command menu in the list of objects the button script switches off when the
            // battle ends.
            buttons.AllObjectsNeedsToBeTurnedOffWhenBattleEnds.Add(canvas.BattleMenuObject);

            // The team panel is built under its own "TeamCanvas" root, outside "Canvas".
            TeamCanvas(db);
            return canvasGo;
        }

        /// <summary>
        /// Builds a card around a button at PATH and returns its OnScreenSkill. It serves three
        /// purposes: item cards, the skill card prefab and the team panel's skill cards. The Name
        /// and Quantity labels fill skillNameLabel and skillEnergyLabel, the button's own Image is
        /// the background colour image, and the feedbacks sit under PATH/Selected and
        /// PATH/Unselected.
        /// </summary>
        static OnScreenSkill ItemCard(string path)
        {
            var b = Button(path);
            var card = b.gameObject.AddComponent<OnScreenSkill>();
            card.pressButton = b;
            card.skillNameLabel = Label(path + "/Name");
            card.skillEnergyLabel = Label(path + "/Quantity");
            card.skillImageLabel = Add<Image>(path + "/Icon");
            card.bgColorImage = b.GetComponent<Image>();
            card.elementIcon = Add<Image>(path + "/Element");
            Set(card, "onSelectedFeedback", Feedback(path + "/Selected"));
            Set(card, "onUnSelectedFeedback", Feedback(path + "/Unselected"));
            // OPEnter and Click are given the fixed strings "Button 1" and "Button 2"; every card
            // built here shares them.
            card.OPEnter = "Button 1";
            card.Click = "Button 2";
            return card;
        }

        static GameObject SkillCardPrefab()
        {
            // Built at the root path "SkillCard" from the same parts as an item card, then turned
            // into a prefab.
            var card = ItemCard("SkillCard");
            card.gameObject.AddComponent<SkillCard>();
            // Persistent listeners are serialized with the object, so spawned copies keep them;
            // runtime AddListener calls are not serialized. On a press, the card's
            // OnSkillButtonPress runs before SkillCard.ChooseSkill.
            Persistent(card.pressButton.onClick, card.OnSkillButtonPress);
            Persistent(card.pressButton.onClick, card.GetComponent<SkillCard>().ChooseSkill);
            // A hover over a spawned card opens the skill card tooltip with the card's own data.
            TooltipTriggers(card.gameObject, TooltipCanvasManager.CanvasType.Skillcard);
            return EngineHost.Prefab(card.gameObject);
        }

        /// <summary>The tooltip canvases a hovered skill card, passive or status icon shows.</summary>
        static void TooltipCanvases(TooltipCanvasManager tooltips)
        {
            // Each tooltip object gets a CanvasGroup at alpha 0, so all three start invisible
            // until a trigger shows them.
            GameObject Tooltip(string name)
            {
                var go = Obj("Canvas/Tooltips/" + name, typeof(RectTransform));
                go.AddComponent<CanvasGroup>().alpha = 0;
                return go;
            }
            tooltips.skillCardCanvas = Tooltip("SkillCard");
            var skill = tooltips.skillCardCanvas.AddComponent<TooltipSkill>();
            skill.description = Label("Canvas/Tooltips/SkillCard/Description");
            // The element box and its Image share one path, so the image sits on the box's own
            // object; the element name is a child label.
            skill.boxElement = Add<CCBoxElement>("Canvas/Tooltips/SkillCard/Element", e =>
            {
                e.elementName = Label("Canvas/Tooltips/SkillCard/Element/Name");
                e.image = Add<Image>("Canvas/Tooltips/SkillCard/Element");
            });
            tooltips.passiveCardCanvas = Tooltip("Passive");
            // The passive tooltip uses the same TooltipStatusEffect component as the status-effect
            // tooltip, with its own description label.
            tooltips.passiveCardCanvas.AddComponent<TooltipStatusEffect>().description = Label("Canvas/Tooltips/Passive/Description");
            tooltips.statusEffectCanvas = Tooltip("StatusEffect");
            tooltips.statusEffectCanvas.AddComponent<TooltipStatusEffect>().description = Label("Canvas/Tooltips/StatusEffect/Description");
        }

        /// <summary>Hovering opens the tooltip of the given type with this object's data; leaving hides it.</summary>
        static void TooltipTriggers(GameObject on, TooltipCanvasManager.CanvasType type)
        {
            // The enter trigger points dataLocation at the hovered object itself, so the tooltip
            // reads that object's data. The exit trigger needs no settings.
            var enter = on.AddComponent<TooltipTriggerEnter>();
            enter.passCanvasType = type;
            enter.dataLocation = on;
            on.AddComponent<TooltipTriggerExit>();
        }

        /// <summary>The team panel the Team command and a faint open: four member cards with their
        /// switch-in buttons.</summary>
        static void TeamCanvas(GameObject db)
        {
            // The player canvas manager holds the panel, the close button and the mesh spawn
            // point. The team manager lives on the panel and holds the monster details and the
            // four member bridges.
            var player = Add<PlayerCanvasManager>("TeamCanvas");
            player.TeamCanvasParent = Inactive(Obj("TeamCanvas/Team"));
            player.TeamCanvasCloseButton = Inactive(Button("TeamCanvas/Close").gameObject);
            player.NBMonMeshSpawnLocation = Obj("TeamCanvas/MeshSpawn");
            var team = Add<TeamCanvasManager>("TeamCanvas/Team").L();
            // The close button exists before the team manager, so its listener is added only once
            // the manager has been created on the line above.
            player.TeamCanvasCloseButton.GetComponent<Button>().onClick.AddListener(team.CloseCanvasParentLogic);
            team.canvasStatus = TeamCanvasManager.CanvasStatus.Normal;
            team.NBMonImage = Add<Image>("TeamCanvas/Team/Picture");
            Set(team, "NBMonDescriptionText", Label("TeamCanvas/Team/Description"));
            // MonsterDatabase and skillDatabase are both given the db GameObject itself, not a
            // component found on it.
            Set(team, "MonsterDatabase", db);
            Set(team, "skillDatabase", db);
            var cards = new List<GameObject>();
            // Four skill cards, Skill0 to Skill3, built with the same card maker as the item cards
            // but without any click listeners.
            for (int i = 0; i < 4; i++) cards.Add(ItemCard("TeamCanvas/Team/Skills/Skill" + i).gameObject);
            Set(team, "NBMonSkillCards", cards);
            team.StatsPanel = Obj("TeamCanvas/Team/Stats");
            team.OverallStatsText = Label("TeamCanvas/Team/Stats/Overall");
            team.PotentialStatsText = Label("TeamCanvas/Team/Stats/Potential");
            team.EffortValueText = Label("TeamCanvas/Team/Stats/Effort");
            team.PassiveText = Label("TeamCanvas/Team/Passives");
            team.SkillToolTip = Add<SkillToolTip>("TeamCanvas/Team/ElementIcons", t =>
            {
                // Reflects over SkillToolTip's public fields. Each field of type Sprite gets the
                // sprite named after the field, so a field named X receives Sprite("X"); fields of
                // other types are left alone.
                foreach (var f in typeof(SkillToolTip).GetFields())
                    if (f.FieldType == typeof(Sprite)) f.SetValue(t, Sprite(f.Name));
            });
            team.Element_1 = Add<Image>("TeamCanvas/Team/Element1");
            team.Element_2 = Add<Image>("TeamCanvas/Team/Element2");
            // The mesh position and the mesh parent both come from the player manager's single
            // spawn object.
            team.NBMonMeshPosition = player.NBMonMeshSpawnLocation.transform;
            team.NBMonMeshParentGameObject = player.NBMonMeshSpawnLocation;
            // Four member slots, Member0 to Member3. Each has a canvas group, a monster label with
            // an inactive Fainted marker, status icons under Label/Statuses and a Switch In
            // button. The bridge and the button are added to the two lists at the same index.
            for (int i = 0; i < 4; i++)
            {
                string path = "TeamCanvas/Team/Member" + i;
                var bridge = Add<CPMonsterTeamBridge>(path);
                bridge.canvasGroup = bridge.gameObject.AddComponent<CanvasGroup>();
                var label = bridge.onScreenMonsterLabel = MonsterLabelTexts(bridge.gameObject, path);
                label.FaintedText = Inactive(Obj(path + "/Fainted"));
                var icons = bridge.onScreenStatusEffect = bridge.gameObject.AddComponent<OnScreenStatusEffect>();
                icons.statusEffectIconDatabase = db.GetComponent<StatusEffectIconDatabase>();
                icons.statusEffectContainer = Obj(path + "/Label/Statuses");
                icons.statusEffectPrefab = StatusIconPrefab();
                var swap = Button(path + "/SwitchIn");
                Label(path + "/SwitchIn/Text", "Switch In");
                // The switch logic is bound to this slot's bridge, and a click calls its SwapIn.
                var logic = swap.gameObject.AddComponent<SwitchInButtonLogic>();
                logic.monsterTeamBridge = bridge;
                swap.onClick.AddListener(logic.SwapIn);
                // The bridge holds its switch-in button inactive.
                Set(bridge, "switchInButton", Inactive(swap.gameObject));
                team.allMonsterTeamBridge.Add(bridge);
                team.SwapInButtons.Add(swap);
            }
        }

        /// <summary>The cutscene manager with the camera shots its lists name (one shot each here).</summary>
        static void BattleCutscenes()
        {
            // The toggle button at "Canvas/DynamicCamera" calls EnableDisableDynamicCamera, and
            // the object marked Off is a child of it. The slate camera starts inactive, and the
            // main camera is found under "Main Camera".
            var cutscenes = Add<BattleCutsceneManager>("Cutscenes").L();
            cutscenes.DynamicCameraDisableObject = Obj("Canvas/DynamicCamera/Off");
            Button("Canvas/DynamicCamera", cutscenes.EnableDisableDynamicCamera);
            cutscenes.MainCamera = Obj("Main Camera").transform;
            cutscenes.SlateCamera = Inactive(Obj("Cutscenes/SlateCamera")).transform;
            cutscenes.SharedCutsceneParent = Obj("Cutscenes/Shared");
            // The start camera position is (0, 5, -12) with no rotation.
            cutscenes.CameraPosition = new Vector3(0, 5, -12);
            cutscenes.CameraRotation = Quaternion.identity;
            foreach (var list in new[] { "idleCutscenes", "startingCutscenes", "startingCutscenesBoss", "choosingCutscenes", "endingCutscenes",
                         "NBMonTeam1_Slot0_SpecialAttackCutscene", "NBMonTeam1_Slot1_SpecialAttackCutscene", "NBMonTeam2_Slot0_SpecialAttackCutscene",
                         "NBMonTeam2_Slot1_SpecialAttackCutscene", "battleCutscenes", "enemyBattleCutscenes", "teamCutscenes", "enemyCutscenes", "sharedNBMonAttackingCutscenes" })
            {
                // One Cutscene per name, placed at "Cutscenes/" plus the name, for the fourteen
                // names listed. Each name must match a public field of type List<Slate.Cutscene>
                // on BattleCutsceneManager: an unknown name makes GetField return null and the
                // call on it throws, and a field of another type fails the cast.
                var shot = Add<Slate.Cutscene>("Cutscenes/" + list);
                ((List<Slate.Cutscene>)typeof(BattleCutsceneManager).GetField(list).GetValue(cutscenes)).Add(shot);
            }
        }

        /// <summary>A monster label's name, HP, energy and level texts and its two bars under PATH/Label.</summary>
        static OnScreenMonsterLabel MonsterLabelTexts(GameObject on, string path)
        {
            // The label is added to ON while its texts and bars are built under PATH/Label; the
            // team member slots use it with the member's own path.
            var label = on.AddComponent<OnScreenMonsterLabel>();
            label.LabelParent = Obj(path + "/Label");
            label.monsterName = Label(path + "/Label/Name");
            label.hpText = Label(path + "/Label/HP");
            label.energyText = Label(path + "/Label/Energy");
            label.levelText = Label(path + "/Label/Level");
            label.hpSlider = Add<Slider>(path + "/Label/HPBar");
            label.epSlider = Add<Slider>(path + "/Label/EnergyBar");
            return label;
        }
    }
}
