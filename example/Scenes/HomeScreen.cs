// The home screen (HomeScreen): the web3 login form (HomeScreenLoginUIScript) driving PlayFabLogin,
// the Start button it shows once UserSetNBMons answers, and NBMonTransferFromMoralisToGame
// copying the account's NBMons into the player's team, whose stats the object tagged "MockDatabase
// Manager" recalculates.
using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static void HomeScreen()
        {
            var login = Add<PlayFabLogin>("PlayFabLogin");
            login.MoralisServerURI = Accounts.Web3Uri;
            var ui = Add<HomeScreenLoginUIScript>("Canvas/LoginUI");
            login.HomeScreenLoginUIScript = ui;
            ui.EmailOrUsername = Input("Canvas/LoginUI/EmailOrUsername");
            ui.Password = Input("Canvas/LoginUI/Password");
            ui.LoginButton = Button("Canvas/LoginUI/LoginButton", login.LoginFunction);
            Label("Canvas/StartButton/Text", "Start");
            ui.StartButtonObject = Inactive(Button("Canvas/StartButton").gameObject);

            var team = Add<TeamManager>("PlayerTeam");
            team.teamList = new List<NBMonDataSave> { Mon(""), Mon("") };
            var database = MonsterDatabase("Databases/NBMonDatabase");
            var expTable = Add<EXPTableGenerator>("Databases/EXPTable");
            Obj("MockDatabase Manager").tag = "MockDatabase Manager";
            Add<NBMonStatsCalculation>("MockDatabase Manager", c =>
            {
                c.TargetNBMonInformation = team.gameObject;
                c.MonsterDataBase = database;
                c.EXPTableGeneratorPrefab = expTable;
            });
            var transfer = Add<NBMonTransferFromMoralisToGame>("PlayFabLogin/Transfer");
            transfer.PlayFabLogin = login;
            transfer.ThisPlayerInformation = team.gameObject;
            transfer.MonsterDataBase = database;
            login.NBMonTransferFromMoralisToGame = transfer;
        }

        /// <summary>The home screen's automatic twin: PFLoginTest signs in with its own account on Start.</summary>
        static void LoginTest()
        {
            Add<PFLoginTest>("PFLoginTest").MoralisServerURI = Accounts.Web3Uri;
        }
    }
}
