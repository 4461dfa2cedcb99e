using System;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class LoginTests : IDisposable
    {
        public void Dispose() => Example.Accounts.StopServers();

        [Fact]
        public void MainLoginLoadsTheAccountBeforeEarthPortalOpens()
        {
            var play = new Play("Login").Run(
                "type Canvas/LoginPanel/Email " + Example.Accounts.Email,
                "type Canvas/LoginPanel/Password " + Example.Accounts.Password,
                "click Canvas/LoginPanel/LoginButton");
            int teamWhenOpened = -1;
            SceneManager.sceneLoaded += (scene, mode) => teamWhenOpened = Play.Find("PlayFabLogin/PlayerTeam").GetComponent<TeamManager>().teamList.Count;
            play.Run("frames 12");

            Assert.Equal("EarthPortal", SceneManager.GetActiveScene().name);
            Assert.Equal(2, teamWhenOpened);
            var steps = new[] { "SetSessionToken", "HerokuAddGenesisNBMons", "ConvertNBMonFromMoralis", "IsNewAccount" }
                .Select(f => play.Log.IndexOf("ExecuteFunction " + f)).ToArray();
            Assert.True(steps[0] >= 0 && steps.Zip(steps.Skip(1)).All(p => p.First < p.Second));
            Assert.Equal(new[] { "demo-001", "demo-002" }, Play.Find("PlayFabLogin/PlayerTeam").GetComponent<TeamManager>().teamList.Select(m => m.uniqueId));
            Assert.Equal("Terrabun", Play.Find("PlayFabLogin/StellaPC").GetComponent<TeamManager>().teamList.Single().monsterId);
            Assert.Equal(8, Play.Find("PlayFabLogin/StellaBlockChainPC").GetComponent<TeamManager>().teamList.Single().level);
            var inventory = Play.Find("PlayFabLogin/PlayerInventory").GetComponent<PlayerInventoryData>();
            Assert.Equal(new[] { "Potion:5", "Super Potion:2" }, inventory.ItemSlots.Select(s => s.ItemName + ":" + s.Quantity));
            Assert.Equal("Basic Ball:10", inventory.CaptureItemSlots.Select(s => s.ItemName + ":" + s.Quantity).Single());
            Assert.Equal("Realm Key", inventory.KeyItemSlots.Single().ItemName);
        }

        [Fact]
        public void MainLoginWithAWrongPasswordGivesTheFormBack()
        {
            var play = new Play("Login").Run(
                "type Canvas/LoginPanel/Email " + Example.Accounts.Email,
                "type Canvas/LoginPanel/Password wrong",
                "click Canvas/LoginPanel/LoginButton", "frames 2");
            Assert.Equal("Invalid Email or Password!", Play.Find("Canvas/LogMessage").GetComponent<TMPro.TextMeshProUGUI>().text);
            play.Run("seconds 1");
            var form = Play.Find("Canvas/LoginPanel").GetComponent<CanvasGroup>();
            Assert.True(form.interactable && form.blocksRaycasts && form.alpha == 1f);
            Assert.Equal("Login", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain("ExecuteFunction", play.Log);
        }
    }
}
