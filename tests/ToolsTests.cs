using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.UI;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        static T Get<T>(string path) => Play.Find(path).GetComponent<T>();

        static NBMonDataSave[] Slots => PlayerData.instance.PlayerNBMonData;

        static Play Breeding() => new Play("NBMonBreedingScene").Run(
            "click Canvas/MaleSlot", "click Canvas/FemaleSlot", "frames 1", "click Canvas/Check", "frames 1");

        // D1: the checked parents' recipe puts a Steamlet in the first free slot, with stats grown
        // from its potential (51..70, so +1 a stat at level 1), the species' skills and base
        // passive; each parent spends a fertility point, and the spent female turns Breed off;
        // Reset reloads the scene.
        [Fact]
        public void BreedingPutsTheOffspringInTheFirstFreeSlotAndResetReloads()
        {
            var play = Breeding().Run("click Canvas/Breed", "frames 1");

            var child = Slots[2];
            Assert.Equal("Steamlet", child.monsterId);
            Assert.Equal(1, Slots[0].fertility);
            Assert.Equal(0, Slots[1].fertility);
            Assert.Equal(18 + 18 + 1, child.maxHp);
            Assert.Equal(10 + 10 + 1, child.attack);
            Assert.Equal(child.maxHp, child.hp);
            Assert.Equal(new[] { "Steam", "Puff", "Scald", "Fog", "Hiss", "Boil", "Geyser", "Haze" }, child.skillList);
            Assert.Equal("Vapor", child.passiveList[0]);
            Assert.Contains(child.passiveList[1], new[] { "Flame Aura", "Swift Swim" });
            Assert.Equal("", Slots[3].monsterId);
            Assert.Contains("Steamlet (", Get<TMPro.TextMeshProUGUI>("Canvas/PlayerSlot/SlotText").text);
            play.Run("click Canvas/Breed", "frames 1");
            Assert.Equal(("", 0), (Slots[3].monsterId, Slots[1].fertility));

            play.Run("click Canvas/Reset", "frames 2");
            Assert.Equal("", Slots[2].monsterId);
            Assert.Equal(2, Slots[0].fertility);
        }

        [Fact]
        public void NoRecipeSpendsNoFertilityAndASpentParentFailsTheCheck()
        {
            var play = Breeding();
            BreedingRecipe.instance.recipes[0].NBMon_Female = "Pyrook";
            play.Run("click Canvas/Breed", "frames 1");
            Assert.Equal("", Slots[2].monsterId);
            Assert.Equal(new[] { 2, 1 }, new[] { Slots[0].fertility, Slots[1].fertility });

            BreedingRecipe.instance.recipes[0].NBMon_Female = "Aquaff";
            play.Run("click Canvas/Breed", "click Canvas/Check", "frames 1");
            Assert.Contains("fertility level is 0", play.Log);
            Assert.False(Get<Button>("Canvas/Breed").interactable);
        }

        // D2: each breed lists four different skills and two different passives from these
        // parents' pools and shows one of the two models; the Battle button opens TurnBased.
        [Fact]
        public void WebBreedingDrawsFourSkillsTwoPassivesAndShowsOneModel()
        {
            var play = new Play("WebBreeding");
            var breeding = Get<WebBreeding>("WebBreeding");
            for (int i = 0; i < 15; i++)
            {
                play.Run("click Canvas/Breed", "frames 1");
                Assert.Equal((4, 4), (breeding.useSkillPool.Count, breeding.useSkillPool.Distinct().Count()));
                Assert.Equal((2, 2), (breeding.usePassive.Count, breeding.usePassive.Distinct().Count()));
                Assert.Equal((16, 6), (breeding.allSkillPoolFull.Count, breeding.allPassivePoolFull.Count));
                Assert.Equal(7, Play.Find("Canvas/Offspring").transform.childCount);
                Assert.NotEqual(Play.Find("Models/Offspring1").activeSelf, Play.Find("Models/Offspring2").activeSelf);
            }
            play.Run("click Canvas/Battle", "frames 1");
            Assert.Equal("TurnBased", SceneManager.GetActiveScene().name);
        }

        // D2: parents that inherit only the same passive leave a pool of one; each breed still
        // ends with two different passives from the full pool (the draw keeps only distinct
        // entries).
        [Fact]
        public void WebBreedingEndsWhenBothParentsInheritOnlyTheSamePassive()
        {
            var play = new Play("WebBreeding", () => Get<WebBreeding>("WebBreeding").One2PassiveListTemp = new List<string> { "Hot Body" });
            var breeds = Task.Run(() => play.Run(Enumerable.Repeat("click Canvas/Breed", 10).ToArray()));
            Assert.True(breeds.Wait(TimeSpan.FromSeconds(20)));
            var passives = Get<WebBreeding>("WebBreeding").usePassive;
            Assert.Equal((2, 2), (passives.Count, passives.Distinct().Count()));
        }

        // D3: the home-screen login reads the account's characters and the transfer copies the
        // non-egg ones into the two team slots; the third one left over does not stop the stats.
        [Fact]
        public void HomeScreenLoginTransfersTheAccountsNBMonsWithStats()
        {
            new Play("HomeScreen").Run("type Canvas/LoginUI/EmailOrUsername " + Example.Accounts.Email, "type Canvas/LoginUI/Password " + Example.Accounts.Password,
                "click Canvas/LoginUI/LoginButton", "frames 6");

            var team = Get<TeamManager>("PlayerTeam").teamList;
            Assert.Equal(new[] { "Pyrook", "Aquaff" }, team.Select(m => m.monsterId));
            Assert.Equal(NBMonProperties.Gender.Female, team[1].gender);
            Assert.Equal(new[] { 3, 2 }, team.Select(m => m.fertility));
            Assert.Equal(Example.Accounts.Email, team[0].owner);
            Assert.Equal(12, team[1].maxHpPotential);
            // Pyrook hp: 20 x 5 + floor(100 x 30 x 0.01).
            Assert.Equal(130, team[0].maxHp);
        }

        // D4: the first start writes the starter team and loads it; EXP from the developer's
        // button is saved and a later start loads it; the manager carries team, realm and
        // advantage into the battle scene.
        [Fact]
        public void LocalSaveStartsFromTheStarterTeamAndKeepsItsProgress()
        {
            var folder = Path.Combine(Path.GetTempPath(), "tools-tests-" + System.Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = folder;
            try
            {
                var first = new Play("LocalSave").Run("frames 1",
                    "call GameManager NBMonStatsCalculation.CalculateStats True", "call GameManager DebugMonsterStats.AddExpSpecific");
                Assert.Contains("Initialized Save", first.Log);

                var second = new Play("LocalSave").Run("frames 1");
                Assert.DoesNotContain("Initialized Save", second.Log);
                var team = MockReferenceManager.instances.thisPlayerTeam.teamList;
                Assert.Equal(new[] { "Steamlet", "Pyrook" }, team.Select(m => m.monsterId));
                // 100 EXP at level 2 (16 to go): level 3 (54 more), then level 4 with 30 left.
                Assert.Equal((4, 30, 128), (team[0].level, team[0].currentExp, team[0].nextLevelExpRequired));

                second.Run("scene TurnBased", "frames 1");
                Assert.Equal("TurnBased", SceneManager.GetActiveScene().name);
                Assert.Same(team, MockReferenceManager.instances.thisPlayerTeam.teamList);
                Assert.Equal(2, MockReferenceManager.instances.RealmID);
                Assert.True(MockReferenceManager.instances.IsPlayerBattleAdvantage);

                // A save file with no team key yet loads an empty team.
                File.WriteAllText(Path.Combine(folder, "NBMonSave.es3"), "{}");
                Assert.Empty(SaveManager.instances.TriggerLoadTeam());
            }
            finally
            {
                Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.Delete(folder, true);
            }
        }

        // D6: the simulator fills both test teams, the exporters write their JSON from the
        // databases and teams, the item database and the catalog reach the PlayFab stand-in.
        [Fact]
        public void DevToolsExportTheDatabasesAndTeams()
        {
            var play = new Play("DevTools").Run("frames 3");

            var player = Get<TeamManager>("Teams/PlayerTeam").teamList;
            var enemy = Get<TeamManager>("Teams/EnemyTeam").teamList;
            Assert.Single(player);
            Assert.Single(enemy);
            Assert.InRange(player[0].level, 1, 99);

            var sender = Get<PlayFabDatabaseSender>("PlayFabDatabaseSender");
            Assert.Contains("\"skillName\":\"Bubble\"", sender.SkillDatabasePlayFab);
            Assert.Contains("\"monsterName\":\"Steamlet\"", sender.NBMonDatabasePlayFab);
            Assert.Contains(player[0].monsterId, sender.TeamInformation);
            Assert.Contains("PlayFab ExecuteFunction SetItemDatabase", play.Log);
            Assert.Equal(16, Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(Get<SetupItemForNewPlayer>("Tools/SetupItemForNewPlayer").JsonString).Length);
            Assert.Contains("\"ineffectiveAgainstSelf\":[7]", Get<ElementDatabaseJsonString>("Tools/ElementDatabaseJsonString").JsonString);
            Assert.Contains("Ranger Bo", Get<FixedBattleDatabase>("Tools/FixedBattleDatabase").JsonString);
            Assert.Contains("\"LevelRange\":4", Get<RandomBattleDatabase>("Tools/RandomBattleDatabase").JsonString);
            Assert.Contains(enemy[0].uniqueId, Get<PlayFabTeamManager>("Tools/PlayFabTeamManager").EnemyTeamJsonString);

            Assert.Contains("Convertion Success", play.Log);

            // The team-order panel: a picked member swaps into the chosen slot; a cancelled pick changes nothing.
            const string Panel = "Canvas/Team Switching/";
            play.Run("click " + Panel + "Slot0/Switch", "click " + Panel + "Slot2/Place With", "click " + Panel + "Slot1/Switch", "click " + Panel + "Cancel");
            Assert.Equal(new[] { "Steamlet", "Aquaff", "Pyrook" }, Get<TeamManager>("Teams/SwitchTeam").teamList.Select(m => m.nickName));
            Assert.Equal("Pyrook", Get<TMPro.TextMeshProUGUI>(Panel + "Slot2/Name").text);
            Assert.Empty(Get<TeamManager>("Canvas/Team Switching").teamList);
            var account = PlayFabServerState.AddAccount("checker");
            PlayFabServerState.GrantItem(account, "InventoryTest", "000001");
        }

        // D7: the tool makes the new model a player like the reference: its components and
        // settings, the parts under it wired to it, and the steps left for the hand logged.
        [Fact]
        public void CharacterCreationTurnsTheModelIntoAPlayer()
        {
            var play = new Play("DevTools").Run("call Tools/CharacterCreation RealmHunterOpsiveCharacterCreation.CopyScriptsFromReferenceToConverted");

            var hunter = Play.Find("Hunter");
            Assert.Equal(("Player", 9), (hunter.tag, hunter.layer));
            Assert.Equal(5.5f, hunter.GetComponent<UltimateCharacterLocomotion>().Speed);
            Assert.Equal("Hunter Controller", hunter.GetComponent<Animator>().runtimeAnimatorController.name);
            Assert.Equal(0.25f, Field(hunter.GetComponent<AnimatorMonitor>(), "m_HorizontalMovementDampingTime"));
            Assert.Equal(new Vector3(0, 0.1f, 0), Field(Get<CapsuleColliderPositioner>("Hunter/Colliders/CapsuleCollider"), "m_FirstEndCapOffset"));
            Assert.Same(Get<AbilityBridgeSneaking>("Hunter/Custom Abilities/Sneaking"), Get<PlayerTriggerManager>("Hunter/Colliders").abilityBridgeSneaking);
            Assert.Same(hunter, Get<CrosshairsMonitor>("Hunter/Canvas & System/Normal UI Canvas/Monitors/Crosshairs").Character);
            Assert.Same(hunter, Get<AbilityEnergyBridge>("Hunter/Custom Abilities/Energy").player);
            Assert.Contains("please edit the Surface Swim Splash Locations", play.Log);
        }

        static object Field(object target, string name)
            => target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
