/*
 * Checks the NBMon menu and the world scenes around it through the Play harness. Opening the menu
 * pauses time and loads NBMonUICanvas. Its labels, tabs and pages show and change the team,
 * skills, items and storage, and closing it saves the team to PlayFab and returns to the world.
 * Small helpers read TMP text by path and reach the shared MenuData objects, so assertions cover
 * both what the UI shows and the data behind it. Most tests start NBMonUICanvas directly, while a
 * few go through SelnoRia or DevLogin to cover sign-in, saving and PlayFab item use.
 */
using System.Linq;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Root path of the menu panel, which every menu path below is built on.
        /// </summary>
        const string P = "NBMonPanelUICanvas/Panel/";

        /// <summary>
        /// Reads text through TMP_Text, the base of both TextMeshProUGUI and world-space
        /// TextMeshPro, so either kind of object works.
        /// </summary>
        static string Text(string path) => Example.Commands.Find(path).GetComponent<TMP_Text>().text;
        /// <summary>
        /// Label n shows team member n, with label 0 first.
        /// </summary>
        static string Name(int label) => Text($"{P}Labels/Label{label}/Name");
        static Example.MenuData Data => Example.MenuData.Assets;
        static TeamManager Team => Example.MenuData.PlayerData<TeamManager>("PlayerTeam");
        /// <summary>
        /// ToArray copies the member's equipped skill names, so the result is a snapshot that later
        /// edits do not change.
        /// </summary>
        static string[] Skills(int member) => Data.PlayerTeam.teamList[member].skillList.ToArray();
        /// <summary>
        /// Lists the clip name of each active AudioSource under MMSoundManager. It does not check
        /// whether the source is playing right now.
        /// </summary>
        static string[] Playing() => Example.Commands.Find("MMSoundManager").GetComponentsInChildren<AudioSource>().Select(a => a.clip.name).ToArray();

        [Fact]
        public void WorldBootstrapSignsInLoadsTeamAndBagIntoTheMenuAndRestoresTheQuestSave()
        {
            // Started on its own, the world signs in as Selno and restores the quest save, so
            // Welcome Back is already a success.
            var play = new Play("SelnoRia").Run("frames 6");
            Assert.Contains("Successfully logged in as Selno", play.Log);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Welcome Back"));

            play.Run("key I", "frames 60", $"click {P}Tabs/Items", "frames 1");
            Assert.Equal(new[] { "Bubbles", "Blaze", "Sprout", "Zap" }, Enumerable.Range(0, 4).Select(Name));
            Assert.Equal("Potion", Example.Commands.Find(P + "Pages/Items/Slots/ItemSlot(Clone)/Icon").GetComponent<Image>().sprite.name);
            // The first item slot is a Potion showing quantity 3.
            Assert.Equal("3", Text(P + "Pages/Items/Slots/ItemSlot(Clone)/Quantity"));
            Assert.Equal(1, Data.Inventory.KeyItemSlots.Single(s => s.ItemName == "Realm Key").Quantity);
        }

        [Fact]
        public void WithASessionOpenTheBootstrapSignsInNoOneAndLoadsThatAccount()
        {
            // DevLogin opens a session first, so the world reuses that account and loads its team
            // instead of signing in as Selno.
            var play = new Play("DevLogin").Run("frames 3", "scene SelnoRia", "frames 6");
            Assert.DoesNotContain("logged in as Selno", play.Log);
            Assert.Equal(new[] { "Pyrolynx", "Aquaphin" }, Team.teamList.Select(m => m.nickName));
        }

        [Fact]
        public void MenuKeyPausesAndLoadsTheMenuAndClosingSavesTheTeamAndPutsThePlayerBack()
        {
            var play = new Play("SelnoRia").Run("frames 10", "hold W 10", "frames 2", "key I", "frames 5");
            Assert.Equal(0f, Time.timeScale);
            // The black screen has begun fading in over the world before the menu scene replaces
            // it.
            Assert.True(Example.Commands.Find("NBMonInventory/Dummy UI Canvas/Black Screen").GetComponent<CanvasGroup>().alpha > 0);

            play.Run("frames 60");
            Assert.Equal("NBMonUICanvas", SceneManager.GetActiveScene().name);
            // Switch mode swaps labels 0 and 2, Bubbles and Sprout, and Escape closes the menu.
            play.Run($"click {P}SwitchButton", $"click {P}Labels/Label0", $"click {P}Labels/Label2", "key Escape", "frames 60");

            Assert.Equal("SelnoRia", SceneManager.GetActiveScene().name);
            // Compared to three decimal places.
            Assert.Equal(5.8f, Example.Commands.Find("Player Character").transform.position.z, 3);
            GetUserDataResult saved = null;
            // The callback assigns saved, which is read only after the next frame command lets the
            // reply arrive.
            PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => saved = r, null);
            play.Run("frames 1", "click Canvas/HUD/Team Button", "frames 1");
            // Bubbles, Blaze, Sprout, Zap with places 0 and 2 swapped gives Sprout, Blaze,
            // Bubbles, Zap.
            Assert.Equal(new[] { "Sprout", "Blaze", "Bubbles", "Zap" }, JsonConvert.DeserializeObject<NBMonDataSave[]>(saved.Data["CurrentPlayerTeam"].Value).Select(m => m.nickName));
            // The two storage boxes are saved under their own keys along with the team.
            Assert.Equal("Fern", JsonConvert.DeserializeObject<NBMonDataSave[]>(saved.Data["StellaPC"].Value)[0].nickName);
            Assert.Equal("Scales", JsonConvert.DeserializeObject<NBMonDataSave[]>(saved.Data["StellaBlockChainPC"].Value)[0].nickName);
            // The HUD team panel opened above already shows the new first member.
            Assert.Equal("Sprout", Text("Canvas/Player Canvas/Team/Label/Name"));
            Assert.Equal("Sprout", Team.teamList[0].nickName);

            // A world with no dialogue panel restores its UI at start and opens the menu too.
            play = new Play("SelnoRia", () =>
            {
                // Runs after awake and before the first frame. It hides the dialogue panel and
                // clears both references to it, so the menu loader has no dialogue object.
                Example.Commands.Find("Dialogue Panel").SetActive(false);
                DialoguePanelInstance.instance = null;
                Example.Commands.Find("NBMonInventory").GetComponent<LoadNewScene_NBMonUICanvas>().DialogueObject = null;
            }).Run("frames 10");
            // The dummy canvas is inactive once the world UI has been restored.
            Assert.False(Example.Commands.Find("NBMonInventory/Dummy UI Canvas").activeSelf);
            play.Run("key I", "frames 60");
            Assert.Equal("NBMonUICanvas", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TeamPanelOpensShowsAndPicksATeamMemberAndCloses()
        {
            var play = new Play("SelnoRia").Run("frames 10", "click Canvas/HUD/Team Button", "frames 1");
            const string team = "Canvas/Player Canvas/Team/";
            Assert.Equal("Bubbles", Text(team + "Label/Name"));
            // With four members, the fourth slot can be picked.
            Assert.True(Example.Commands.Find(team + "Slot3").GetComponent<Button>().interactable);

            play.Run($"click {team}Slot2");
            Assert.Equal("Sprout", Text(team + "Label/Name"));
            // Slot2 is the third member, Sprout, and the picked slot is tinted green.
            Assert.Equal(Color.green, Example.Commands.Find(team + "Slot2").GetComponent<Image>().color);
            play.Run($"click {team}Close");
            // TrimEnd drops the trailing slash so the path names the Team object itself.
            Assert.False(Example.Commands.Find(team.TrimEnd('/')).activeSelf);
        }

        [Fact]
        public void ALabelFillsOverviewAndStatsAndSwitchModeSwapsTwoMonsters()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", $"click {P}Labels/Label1");
            // Label1 is Blaze, and each overview field is read under Pages/ and compared in this
            // order.
            Assert.Equal(new[] { "Cindra", "Hybrid", "Demo-0002", "Selno", "9" },
                new[] { "Team/Species", "Team/Tier", "Team/Id", "Team/Owner", "Team/EXP/Level" }.Select(t => Text(P + "Pages/" + t)));
            Assert.Equal("Female", Example.Commands.Find(P + "Pages/Team/Gender").GetComponent<Image>().sprite.name);
            Assert.Equal("Brawler", Example.Commands.Find(P + "Pages/Team/Element2").GetComponent<Image>().sprite.name);
            // The base stats are one value per line, and only the first two, 95 and 60, are
            // checked.
            Assert.StartsWith("95\n60\n", Text(P + "Pages/Stats/Base"));
            play.Run($"hover {P}Pages/Stats/Passives/Passive0");
            Assert.Equal("Speed rises after a critical hit.", Text(P + "Pages/Stats/PassiveTooltip/Description"));

            // Swapping labels 0 and 3 turns Bubbles, Blaze, Sprout, Zap into Zap, Blaze, Sprout,
            // Bubbles.
            play.Run($"click {P}SwitchButton", $"click {P}Labels/Label0", $"click {P}Labels/Label3");
            Assert.Equal(new[] { "Zap", "Blaze", "Sprout", "Bubbles" }, Enumerable.Range(0, 4).Select(Name));
        }

        [Fact]
        public void CancelledSwitchSwapsNothingAndMutationTextFollowsTheShownMonster()
        {
            // The second SwitchButton click cancels switch mode after Label0 was picked, so
            // clicking Label1 only selects Blaze and nothing is swapped.
            var play = new Play("NBMonUICanvas").Run("frames 1",
                $"click {P}SwitchButton", $"click {P}Labels/Label0", $"click {P}SwitchButton", $"click {P}Labels/Label1");
            Assert.Equal(new[] { "Bubbles", "Blaze" }, new[] { Name(0), Name(1) });
            // Blaze is mutated, and the text changes to No when Sprout, label 2, is shown.
            Assert.Equal("Yes", Text(P + "Pages/Team/Mutation"));
            play.Run($"click {P}Labels/Label2");
            Assert.Equal("No", Text(P + "Pages/Team/Mutation"));
        }

        [Fact]
        public void SkillsEquipUpToFourAndTheLastOneStays()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", $"click {P}Tabs/Skills");
            const string s = P + "Pages/Skills/";
            // Right-clicking a learnable skill equips it. Base1 twice still equips Tackle only
            // once, and Tidal Wave and Heal Pulse then fill the four places after Splash.
            play.Run($"rclick {s}Learnable/Base1", $"rclick {s}Learnable/Base1", $"rclick {s}Learnable/Base2", $"rclick {s}Learnable/Inherited0");
            Assert.Equal(new[] { "Splash", "Tackle", "Tidal Wave", "Heal Pulse" }, Skills(0));
            Assert.Equal("Heal Pulse", Text(s + "Equipped/Slot3/Detail/Name"));

            play.Run($"rclick {s}Equipped/Slot0");
            // Unequipping Slot0 removes Splash, the rest move up, and the fourth slot shows Empty.
            Assert.Equal(new[] { "Tackle", "Tidal Wave", "Heal Pulse" }, Skills(0));
            Assert.Equal("Empty", Text(s + "Equipped/Slot3/Empty"));

            play.Run($"click {P}Labels/Label2", $"rclick {s}Equipped/Slot0");
            // Sprout has only Vine Whip, and right-clicking that last equipped skill leaves it in
            // place.
            Assert.Equal(new[] { "Vine Whip" }, Skills(2));
        }

        [Fact]
        public void PotionsHealAndCureOfflineAndFullOrBattleOnlyUsesAreRefused()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", $"click {P}Tabs/Items", "frames 1");
            const string slots = P + "Pages/Items/Slots/ItemSlot(Clone)";
            // #1 is the Potion slot, and trying it on Blaze makes the tooltip report no effect.
            play.Run($"click {slots}#1", $"click {P}Labels/Label1");
            Assert.Contains("it has no effect", Text(P + "Pages/Items/Tooltip/Description"));
            // Escape cancels the use and leaves the menu open.
            play.Run("key Escape", $"click {P}Labels/Label0", "frames 1");
            // Escape cancelled the pending use, so the click on label 0 spent nothing. The black
            // screen flag is off and Bubbles stays at 70 HP.
            Assert.False(Data.SharedFlags.NBMonUISceneBlackScreen);
            Assert.Equal(70, Data.PlayerTeam.teamList[0].hp);

            play.Run($"click {slots}#1", $"click {P}Labels/Label0", "frames 1");
            var bubbles = Data.PlayerTeam.teamList[0];
            // The Potion raises Bubbles from 70 to 100, clears its status effects, and lowers the
            // slot to 2.
            Assert.Equal(100, bubbles.hp);
            Assert.Empty(bubbles.statusEffectList);
            Assert.Equal("2", Text(slots + "/Quantity"));

            play.Run($"click {slots}#3", $"click {P}Labels/Label0");
            Assert.Equal(100, bubbles.hp);
            // The third slot's item used on the now-full Bubbles is refused: HP stays at 100 and
            // the slot still holds 1.
            Assert.Equal(1, Data.Inventory.ItemSlots[2].Quantity);
        }

        [Fact]
        public void ArtifactsEquipUnderAPowerCapOfFive()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", $"click {P}Tabs/Items", $"click {P}Pages/Items/Artifacts", "frames 1");
            const string slots = P + "Pages/Items/Slots/ItemSlot(Clone)";
            // Equips #2, Power Ring, then #1, Lucky Charm, reaching 5 of 5 power. #3 would exceed
            // the cap, so it is refused.
            play.Run($"click {slots}#2", $"click {slots}#1", $"click {slots}#3");
            Assert.EndsWith("5/5\n\nYour Artifact Power can't hold this much anymore!", Text(P + "Pages/Items/Tooltip/Description"));
            Assert.Equal(new[] { "Power Ring", "Lucky Charm" }, Data.PlayerManager.playerArtifacts);

            // Unequipping frees the power; showing the tab again counts only what is still equipped.
            play.Run($"click {slots}#2", $"click {P}Pages/Items/Consumable", $"click {P}Pages/Items/Artifacts", "frames 1");
            Assert.Equal(new[] { "Lucky Charm" }, Data.PlayerManager.playerArtifacts);
            // With only Lucky Charm left at power 2, Power Ring accounted for 3 of the 5.
            Assert.Equal(2, Data.PlayerManager.playerArtifactPower);
            // Switching tabs away and back rebuilds the slots, and Lucky Charm's slot is still
            // marked equipped.
            Assert.True(Example.Commands.Find(slots + "#1/Equipped").activeSelf);
        }

        [Fact]
        public void PotionOnlineIsConsumedThroughPlayFab()
        {
            var play = new Play("SelnoRia").Run("frames 10", "key I", "frames 60", $"click {P}Tabs/Items", "frames 1");
            play.Run($"click {P}Pages/Items/Slots/ItemSlot(Clone)#1", $"click {P}Labels/Label0", "frames 3");
            // In the world the potion use goes through PlayFab: label 0 shows 90/120, and the item
            // instance's RemainingUses matches the shown quantity of 2.
            Assert.Equal("90/120", Text(P + "Labels/Label0/HP"));
            Assert.Equal("2", Text(P + "Pages/Items/Slots/ItemSlot(Clone)#1/Quantity"));
            Assert.Equal(2, Data.Inventory.ItemSlots.Single(s => s.ItemName == "Potion").PlayFabInstance.RemainingUses);
        }

        [Fact]
        public void MonstersMoveBetweenTeamAndStorageAndOnlyWildOnesAreReleased()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", $"click {P}Tabs/PC", "frames 1");
            const string slots = P + "Pages/PC/Slots/NBMonSlot(Clone)";
            play.Run($"click {slots}#2");
            // The team keeps four members after a storage slot is clicked.
            Assert.Equal(4, Data.PlayerTeam.teamList.Count);

            // ToPC sends label 3 to storage. On the Blockchain page, a left click and then a right
            // click on #1 bring up no release prompt.
            play.Run($"click {P}Labels/Label3/ToPC", "frames 1", $"click {P}Pages/PC/Blockchain", "frames 1", $"click {slots}#1", $"rclick {slots}#1");
            Assert.Equal(3, Data.PlayerTeam.teamList.Count);
            Assert.False(Example.Commands.Find(P + "Pages/PC/Release").activeSelf);

            play.Run($"click {P}Pages/PC/Local", "frames 1", $"click {slots}#2", "frames 1");
            // Slot #2 of the Local page joins the team as its fourth member.
            Assert.Equal(new[] { "Bubbles", "Blaze", "Sprout", "Ashy" }, Data.PlayerTeam.teamList.Select(m => m.nickName));
            Assert.Equal(new[] { "Fern", "Zap" }, Data.StellaPC.teamList.Select(m => m.nickName));

            play.Run($"rclick {slots}#1");
            // Right-clicking a local monster asks before releasing it, and Yes removes Fern from
            // storage.
            Assert.Contains("release Fern", Text(P + "Pages/PC/Release/Text"));
            play.Run($"click {P}Pages/PC/Release/Yes", "frames 1");
            Assert.Equal(new[] { "Zap" }, Data.StellaPC.teamList.Select(m => m.nickName));
        }

        [Fact]
        public void KeysMoveThroughTabsLabelsAndSkillsWithMenuSounds()
        {
            // Two presses of D and then Space open the Stats tab by keys alone.
            var play = new Play("NBMonUICanvas").Run("frames 60", "key D", "key D", "key Space");
            Assert.True(Example.Commands.Find(P + "Pages/Stats").activeSelf);
            play.Run("key A", "key A", "key D", "key Space");
            Assert.Equal("Blaze's Stats", Text(P + "Pages/Stats/Title"));
            Assert.Contains("NBMonUICanvasLobby", Playing());
            // Both the menu's lobby music and the button sound are among the clips on
            // MMSoundManager.
            Assert.Contains("Button 2", Playing());

            play.Run("key D", "key D", "key D", "key D", "key D", "key Space", "key S", "key S", "key Space");
            // Moving to the Skills tab and down the learnable list equips Flame Burst after Ember,
            // and a further choice appends Tackle.
            Assert.Equal(new[] { "Ember", "Flame Burst" }, Skills(1));
            play.Run("key D", "key S", "key Space");
            Assert.Equal(new[] { "Ember", "Flame Burst", "Tackle" }, Skills(1));
        }

        [Fact]
        public void KeysReachEveryLabelColumnAndEveryLearnableSkill()
        {
            var play = new Play("NBMonUICanvas").Run("frames 1", "key A", "key A", "key W");
            // The selected label is shown by its frame's active SelectionVisualIndication child.
            Assert.True(Example.Commands.Find(P + "Labels/Label2/Frame/SelectionVisualIndication").activeSelf);
            play.Run("key W", "key D", "key W");
            Assert.True(Example.Commands.Find(P + "Labels/Label3/Frame/SelectionVisualIndication").activeSelf);

            // Blaze's short skill list hides slots that Bubbles' list then needs.
            play.Run("key A", "key A", "key Space", "key D", "key D", "key D", "key D", "key D", "key Space", "key S", "key D", "key S");
            // The second run moves to Bubbles and walks down to the learnable skill whose tooltip
            // names Heal Pulse.
            play.Run("key A", "key W", "key A", "key Space", "key D", "key D", "key D", "key D", "key D", "key D", "key S", "key D", "key S", "key S");
            Assert.Equal("Heal Pulse", Text(P + "Pages/Skills/Tooltip/Name"));
        }
    }
}
