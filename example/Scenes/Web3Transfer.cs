// The web3 transfer scene (Web3Transfer): the home-screen login form (PlayFabLogin with
// HomeScreenLoginUIScript) with NBMonTransferFromMoralisToGame, the player's team and the object
// tagged "MockDatabase Manager" that recalculates its stats. The host's part: a web3 login server
// on 127.0.0.1 knowing "ria"/"moon", and a PlayFab account "ria" owning four NBMon characters.
using System.Collections.Generic;
using PlayFab;
using Servers;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static Web3Server web3Server;

        static void Web3Transfer()
        {
            SeedWeb3Account();

            var team = Add<TeamManager>("PlayerTeam");
            team.teamList = new List<NBMonDataSave> { Mon(""), Mon("") };
            var database = MonsterDatabase("Databases/NBMonDatabase");
            var expTable = Add<EXPTableGenerator>("Databases/EXPTable");
            var mock = Obj("MockDatabase Manager");
            mock.tag = "MockDatabase Manager";
            Add<NBMonStatsCalculation>("MockDatabase Manager", c =>
            {
                c.TargetNBMonInformation = team.gameObject;
                c.MonsterDataBase = database;
                c.EXPTableGeneratorPrefab = expTable;
            });

            var login = Add<PlayFabLogin>("PlayFabLogin");
            login.myNBMons.result = new List<PlayFabLogin.NBMon>();
            // The server address, a setting the scene points at the local web3 server.
            typeof(PlayFabLogin).GetField("MoralisServerURI", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .SetValue(login, web3Server.ServerUri);
            var transfer = Add<NBMonTransferFromMoralisToGame>("PlayFabLogin/Transfer");
            transfer.PlayFabLogin = login;
            transfer.ThisPlayerInformation = team.gameObject;
            transfer.MonsterDataBase = database;
            login.NBMonTransferFromMoralisToGame = transfer;

            var form = Add<HomeScreenLoginUIScript>("Canvas/LoginPanel");
            form.EmailOrUsername = Input("Canvas/LoginPanel/Username");
            form.Password = Input("Canvas/LoginPanel/Password");
            form.LoginButton = Button("Canvas/LoginPanel/LoginButton", login.LoginFunction);
            form.StartButtonObject = Inactive(Button("Canvas/StartButton").gameObject);
            login.HomeScreenLoginUIScript = form;
        }

        /// <summary>The host's accounts: web3 login "ria" and her PlayFab characters (three monsters
        /// and an egg), each character's read-only data as the web3 transfer writes it.</summary>
        static void SeedWeb3Account()
        {
            web3Server ??= new Web3Server();
            web3Server.AddAccount("ria", "moon");
            var player = PlayFabServerState.AddAccount("ria");
            // nbmonStats: gender (1 male), born, transferred, hatched, species number, fertility.
            NBMonCharacter(player, "1", false, "1,1650000000,1650001000,1,1,3", "31,40,22,18,27,35,12");
            NBMonCharacter(player, "2", true, "0,1650000000,1650001000,0,2,5", "0,0,0,0,0,0,0");
            NBMonCharacter(player, "3", false, "0,1650000000,1650001000,1,2,2", "58,61,49,44,52,60,57");
            NBMonCharacter(player, "4", false, "1,1650000000,1650001000,1,3,4", "10,10,10,10,10,10,10");
        }

        static void NBMonCharacter(string player, string id, bool egg, string stats, string potential)
            => PlayFabServerState.AddCharacter(player, "NBMon " + id, "NBMon", new Dictionary<string, string>
            {
                ["inheritedMoves"] = "", ["inheritedPassives"] = "", ["isEgg"] = egg ? "true" : "false", ["nbmonId"] = id,
                ["nbmonStats"] = stats, ["owner"] = "0xR1A", ["passives"] = "Sturdy", ["potential"] = potential,
                ["transferredAt"] = "1650001000", ["types"] = "Fire,Normal",
            });
    }
}
