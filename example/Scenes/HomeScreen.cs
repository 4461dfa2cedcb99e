// The home screen (HomeScreen): the web3 login form (HomeScreenLoginUIScript) driving PlayFabLogin,
// and the Start button it shows once the account's NBMons are read.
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
        }

        /// <summary>The home screen's automatic twin: PFLoginTest signs in with its own account on Start.</summary>
        static void LoginTest()
        {
            Add<PFLoginTest>("PFLoginTest").MoralisServerURI = Accounts.Web3Uri;
        }
    }
}
