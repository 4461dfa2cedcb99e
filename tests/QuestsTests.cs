/*
 * Exercises the dialogue-driven quest flow in MiniIsland. Quests are set through Lua commands and
 * advanced by pickups, captures and battle checks, and the results are read from the popup, the
 * journal, the mini panel, the NPC marker and the waypoint. Some steps build the capture and
 * battle components by hand and call them directly, so the counters move without a real capture or
 * fight. Other tests cover sending quest states and Lua variables to PlayFab and loading them
 * back, Lua helpers that change scene objects or hand out NBMons, the cheat console, and tutorials
 * shown by name.
 */
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class QuestsTests
    {
        const string Capsule = "Player Character/Colliders/Capsule";
        const string Panel = "Quest Canvas/Quest List/Quest Panel(Clone)/";

        static string Text(string path) => Play.Find(path).GetComponent<TMP_Text>().text;

        /// <summary>
        /// Target of the first QuestWayPoint found, which is null once the waypoint points at
        /// nothing.
        /// </summary>
        static Transform WaypointTarget => Object.FindObjectOfType<QuestWayPoint>().target;

        /// <summary>
        /// Activates the quest through Lua, runs the check that dialogue calls so markers and
        /// panels refresh, then lets one frame pass.
        /// </summary>
        static Play GiveQuest(Play play, string quest) => play.Run($"lua SetQuestState(\"{quest}\", \"active\")", "lua CheckQuestObject_InDialogue()", "frames 1");

        [Fact]
        public void QuestFromDialoguePopsUpCountsItsObjectivesInTheJournalAndMovesItsMarkers()
        {
            var play = new Play("MiniIsland").Run("frames 2");
            var marker = Play.Find("Mira/Quest Marker").GetComponent<SpriteRenderer>();
            // Before any quest is given, Mira's marker shows an available quest in yellow.
            Assert.Equal(("Icon_QuestAvailable", Color.yellow), (marker.sprite.name, marker.color));

            // Ten frames let the new quest popup fade in.
            GiveQuest(play, "Meadow Trouble").Run("call QuestManager QuestManager.TriggerThisPopUpQuestInDialogueSystem 0", "frames 10");
            Assert.Equal("Meadow Trouble", Text("Canvas/New Quest Popup/Title"));
            Assert.True(Play.Find("Canvas/New Quest Popup").GetComponent<CanvasGroup>().alpha > 0);
            Assert.Equal(Color.grey, marker.color);
            Assert.Same(Play.Find("Leafox Meadow").transform, WaypointTarget);
            // The mini panel starts the herb objective at 0 of 1.
            Assert.Equal("(0 / 1) Herb bundle collected", Text("Mini Quest Panel/Mini Quest Panel Entry(Clone)/Objective 1"));
            play.Run("key L", "frames 1");
            Assert.False(Play.Find("Mini Quest Panel").activeSelf);

            // A pickup, a capture (as the capture hands it to the quest system) and a battle win
            // (its defeated monster's counter, then the battle end's quest check).
            play.Run("enter Quest Items/Herb Bundle " + Capsule, "key F", "frames 2");
            // The database gets its own counter and trigger components. A Leafox object whose
            // counter names Leafox_Captured is then passed to it as a caught monster.
            var database = new GameObject("WildNBMon_Database").AddComponent<WildNBMon_Database>();
            database.IncrementOnDestroy = database.gameObject.AddComponent<IncrementOnDestroy>();
            database.DialogueSystemTrigger = database.gameObject.AddComponent<DialogueSystemTrigger>();
            var leafox = new GameObject("Leafox_Behavior");
            leafox.AddComponent<IncrementOnDestroy>().variable = "Leafox_Captured";
            database.CatchedNBMonToDialogueSystemVariable(leafox.name, leafox.GetComponent<IncrementOnDestroy>(), leafox.AddComponent<DialogueSystemTrigger>());
            var battle = new GameObject("Battle Quests").AddComponent<BattleQuestManager>();
            var trigger = battle.gameObject.AddComponent<DialogueSystemTrigger>();
            // The battle trigger fires only once Leafox_Defeated reaches 2 and then sets
            // returnToNPC. After one defeat, this first CheckQuest leaves the quest active.
            trigger.condition.luaConditions = new[] { "Variable[\"Leafox_Defeated\"] >= 2" };
            trigger.luaCode = "SetQuestState(\"Meadow Trouble\", \"returnToNPC\")";
            battle.QuestTriggers = new List<DialogueSystemTrigger> { trigger };
            new IncrementOnDestroy { variable = "Leafox_Defeated" }.TryIncrement();
            battle.CheckQuest();

            play.Run("key J", "frames 1");
            Assert.Equal(0, Time.timeScale);
            // The journal shows each objective's count. Done objectives are yellow and the
            // unfinished one, 1 of 2 defeats, is white.
            Assert.Equal(new[] { "(1 / 1) Herb bundle collected", "(1 / 1) Leafox captured", "(1 / 2) Leafox defeated" },
                new[] { 1, 2, 3 }.Select(i => Text(Panel + "Objective " + i)));
            Assert.Equal(new[] { Color.yellow, Color.yellow, Color.white }, new[] { 1, 2, 3 }.Select(i => Play.Find(Panel + "Objective " + i).GetComponent<TMP_Text>().color));

            // J closes the journal. The second defeat then meets the at-least-2 condition, so
            // CheckQuest moves the quest to returnToNPC.
            play.Run("key J");
            new IncrementOnDestroy { variable = "Leafox_Defeated" }.TryIncrement();
            battle.CheckQuest();
            play.Run("key J", "frames 1");
            Assert.Equal("Return to Mira.", Text(Panel + "Objective"));
            Assert.Equal(("Icon_QuestSuccess", Color.yellow), (marker.sprite.name, marker.color));

            // Completing the quest hides the marker and clears the waypoint. The journal was
            // closed by the first J, so time runs at 1 again.
            play.Run("key J", "lua SetQuestState(\"Meadow Trouble\", \"success\")", "lua FinishedQuest_InDialogue()", "lua CheckQuestObject_InDialogue()", "frames 1");
            Assert.False(marker.gameObject.activeSelf);
            Assert.Null(WaypointTarget);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TheJournalStaysOpenWithoutTheNBMonMenuSingleton()
        {
            // The setup clears the NBMon menu singleton before the first frame.
            var play = new Play("MiniIsland", () => LoadNewScene_NBMonUICanvas.instance = null).Run("frames 2", "key J", "frames 2");
            Assert.True(Play.Find("Quest Canvas").activeSelf);
            Assert.DoesNotContain("NullReferenceException", play.Log);
        }

        [Fact]
        public void NpcVoiceKeepsTheWaypointAndTheMiniPanelShowsTheSameDistance()
        {
            var play = GiveQuest(new Play("MiniIsland").Run("frames 2"), "Lost Key");
            // The NPC voice must leave the waypoint on Old Bridge, the Lost Key target.
            play.Run("call QuestManager QuestManager.PlayNPCVoice Mira");
            Assert.Same(Play.Find("Old Bridge").transform, WaypointTarget);
            const string mini = "Mini Quest Panel/Mini Quest Panel Entry(Clone)/";
            // The distance is parsed with the invariant culture and formatted with no decimals, so
            // 12.4 M in the panel must appear as (12 M) in the title.
            var distance = float.Parse(Text(mini + "Distance").Replace(" M", ""), System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal($"Lost Key\n({distance:F0} M)", Text(mini + "Title"));
        }

        // Two counters no dialogue has set are saved with the database's initial values.
        [Fact]
        public void QuestStatesAndVariablesGoToTheCloudAndComeBackWithTheirTypes()
        {
            var play = ItemsTests.LoggedIn(new Play("MiniIsland"));
            // Setting the quest state and running the check uploads the quest and variable data.
            play.Run("lua Variable[\"Met_Mira\"] = true", "lua Variable[\"Leafox_Defeated\"] = 2",
                "lua SetQuestState(\"Meadow Trouble\", \"returnToNPC\")", "lua CheckQuestObject_InDialogue()", "frames 2");
            Assert.Contains("Updating PlayerQuestData and PlayerVariableData to PlayFab Player Title Data done!", play.Log);

            // The local values are overwritten before the fetch, so the checks below can pass only
            // if the load restores them.
            play.Run("lua Variable[\"Met_Mira\"] = false", "lua Variable[\"Leafox_Defeated\"] = 0", "lua SetQuestState(\"Meadow Trouble\", \"active\")",
                "call PlayFabQuest PlayFabQuest.GetDataFromPlayFab", "frames 2");
            Assert.Equal(QuestState.ReturnToNPC, QuestLog.GetQuestState("Meadow Trouble"));
            // Lost Key was never set and comes back Unassigned.
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Lost Key"));
            // One Lua expression checks that Met_Mira came back as a boolean, Leafox_Defeated as a
            // number of at least 2, and Leafox_Captured as 0.
            Assert.Equal("true", Lua.Run("return Variable[\"Met_Mira\"] == true and Variable[\"Leafox_Defeated\"] >= 2 and Variable[\"Leafox_Captured\"] == 0").AsString);
        }

        [Fact]
        public void DialogueLuaSetsObjectsActiveDestroysThemAndGivesAnNBMonToTheTeamOrStorage()
        {
            var play = new Play("MiniIsland").Run("frames 1", "lua SetActiveObject(\"Old Bridge\")", "lua DestroyObjectInDialogue(\"Fallen Tree\")", "frames 1");
            Assert.True(Play.Find("Old Bridge/Planks").activeSelf);
            Assert.False(Play.Find("Old Bridge/Broken Gap").activeSelf);
            Assert.Null(Play.Find("Fallen Tree"));
            // A second destroy finds nothing and logs the not-found message.
            play.Run("lua DestroyObjectInDialogue(\"Fallen Tree\")");
            Assert.Contains("Fallen Tree not found!", play.Log);

            for (int i = 0; i < 5; i++) play.Run("lua AddNBMon()");
            // After five calls the team holds four monsters and storage holds one, Sprout.
            Assert.Equal(4, Play.Find("GameManager/Player Data/PlayerTeam").GetComponent<TeamManager>().teamList.Count);
            Assert.Equal("Sprout", Play.Find("GameManager/Player Data/StellaPC").GetComponent<TeamManager>().teamList.Single().nickName);
        }

        [Fact]
        public void BackQuoteOpensTheConsoleWhoseCommandsRun()
        {
            var play = GiveQuest(new Play("MiniIsland").Run("frames 1"), "Meadow Trouble");
            play.Run("type GUI -list", "frames 1", "key Return", "frames 1");
            // With the console closed, typed commands draw nothing. BackQuote opens it, and -list
            // then draws the command list.
            Assert.Empty(GUI.Drawn);
            play.Run("key BackQuote", "type GUI -list", "frames 1", "key Return", "frames 1");
            Assert.Contains("-WinBattle - Wins the current battle", GUI.Drawn);

            play.Run("type GUI -CompleteCurrentQuest", "frames 1", "key Return");
            Assert.Contains("All Current Quests Completed!", play.Log);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Meadow Trouble"));
            // Only the active quest is completed, and the never-given Lost Key stays Unassigned.
            Assert.Equal(QuestState.Unassigned, QuestLog.GetQuestState("Lost Key"));

            // Outside a battle there is no "Battle Manager" for CheatEnd.
            play.Run("type GUI -WinBattle", "frames 1", "key Return");
            // Only the log after the completion message is searched, so the exception found
            // belongs to -WinBattle.
            Assert.Contains("NullReferenceException", play.Log.Substring(play.Log.IndexOf("All Current Quests Completed!")));
            play.Run("key BackQuote", "frames 1");
            // A second BackQuote closes the console, and nothing is drawn.
            Assert.Empty(GUI.Drawn);
        }

        [Fact]
        public void DialogueShowsATutorialByName()
        {
            var play = new Play("MiniIsland").Run("frames 1", "lua DisplayATutorial(\"Crafting\")", "lua DisplayATutorial(\"Fishing\")", "frames 1");
            var shown = Play.Find("Canvas/Tutorial/Panel").transform;
            // After both calls, the panel has exactly one child, the Crafting tutorial.
            Assert.Equal("Crafting Tutorial(Clone)", shown.Cast<Transform>().Single().name);
            Assert.Equal("Press F at a station to craft.", Text("Canvas/Tutorial/Panel/Crafting Tutorial(Clone)/Text"));
        }
    }
}
