// The login screen (Login): PlayFabLoginMain's form and the three teams and the inventory it
// fills from the account.
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the login screen. The three teams and the inventory are created as children of
        /// the PlayFabLogin object, and the form's inputs, panel and message label are handed to
        /// that same component. The login button calls one of its methods directly.
        /// </summary>
        static void Login()
        {
            var login = Add<PlayFabLoginMain>("PlayFabLogin");
            login.PlayerTeam = Add<TeamManager>("PlayFabLogin/PlayerTeam");
            login.StellaPC = Add<TeamManager>("PlayFabLogin/StellaPC");
            login.StellaBlockChainPC = Add<TeamManager>("PlayFabLogin/StellaBlockChainPC");
            login.PlayerInventoryData = Add<PlayerInventoryData>("PlayFabLogin/PlayerInventory");
            login.LoginServerURL = Accounts.WebLoginUrl;
            login.LoginCanvasGroup = Add<CanvasGroup>("Canvas/LoginPanel");
            login.loginInput = Input("Canvas/LoginPanel/Email");
            login.passwordInput = Input("Canvas/LoginPanel/Password");
            Button("Canvas/LoginPanel/LoginButton", login.LoginHeroku);
            login.LogMessage = Label("Canvas/LogMessage");
        }
    }
}
