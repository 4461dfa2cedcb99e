// Quests and dialogue hooks in the world scene (MiniIsland): the quest database (two quests, the
// counted variables) and the dialogue manager that loads it, the journal's panels, the new-quest
// popup, the waypoint, the quest-giving NPCs with their markers and the quest location, the cloud
// save of quests (PlayFabQuest), the objects and functions dialogue Lua acts on, the debug console
// and the tutorial panel.
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void Quests(PlayerInventoryData inventory, InventoryItems items)
        {
            // The QuestManager is read from an existing object, and its DialogueDatabase is filled
            // in place before the dialogue manager is given it.
            var quests = Obj("QuestManager").GetComponent<QuestManager>();
            var database = quests.DialogueDatabase;
            // Each tuple holds an objective's text, its target count and its counter variable; the
            // 1, 1 and 2 repeat the number in the text.
            database.items.Add(Quest(1, "Meadow Trouble", "Mira", "Leafox Meadow", "Help Mira calm the meadow.", "Return to Mira.",
                (" / 1) Herb bundle collected", 1, "Herb_Bundles_Collected"),
                (" / 1) Leafox captured", 1, "Leafox_Captured"),
                (" / 2) Leafox defeated", 2, "Leafox_Defeated")));
            // With no objectives, Quest stops after Display Name, so this quest has eight fields
            // and no Entry Count.
            database.items.Add(Quest(2, "Lost Key", "Toma", "Old Bridge", "Find Toma's key by the old bridge.", "Bring the key to Toma."));
            // These variable names match the objectives' variable strings; Met_Mira is a Boolean
            // that no objective counts.
            database.variables.Add(Variable(1, "Herb_Bundles_Collected", FieldType.Number, "0"));
            database.variables.Add(Variable(2, "Leafox_Captured", FieldType.Number, "0"));
            database.variables.Add(Variable(3, "Leafox_Defeated", FieldType.Number, "0"));
            database.variables.Add(Variable(4, "Met_Mira", FieldType.Boolean, "false"));
            // The database is complete by the time the dialogue manager takes it as
            // initialDatabase.
            Add<DialogueSystemController>("Dialogue Manager", d => d.initialDatabase = database);

            quests.QuestPanelPrefab = QuestPanel("Quest Panel");
            quests.MiniQuestPanelPrefab = QuestPanel("Mini Quest Panel Entry");
            quests.ThisPopupComponent = Add<NewQuestPopup>("Canvas/New Quest Popup", p =>
            {
                p.QuestTitleText = Label("Canvas/New Quest Popup/Title");
                // The popup's group starts at alpha 0, so the popup is invisible until something
                // raises it; Timer is 2.
                p.ThisCanvasGroup = Add<CanvasGroup>("Canvas/New Quest Popup", g => g.alpha = 0);
                p.Timer = 2;
            });
            quests.QuestTitleText = Label("Quest Canvas/Right Panel/Title");
            quests.QuestLocationText = Label("Quest Canvas/Right Panel/Location");
            quests.QuestObjectiveText = Label("Quest Canvas/Right Panel/Objective");
            // There are three requirement labels, as many as the most objectives any quest here
            // has (Meadow Trouble has three).
            quests.QuestObjectiveRequirementText_1 = Label("Quest Canvas/Right Panel/Requirement 1");
            quests.QuestObjectiveRequirementText_2 = Label("Quest Canvas/Right Panel/Requirement 2");
            quests.QuestObjectiveRequirementText_3 = Label("Quest Canvas/Right Panel/Requirement 3");
            quests.QuestWayPoint = Add<QuestWayPoint>("Canvas/Quest Waypoint", w =>
            {
                w.WaypointImage = Add<Image>("Canvas/Quest Waypoint/Icon");
                w.DistanceText = Label("Canvas/Quest Waypoint/Distance");
                w.MinimapWaypoint = Obj("Minimap Quest Marker");
            });
            quests.ItemDatabase = items;
            quests.playerInventoryData = inventory;
            // Asset builds the highlight object; GetComponent reads back the NPCQuestHighlight
            // that the lambda added.
            quests.NPCQuestHighlight = Asset("NPC Quest Highlight", go =>
            {
                var h = go.AddComponent<NPCQuestHighlight>();
                h.QuestAvailableSprite = Sprite("Icon_QuestAvailable");
                h.QuestSuccessSprite = Sprite("Icon_QuestSuccess");
            }).GetComponent<NPCQuestHighlight>();
            // This reads quests.PublicKeyboardBinding, and it returns at once if the world's menus
            // already put a PlayerMainMenuButton on the menu.
            PauseMenuUntilWorldMenus(quests);

            // The NPC names equal the quests' NPC fields, Mira and Toma.
            Npc("Mira", new Vector3(8, 0, 20));
            Npc("Toma", new Vector3(-5, 0, 12));
            // The object's name equals Meadow Trouble's Location field; its three minimap
            // waypoints start inactive, as many as that quest has objectives.
            var meadow = Add<SubQuestChecker>("Leafox Meadow", s => s.MultipleQuestWayPointsInMiniMap = new List<GameObject>
            {
                Inactive(Obj("Leafox Meadow/Herb Patch")), Inactive(Obj("Leafox Meadow/Leafox Den")), Inactive(Obj("Leafox Meadow/Battle Ring")),
            });
            meadow.transform.position = new Vector3(30, 0, 25);
            // The herb bundle counts for the quest when it is picked up (destroyed).
            Add<IncrementOnDestroy>("Quest Items/Herb Bundle", i => i.variable = "Herb_Bundles_Collected");

            // PlayFabQuest is given the same database object that the dialogue manager loads.
            Add<PlayFabQuest>("PlayFabQuest", p => p.UsedDialogueDatabase = database);
            DialogueObjects();
            Add<DebugController>("Debug Console", d => d.style = new GUIStyle());
            Add<TutorialManager>("Canvas/Tutorial", t =>
            {
                // tutorialObject is set by name through Set; each entry pairs a name with a panel
                // built by TutorialPanel.
                Set(t, "tutorialObject", new List<TutorialManager.DisplayTutorial>
                {
                    new TutorialManager.DisplayTutorial { name = "Throwing", prefab = TutorialPanel("Throwing Tutorial", "Q and E pick a throwable; click to throw it.") },
                    new TutorialManager.DisplayTutorial { name = "Crafting", prefab = TutorialPanel("Crafting Tutorial", "Press F at a station to craft.") },
                });
                t.spawnLocation = Obj("Canvas/Tutorial/Panel");
            });
        }

        /// <summary>A quest as the journal reads its fields: 0 name, 2 objective, 3 return objective,
        /// 5 giver NPC, 6 location, 7 title, 8 objective count; then per objective its text, its target
        /// (in the field title) and the Lua variable that counts it.</summary>
        static Item Quest(int id, string name, string npc, string location, string description, string returnText,
            params (string text, int target, string variable)[] objectives)
        {
            // Fields are appended in call order, so the order of the Field calls gives the indices
            // the summary lists.
            var quest = new Item { id = id };
            void Field(string title, string value) => quest.fields.Add(new Field { title = title, value = value });
            Field("Name", name);
            Field("Group", "Pondry Hills");
            Field("Description", description);
            Field("Success Description", returnText);
            Field("Trackable", "true");
            Field("NPC", npc);
            Field("Location", location);
            Field("Display Name", name);
            // A quest without objectives ends here, with fields 0 to 7 only.
            if (objectives.Length == 0) return quest;
            // Entry Count is twice the number of objectives less one: three objectives give 5.
            Field("Entry Count", (objectives.Length * 2 - 1).ToString());
            // Each objective adds four fields after index 8, so objective i (counting from 0)
            // starts at 9 + 4i; Meadow Trouble ends with 21 fields.
            for (int i = 0; i < objectives.Length; i++)
            {
                Field($"Entry {i + 1} State", "unassigned");
                Field($"Entry {i + 1}", objectives[i].text);
                // The target count becomes the field's title and its value is empty: Leafox
                // defeated adds a field titled "2".
                Field(objectives[i].target.ToString(), "");
                Field($"Entry {i + 1} Variable", objectives[i].variable);
            }
            return quest;
        }

        /// <summary>
        /// Only the Initial Value field carries the type; the Name field keeps the default.
        /// </summary>
        static Variable Variable(int id, string name, FieldType type, string initial) => new Variable
        {
            id = id,
            fields = new List<Field> { new Field { title = "Name", value = name }, new Field { title = "Initial Value", value = initial, type = type } },
        };

        static GameObject QuestPanel(string name)
        {
            // The CanvasGroup type passed to Prefab is read back here to feed QuestDescription.
            var panel = Prefab(name, typeof(CanvasGroup));
            var d = panel.AddComponent<QuestDescription>();
            d.ThisCanvasGroup = panel.GetComponent<CanvasGroup>();
            d.QuestTitle = Child(panel, "Title").AddComponent<TextMeshProUGUI>();
            d.QuestObjective = Child(panel, "Objective").AddComponent<TextMeshProUGUI>();
            d.QuestObjective_1 = Child(panel, "Objective 1").AddComponent<TextMeshProUGUI>();
            d.QuestObjective_2 = Child(panel, "Objective 2").AddComponent<TextMeshProUGUI>();
            d.QuestObjective_3 = Child(panel, "Objective 3").AddComponent<TextMeshProUGUI>();
            d.QuestDistance = Child(panel, "Distance").AddComponent<TextMeshProUGUI>();
            d.QuestIcon = Child(panel, "Icon").AddComponent<Image>();
            return panel;
        }

        /// <summary>A quest giver: its marker above the head, its name label and the waypoint spot.</summary>
        static void Npc(string name, Vector3 position)
        {
            // Every child path hangs under the NPC's name, so the name has to be the scene
            // object's name.
            Obj(name).transform.position = position;
            Add<NPCQuestIndicator>(name, i =>
            {
                // The marker starts inactive and gets a SpriteRenderer, held as
                // NPCQuestIndicatorSprite.
                i.ThisGameObject = Inactive(Obj(name + "/Quest Marker"));
                i.NPCQuestIndicatorSprite = i.ThisGameObject.AddComponent<SpriteRenderer>();
            });
            Add<NPC3DText>(name + "/Label", t =>
            {
                t.NPCName = name;
                t.NPC3DTextObject = t.gameObject;
                t.ThisNPC3DText = t.gameObject.AddComponent<TextMesh>();
                t.DistanceToDisappear = 15;
            });
            // The waypoint spot sits 2.5 above the NPC.
            Obj(name + "/QuestWaypointPosition").transform.localPosition = new Vector3(0, 2.5f, 0);
        }

        /// <summary>What dialogue Lua acts on: a bridge to repair, a fallen tree to clear, an NBMon to
        /// give, and the functions that do it.</summary>
        static void DialogueObjects()
        {
            Add<SetActiveInstance>("Old Bridge", s =>
            {
                // The planks start inactive and the broken gap active; SetActiveInstance lists
                // them as the objects to turn on and off.
                s.SetActiveTrueObjects = new List<GameObject> { Inactive(Obj("Old Bridge/Planks")) };
                s.SetActiveFalseObjects = new List<GameObject> { Obj("Old Bridge/Broken Gap") };
            }).transform.position = new Vector3(-12, 0, 30);
            Obj("Fallen Tree").transform.position = new Vector3(-8, 0, 26);
            // All three dialogue function components share the one Dialogue Functions object.
            Add<SetActiveLua>("Dialogue Functions");
            Add<DestroyObject_DS>("Dialogue Functions");
            Add<AddNBMonFromDialogue>("Dialogue Functions", a =>
            {
                // Both teams are read from MenuData by the keys PlayerTeam and StellaPC.
                a.PlayerTeam = MenuData.PlayerData<TeamManager>("PlayerTeam");
                a.StellaTeam = MenuData.PlayerData<TeamManager>("StellaPC");
                a.NPCTeamList = Add<TeamManager>("Dialogue Functions/Gift NBMon", t => t.teamList = new List<NBMonDataSave>
                {
                    // The species' skills, and its stats at level 5 with the default potentials (three times
                    // the base, as NBMonStatsCalculation works them out from the monster database).
                    new NBMonDataSave
                    {
                        // hp and energy equal their maximums, so the gift arrives with full health
                        // and energy; speed and battleSpeed are both 30.
                        nickName = "Sprout", monsterId = "Leafox", uniqueId = "gift-001", level = 5, skillList = new List<string> { "Tackle", "Leech Bite" },
                        hp = 135, maxHp = 135, energy = 150, maxEnergy = 150, speed = 30, battleSpeed = 30, attack = 60, specialAttack = 60, defense = 45, specialDefense = 45
                    },
                });
            });
        }

        static GameObject TutorialPanel(string name, string text)
        {
            var panel = Prefab(name, typeof(CanvasGroup));
            // The panel's only child holds the tutorial text.
            Child(panel, "Text").AddComponent<TextMeshProUGUI>().text = text;
            return panel;
        }

        /// <summary>The pause menu the journal and the crafting menu close and fade is built with the
        /// world's menus; while they are not in this scene, a bare one stands in.</summary>
        static void PauseMenuUntilWorldMenus(QuestManager quests)
        {
            const string menu = "Canvas/Main Menu";
            // When WorldMenus has already built the real menu, nothing below runs.
            if (Obj(menu).GetComponent<PlayerMainMenuButton>() != null) return;
            Add<PlayerMainMenuButton>(menu, p =>
            {
                p.PublicKeyboardBinding = quests.PublicKeyboardBinding;
                // These groups use the same paths that WorldMenus fills with its location, realm
                // and HUD groups.
                p.LocationText = Add<CanvasGroup>("Canvas/Location Text");
                p.RealmInformation = Add<CanvasGroup>("Canvas/Realm Information");
                p.disableTheseCanvasGroupIfActive = new List<CanvasGroup> { Add<CanvasGroup>("Canvas/HUD") };
            });
            var navigation = Add<MainMenuNavigationKeyboard>(menu);
            foreach (var highlight in new[] { "InventoryHighLight", "QuestHighLight", "OptionHighLight" })
                Set(navigation, highlight, Inactive(Obj(menu + "/" + highlight)));
            // The quit button gets no handler, and its Inline is made inactive.
            Button(menu + "/Quit Button");
            Inactive(Obj(menu + "/Quit Button/Inline"));
            // The quest manager is linked to this bare menu's navigation, just as WorldMenus links
            // it to the full one.
            Set(quests, "mainMenuNavigationKeyboard", navigation);
        }
    }
}
