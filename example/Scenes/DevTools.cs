// The developer's tool scene (DevTools): the game's databases with a few entries each, the two test
// teams TurnBasedSimulator fills, and the exporters that turn them into JSON: PlayFabDatabaseSender
// (sent after PlayFabLoginDemo's login), SetupItemForNewPlayer, ItemDatabaseConverter (the catalog
// upload), ElementDatabaseJsonString, FixedBattleDatabase, RandomBattleDatabase and PlayFabTeamManager
// (filled by LoginPlayFabForTesting); the team-order test panel (NBMonSwitchingManager); and the
// character-creation tool (CharacterCreation.cs). The host's part: the PlayFab test account of that
// login.
using System.Collections.Generic;
using PlayFab;
using UnityEngine;
using static Example.SceneKit;
using static NBMonProperties;
using Elements = ElementDatabase.Elements;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the developer tool scene in dependency order. Each database is created first and
        /// kept in a local, so the simulator, the PlayFab sender and the converters below receive
        /// the same instances. The item database is the exception: it is not kept, and the catalog
        /// converter looks it up again by path.
        /// </summary>
        static void DevTools()
        {
            PlayFabServerState.AddAccount("tester", "test.player@example.com", "YOUR_PASSWORD", "Tester");

            // Two skills are built through the Skill helper below. Ember is Fire with energy 10,
            // attack 30 and special attack 0. Bubble is Water with energy 8, attack 0 and special
            // attack 25. Ember is also the name the random battle entry below equips.
            var skills = Add<SkillsDataBase>("Databases/Skills", d => d.skillInfos = new List<SkillsDataBase.SkillInfo>
            {
                Skill("Ember", Elements.Fire, 10, 30, 0), Skill("Bubble", Elements.Water, 8, 0, 25),
            });
            var elements = Add<ElementDatabase>("Databases/Elements", d =>
            {
                // The two live entries form a small loop: Fire beats Nature and loses to Water,
                // and Water beats Fire and loses to Nature. Every empty relation list is created
                // rather than left null.
                d.elementPropDatabase = new List<ElementDatabase.ElementProperties>
                {
                    new ElementDatabase.ElementProperties { element = Elements.Fire, strongAgainst = new List<Elements> { Elements.Nature },
                        weakAgainst = new List<Elements> { Elements.Water }, ineffectiveAgainstSelf = new List<Elements>() },
                    new ElementDatabase.ElementProperties { element = Elements.Water, strongAgainst = new List<Elements> { Elements.Fire },
                        weakAgainst = new List<Elements> { Elements.Nature }, ineffectiveAgainstSelf = new List<Elements>() },
                };
                // The prototype table is a separate list with its own entries. It repeats Fire and
                // adds Crystal, whose only relation is being ineffective against Toxic, so this
                // table differs from the live one above.
                d.elementProp_Prototype = new List<ElementDatabase.ElementProperties_Prototype>
                {
                    new ElementDatabase.ElementProperties_Prototype { element = Elements.Fire, strongAgainst = new List<Elements> { Elements.Nature },
                        weakAgainst = new List<Elements> { Elements.Water }, ineffectiveAgainstSelf = new List<Elements>() },
                    new ElementDatabase.ElementProperties_Prototype { element = Elements.Crystal, strongAgainst = new List<Elements>(),
                        weakAgainst = new List<Elements>(), ineffectiveAgainstSelf = new List<Elements> { Elements.Toxic } },
                };
            });
            // Holds one passive, run at the ActionReceiving position. Its name is the one the
            // random battle entry below lists as a passive.
            var passives = Add<PassiveDatabase>("Databases/Passives", d => d.passiveInfos = new List<PassiveDatabase.PassiveInfo>
            {
                new PassiveDatabase.PassiveInfo { name = "Hot Body", description = "Burns who touches it.", executionPosition = PassiveDatabase.ExecutionPosition.ActionReceiving },
            });
            // Holds one status row: Poisoned, with an HP change of -10 in percent.
            var statuses = Add<StatusEffectIconDatabase>("Databases/StatusEffects", d => d.statusConditionDatabase = new List<StatusEffectIconDatabase.StatusConditionData>
            {
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = StatusEffect.Poisoned, description = "Loses HP each turn.", HPChangesInPercent = -10, passiveName = "" },
            });
            // Kept for both the simulator and the PlayFab sender.
            var monsters = MonsterDatabase("Databases/NBMonDatabase");
            // Not kept in a local. The catalog converter later reaches this component through the
            // same "Databases/Items" path string, so the two paths must stay equal.
            Add<InventoryItems>("Databases/Items", d =>
            {
                // Potion restores 50 HP. Trap Ball is a capture item with rate 0.4. Every status
                // list of both items is given as an empty list.
                d.ItemDataBase = new List<Items>
                {
                    new Items { Name = "Potion", Information = "Heals 50 HP.", Type = ItemCategory.Usable, HPRecovery = 50, ArtifactEffect = "",
                        AddStatusEffectDescription = "", AddStatusEffects = new List<StatusEffectInfo>(), RemovesStatusEffects = new List<StatusEffectInfo>() },
                    new Items { Name = "Trap Ball", Information = "Catches a weakened NBMon.", Type = ItemCategory.Capture, CaptureItemType = CaptureItemType.NBMonCaptureItem,
                        CaptureRate = 0.4f, ArtifactEffect = "", AddStatusEffectDescription = "", AddStatusEffects = new List<StatusEffectInfo>(), RemovesStatusEffects = new List<StatusEffectInfo>() },
                };
            });

            // Both teams are created with no members set here. The same two objects go to the
            // simulator, the sender and the testing login, so whatever one tool puts in them, the
            // others see.
            var playerTeam = Add<TeamManager>("Teams/PlayerTeam");
            var enemyTeam = Add<TeamManager>("Teams/EnemyTeam");
            Add<TurnBasedSimulator>("Tools/TurnBasedSimulator", s =>
            {
                s.thisPlayerInformation = playerTeam;
                s.enemyInformation = enemyTeam;
                s.monsterDatabase = monsters;
                s.skillDatabase = skills;
            });

            // The sender receives every database kept above except the items, plus both teams.
            Add<PlayFabDatabaseSender>("PlayFabDatabaseSender", s =>
            {
                s.SkillsDatabase = skills;
                s.ElementDatabase = elements;
                s.PassiveDatabase = passives;
                s.StatusEffectIconDatabase = statuses;
                s.NBMonDatabase = monsters;
                s.thisPlayerInformation = playerTeam;
                s.enemyPlayerInformation = enemyTeam;
            });
            Add<PlayFabLoginDemo>("Tools/PlayFabLoginDemo");
            // Each of the three id lists holds a single entry.
            Add<SetupItemForNewPlayer>("Tools/SetupItemForNewPlayer", s =>
            {
                s.PlayFabInstanceIDs = new List<string> { "000002" };
                s.DuplicateBy5 = new List<string> { "000000" };
                s.DuplicateBy10 = new List<string> { "000001" };
            });
            // Depends on the item database added above: the object at "Databases/Items" must carry
            // the InventoryItems component for GetComponent to return it.
            Add<ItemDatabaseConverter>("Tools/ItemDatabaseConverter", c => c.ItemDatabase = Obj("Databases/Items").GetComponent<InventoryItems>());
            Add<ElementDatabaseJsonString>("Tools/ElementDatabaseJsonString", e => e.ElementDatabase = elements);
            // Holds one fixed battle: one owner with a single female Aquaff at level 6 and
            // potential 30.
            Add<FixedBattleDatabase>("Tools/FixedBattleDatabase", f => f.FixedBattleData = new List<FixedNBMonBattleDatabase>
            {
                new FixedNBMonBattleDatabase { OwnerName = "Ranger Bo", MonsterTeam = new List<NBMonDataSave> { Mon("Aquaff", Gender.Female, level: 6, potential: 30) } },
            });
            // Holds one random battle pool with a level range of 4 and a single Pyrook entry. Its
            // skill and passive names match entries in the skill and passive databases above.
            Add<RandomBattleDatabase>("Tools/RandomBattleDatabase", r => r.RandomBattleData = new List<NBMonBattleDatabase>
            {
                new NBMonBattleDatabase { LevelRange = 4, MonsterDatas = new List<NBMonData>
                {
                    new NBMonData { MonsterID = "Pyrook", MonsterNickname = "Pyrook", EquipSkill = new List<string> { "Ember" }, InheritedSkill = new List<string>(), Passive = new List<string> { "Hot Body" } },
                } },
            });
            // Kept because the testing login below receives it through reflection.
            var teamJson = Add<PlayFabTeamManager>("Tools/PlayFabTeamManager");
            Add<LoginPlayFabForTesting>("Tools/LoginPlayFabForTesting", l =>
            {
                l.PlayerTeam = playerTeam;
                l.EnemyTeam = enemyTeam;
                // The PlayFabTeamManager field of LoginPlayFabForTesting is a non-public instance
                // field, so it is written through reflection. If that field is renamed or removed,
                // GetField returns null and SetValue throws a NullReferenceException while the
                // scene is being built.
                typeof(LoginPlayFabForTesting).GetField("PlayFabTeamManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(l, teamJson);
            });
            // The team-order panel builds its own team rather than using the two above.
            TeamSwitching();
            CharacterCreationTool();
        }

        /// <summary>The team-order test panel (NBMonSwitchingManager): a slot's Switch button picks
        /// that member, a Place With button swaps it into that slot, Cancel drops the pick.</summary>
        static void TeamSwitching()
        {
            // The panel's team holds three members, but the loop below builds four slots. Slot 3
            // therefore gets buttons and a name label but has no member at index 3.
            var team = Add<TeamManager>("Teams/SwitchTeam", t => t.teamList = new List<NBMonDataSave> { Mon("Pyrook"), Mon("Aquaff"), Mon("Steamlet") });
            const string panel = "Canvas/Team Switching";
            Obj(panel, typeof(TeamManager)); // the picked member's scratch slot
            // The manager sits on the panel object itself, next to the scratch TeamManager added
            // on the previous line.
            var switching = Add<NBMonSwitchingManager>(panel);
            Set(switching, "Team1Information", team.gameObject);
            var names = new List<TMPro.TextMeshProUGUI>();
            var pick = new List<UnityEngine.UI.Button>();
            var placeWith = new List<UnityEngine.UI.Button>();
            // Each slot k gets three objects under "Slotk": a name label, a Switch button and a
            // Place With button. They are added to the three lists in slot order, so list index k
            // always means slot k when the lists are handed to the manager below.
            for (int i = 0; i < 4; i++)
            {
                // A for statement's loop variable is one variable shared by all iterations.
                // Copying it gives each lambda its own value; without the copy, every button would
                // call the manager with 4, the value i holds after the loop ends.
                int slot = i;
                names.Add(Label($"{panel}/Slot{i}/Name"));
                pick.Add(Button($"{panel}/Slot{i}/Switch", () => switching.SwitchButton(slot)));
                placeWith.Add(Button($"{panel}/Slot{i}/Place With", () => switching.SwitchWithButton(slot)));
            }
            // The lists are handed over only after the loop has filled them with all four slots.
            Set(switching, "NBMonName_Text", names);
            Set(switching, "NBMon_Switch_Button", pick);
            Set(switching, "NBMon_SwitchPlaceWith_Button", placeWith);
            Set(switching, "NBMonThatWantToSwitch_Text", Label(panel + "/Picked"));
            // Cancel is bound directly to the manager's CancelSwitch method group.
            Set(switching, "CancelSwitchButton", Button(panel + "/Cancel", switching.CancelSwitch));
        }

        /// <summary>
        /// Only the name, element, energy and the two attack values vary between skills. Every list
        /// is created empty and the description is set, so no field of the skill is left null.
        /// </summary>
        static SkillsDataBase.SkillInfo Skill(string name, Elements element, int energy, int attack, int spAttack) => new SkillsDataBase.SkillInfo
        {
            skillName = name, skillDescription = "", skillElement = element, energyRequired = energy, attack = attack, specialAttack = spAttack,
            aiTargetType = new List<SkillsDataBase.AITargetType>(), statusEffectList = new List<StatusEffectInfo>(), removeStatusEffectList = new List<StatusEffectInfo>(),
            statusEffectListSelf = new List<StatusEffectInfo>(), removeStatusEffectListSelf = new List<StatusEffectInfo>(), StatusEffectDescription = "",
        };
    }
}
