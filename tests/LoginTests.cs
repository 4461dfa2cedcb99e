/*
 * Drives the login scenes through the Play harness by typing into form fields, clicking, and
 * advancing frames or seconds. It then checks the active scene, the team and inventory objects
 * under PlayFabLogin, and the cloud function entries written to the captured console log. Every
 * test builds a fresh Play, whose constructor resets engine, server and menu state, so the only
 * thing that outlives a test is the servers that Dispose stops. Several tests stop the servers
 * partway through to show that a failed login leaves the form usable and logs no exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so servers are
        /// stopped after every test, including the ones that already stopped them midway.
        /// </summary>
        public void Dispose() => Example.Accounts.StopServers();

        /// <summary>
        /// Returns the single log line that contains start. Single throws when no line or more than
        /// one line matches, so each use also asserts that the entry was logged exactly once.
        /// </summary>
        static string Line(Play play, string start) => play.Log.Split('\n').Single(l => l.Contains(start));

        [Fact]
        public void MainLoginLoadsTheAccountBeforeEarthPortalOpens()
        {
            // No frame command runs in this call, so the sceneLoaded handler below is attached
            // before the frames in which the next scene loads.
            var play = new Play("Login").Run(
                "type Canvas/LoginPanel/Email " + Example.Accounts.Email,
                "type Canvas/LoginPanel/Password " + Example.Accounts.Password,
                "click Canvas/LoginPanel/LoginButton");
            // -1 stands for no scene load seen: if sceneLoaded never fires, the assertion of 2
            // fails showing -1.
            int teamWhenOpened = -1;
            // Records the team size at the moment a scene finishes loading. This shows the
            // account's two monsters were in place when EarthPortal opened, not only later. The
            // handler is never detached, so if several loads happen, the last one wins.
            SceneManager.sceneLoaded += (scene, mode) => teamWhenOpened = Play.Find("PlayFabLogin/PlayerTeam").GetComponent<TeamManager>().teamList.Count;
            play.Run("frames 12");

            Assert.Equal("EarthPortal", SceneManager.GetActiveScene().name);
            Assert.Equal(2, teamWhenOpened);
            var steps = new[] { "SetSessionToken", "HerokuAddGenesisNBMons", "ConvertNBMonFromMoralis", "IsNewAccount" }
                .Select(f => play.Log.IndexOf("ExecuteFunction " + f)).ToArray();
            // Passes only if the first call was logged and each later position is strictly larger
            // than the one before, for example 10, 40, 75, 120. A missing later call gives -1 and
            // breaks the ordering, so all four calls must appear in this order.
            Assert.True(steps[0] >= 0 && steps.Zip(steps.Skip(1)).All(p => p.First < p.Second));
            Assert.Equal(new[] { "demo-001", "demo-002" }, Play.Find("PlayFabLogin/PlayerTeam").GetComponent<TeamManager>().teamList.Select(m => m.uniqueId));
            // Single also asserts that each storage box holds exactly one monster.
            Assert.Equal("Terrabun", Play.Find("PlayFabLogin/StellaPC").GetComponent<TeamManager>().teamList.Single().monsterId);
            Assert.Equal(8, Play.Find("PlayFabLogin/StellaBlockChainPC").GetComponent<TeamManager>().teamList.Single().level);
            var inventory = Play.Find("PlayFabLogin/PlayerInventory").GetComponent<PlayerInventoryData>();
            // Slots are compared as Name:Quantity strings, in the order they are stored.
            Assert.Equal(new[] { "Herb:1", "Potion:5", "Super Potion:2" }, inventory.ItemSlots.Select(s => s.ItemName + ":" + s.Quantity));
            Assert.Equal("Basic Ball:10", inventory.CaptureItemSlots.Select(s => s.ItemName + ":" + s.Quantity).Single());
            // The Realm Key is durable: its instance has no use count and counts as one.
            Assert.Equal("Realm Key:1", inventory.KeyItemSlots.Select(s => s.ItemName + ":" + s.Quantity).Single());
        }

        // The signed-in path: the portal's open realm is the world that reads the account, a craft
        // takes its materials on the account, an encounter sets the battle up with the account's
        // monsters, and after the return a pickup lands in the kept bag.
        [Fact]
        public void SignedInPlayGoesFromTheLoginThroughTheWorldIntoABattleAndBack()
        {
            // Logs in, waits twelve frames for the portal, enters the open realm and gives the
            // world eight seconds to load.
            var play = new Play("Login").Run(
                "type Canvas/LoginPanel/Email " + Example.Accounts.Email, "type Canvas/LoginPanel/Password " + Example.Accounts.Password,
                "click Canvas/LoginPanel/LoginButton", "frames 12", "click Canvas/Realm Panel/Open Box/Enter", "seconds 8");
            // Bag reads the inventory through MenuData on every call, so each assertion sees the
            // current slots joined as Name:Quantity with commas.
            string Bag() => string.Join(",", Example.MenuData.PlayerData<PlayerInventoryData>("PlayerInventory").ItemSlots.Select(s => s.ItemName + ":" + s.Quantity));
            Assert.Equal("SelnoRia", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { "demo-001", "demo-002" }, Example.MenuData.PlayerData<TeamManager>("PlayerTeam").teamList.Select(m => m.uniqueId));
            Assert.Equal("Herb:1,Potion:5,Super Potion:2", Bag());

            // The capsule enters the station trigger, F opens crafting, the recipe clone is chosen
            // and crafted, and Escape plus leaving the trigger close the station so later inputs
            // do not reach it.
            play.Run("enter Crafting Station Player Character/Colliders/Capsule", "key F", "click Canvas/Crafting System/Crafting List Panel/Recipe(Clone)",
                "click Canvas/Crafting System/Craft Button", "frames 3", "key Escape", "leave Crafting Station Player Character/Colliders/Capsule");
            Assert.Contains("ExecuteFunction PickItem {\"itemID\":\"SuperPotion\",\"itemQuantity\":1}", play.Log);
            // Potion falls from 5 to 3 and Herb from 1 to nothing. The Herb slot is dropped from
            // the list rather than kept at zero.
            Assert.Equal("Potion:3,Super Potion:2", Bag());

            // The held keys walk the player to the Firelion, entering its front collider starts
            // the encounter, and thirteen seconds cover the move into battle.
            play.Run("hold D 188", "hold S 263", "hold A 200", "hold W 31", "enter Wild NBMons/Firelion Player Character/BattleColliders/PlayerFrontCollider", "seconds 13");
            // The player's side of the battle is filled from the account's team, not from a demo
            // team.
            Assert.Equal(new[] { "Pyrolynx", "Aquaphin" }, BattleManager.instances.allMonsterTeam1.Select(m => m.name));

            // Ends the battle directly through BattleTransitionManager instead of fighting it out,
            // then picks up the herb bundle after returning.
            play.Run("call GameManager/BattleTransitionManager BattleTransitionManager.EndBattleLogic", "frames 3",
                "enter Quest Items/Herb Bundle Player Character/Colliders/Capsule", "key F", "frames 2");
            Assert.Equal("SelnoRia", SceneManager.GetActiveScene().name);
            // The picked-up Herb is added after the existing slots, at the end of the list.
            Assert.Equal("Potion:3,Super Potion:2,Herb:1", Bag());
        }

        [Fact]
        public void MainLoginWithAWrongPasswordGivesTheFormBack()
        {
            // Only the password differs from the working login.
            var play = new Play("Login").Run(
                "type Canvas/LoginPanel/Email " + Example.Accounts.Email,
                "type Canvas/LoginPanel/Password wrong",
                "click Canvas/LoginPanel/LoginButton", "frames 2");
            Assert.Equal("Invalid Email or Password!", Play.Find("Canvas/LogMessage").GetComponent<TMPro.TextMeshProUGUI>().text);
            play.Run("seconds 1");
            var form = Play.Find("Canvas/LoginPanel").GetComponent<CanvasGroup>();
            // The form counts as returned only when it takes input, blocks raycasts and is fully
            // opaque.
            Assert.True(form.interactable && form.blocksRaycasts && form.alpha == 1f);
            Assert.Equal("Login", SceneManager.GetActiveScene().name);
            // A refused login must not reach any cloud function.
            Assert.DoesNotContain("ExecuteFunction", play.Log);

            // With the login server down there is no answer: the form comes back too.
            Example.Accounts.StopServers();
            // The correct password is typed this time, so a refusal here can only come from the
            // stopped servers.
            play.Run("type Canvas/LoginPanel/Password " + Example.Accounts.Password, "click Canvas/LoginPanel/LoginButton", "seconds 1");
            Assert.True(form.interactable && form.alpha == 1f);
            // The log covers the whole Play, so this shows that neither attempt called a cloud
            // function.
            Assert.DoesNotContain("ExecuteFunction", play.Log);
        }

        [Fact]
        public void HomeScreenLoginRefusesBlankFieldsAndShowsStartForAnAccountWithNoNBMons()
        {
            // Clicking with both fields empty logs the blank-field refusal.
            var play = new Play("HomeScreen").Run("click Canvas/LoginUI/LoginButton");
            Assert.Contains("can't be blank", play.Log);
            var login = Play.Find("PlayFabLogin").GetComponent<PlayFabLogin>();
            play.Run("type Canvas/LoginUI/EmailOrUsername sampleemail@example.com", "type Canvas/LoginUI/Password wrong", "click Canvas/LoginUI/LoginButton", "frames 1");
            Assert.Contains("The username or password is incorrect", play.Log);
            play.Run("type Canvas/LoginUI/Password samplepassword", "click Canvas/LoginUI/LoginButton", "frames 6");
            Assert.True(Play.Find("Canvas/StartButton").activeSelf);
            Assert.False(Play.Find("Canvas/LoginUI").activeSelf);
            // The result list exists but is empty, which is the no-NBMons account the start button
            // is shown for.
            Assert.Empty(login.myNBMons.result);
            // The PlayFab player is the one the web3 server's answer names, not the username's.
            Assert.Equal(Example.Accounts.SamplePlayFabId, PlayFab.PlayFabSettings.staticPlayer.PlayFabId);

            // With the web3 server down the login is refused, not thrown, and the form stays.
            play.Run("scene HomeScreen");
            // Stopped after reloading HomeScreen, which brought back the login UI that the
            // successful login had hidden.
            Example.Accounts.StopServers();
            play.Run("type Canvas/LoginUI/EmailOrUsername sampleemail@example.com", "type Canvas/LoginUI/Password samplepassword", "click Canvas/LoginUI/LoginButton", "frames 1");
            // The log spans the whole Play, so this also shows that no earlier step threw.
            Assert.DoesNotContain("Exception", play.Log);
            Assert.True(Play.Find("Canvas/LoginUI").activeSelf);
        }

        [Fact]
        public void HomeScreenTwinSignsInWithItsOwnAccount()
        {
            // LoginTest signs itself in with no input, and four frames are enough for it to send
            // UserSetNBMons with the sample email.
            var play = new Play("LoginTest").Run("frames 4");
            Assert.Contains("sampleemail@example.com", Line(play, "ExecuteFunction UserSetNBMons"));
            Assert.Equal(Example.Accounts.SamplePlayFabId, PlayFab.PlayFabSettings.staticPlayer.PlayFabId);
            // With the web3 server down its login is refused, not thrown.
            var down = new Play("LoginTest", Example.Accounts.StopServers).Run("frames 2");
            // StopServers is passed as the setup action, so the servers go down after the scene
            // wakes and before its first frame. The login then logs the same refusal as a wrong
            // password.
            Assert.Contains("The username or password is incorrect", down.Log);
        }

        [Fact]
        public void DeveloperLoginsActOnTheInventoryAndSendTheCatalogue()
        {
            // DevLogin signs in on its own and sends the item catalogue, whose SetItemDatabase
            // entry must name the Realm Key.
            var play = new Play("DevLogin").Run("frames 3");
            Assert.Contains("Realm Key", Line(play, "ExecuteFunction SetItemDatabase"));
            var tester = Play.Find("LoginPlayFabForTesting").GetComponent<LoginPlayFabForTesting>();
            // Items joins the tester's loaded item data in its stored order.
            string Items() => string.Join(",", tester.PlayFabItemData.Select(i => i.ItemName + ":" + i.Quantity));

            // Use and grant with no items loaded yet do nothing, and the keys still work.
            play.Run("key Space", "key G", "key D", "frames 3");
            Assert.Equal("Basic Ball:10,Potion:5,Realm Key:1,Super Potion:2", Items());
            play.Run("key Space", "frames 3");
            // Once the items are loaded, Space uses one Basic Ball, which goes from 10 to 9.
            Assert.Equal("Basic Ball:9,Potion:5,Realm Key:1,Super Potion:2", Items());
            // The G, A and held S inputs produce the grant, its message and the two
            // AddItemToItemDrops entries checked below. The first of those entries carries a null
            // argument.
            play.Run("key G", "frames 3", "key A", "frames 2", "hold S 1");
            Assert.Contains("ExecuteFunction GrandItem {\"Data\":\"BasicBall\"}", play.Log);
            Assert.Contains("Basic Ball has been added!", play.Log);
            Assert.Contains("ExecuteFunction AddItemToItemDrops null", play.Log);
            Assert.Contains("ExecuteFunction AddItemToItemDrops_MK2", play.Log);

            // Calls the C# cloud function directly, and its HelloWorld log line must mention
            // Potion.
            play.Run("call AzureCloudConnection AzureCloudConnection.CallCSharpExecuteFunction", "frames 2");
            Assert.Contains("Potion", Line(play, "ExecuteFunction HelloWorld"));
        }
    }
}
