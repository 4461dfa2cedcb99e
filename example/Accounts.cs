// The example's input for the sign-in services: the demo player that the web login server, the
// web3 server and the PlayFab stand-in know, with its cloud data (teams, Stella PC lists,
// inventory, NBMon characters), and the fixed test accounts the developer login scripts and the
// world's session bootstrap use.
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.AdminModels;
using Servers;

namespace Example
{
    public static class Accounts
    {
        public const string Email = "demo@nbmon.example";
        public const string Password = "demo-pass";
        /// <summary>The web login's userUniqueHash for the demo player: its PlayFab custom id.</summary>
        public const string UserHash = "a9c3f7e1d2b4";
        /// <summary>The web3 login's userUniqueHash for the demo player: the PlayFab custom id of its
        /// home-screen player.</summary>
        const string Web3Hash = "e4d2b6a8c1f3";
        /// <summary>The web3 login's userUniqueHash for the sample account PFLoginTest signs in with.</summary>
        const string SampleHash = "5b1e8c0f7a9d";
        public const string Catalog = "InventoryTest";

        static WebLoginServer webLogin;
        static Web3Server web3;

        /// <summary>The web login server's address (started with the demo player when not running).</summary>
        public static string WebLoginUrl { get { StartServers(); return webLogin.LoginUrl; } }

        /// <summary>The web3 server's address (started with the demo player when not running).</summary>
        public static string Web3Uri { get { StartServers(); return web3.ServerUri; } }

        /// <summary>The sample account's PlayFab player (it holds no NBMons).</summary>
        public static string SamplePlayFabId { get; private set; }

        public static void StartServers()
        {
            if (webLogin != null) return;
            webLogin = new WebLoginServer();
            webLogin.AddAccount(Email, Password, UserHash);
            web3 = new Web3Server();
            web3.AddAccount(Email, Password, Web3Hash);
            web3.AddAccount("sampleemail@example.com", "samplepassword", SampleHash);
        }

        public static void StopServers()
        {
            webLogin?.Dispose();
            web3?.Dispose();
            webLogin = null;
            web3 = null;
        }

        /// <summary>Resets the PlayFab stand-in and gives it the catalog and the players' accounts.</summary>
        public static void Seed()
        {
            PlayFabServerState.Reset();
            PlayFabServerState.SetCatalog(Catalog,
                Item("Potion", "Potion", "Usable", true),
                Item("SuperPotion", "Super Potion", "Usable", true),
                Item("Herb", "Herb", "Usable", true),
                Item("BasicBall", "Basic Ball", "Capture", true),
                Item("RealmKey", "Realm Key", "Key", false));
            // The demo player's two PlayFab players (the web login's, the web3 login's) hold a crafting herb.
            PlayFabServerState.GrantItem(Player(UserHash, Email, Password, "DemoPlayer"), Catalog, "Herb");
            PlayFabServerState.GrantItem(Player(Web3Hash, null, null, "DemoPlayer"), Catalog, "Herb");
            SamplePlayFabId = PlayFabServerState.AddAccount(SampleHash);
            Player("GettingStartedGuide2", "test.player@example.com", "YOUR_PASSWORD", "TestPlayer");
            SelnoRia();
        }

        /// <summary>The test account PlayFabLogin_SelnoRia signs in with (its e-mail and password are
        /// written in the script): the NBMon menu's demo team and Stella PC lists, the world's starting
        /// bag, and a quest save (the elder's welcome quest done).</summary>
        static void SelnoRia()
        {
            var id = PlayFabServerState.AddAccount("second-tester", "second.tester@example.com", "YOUR_PASSWORD", "Selno");
            PlayFabServerState.SetUserData(id, "CurrentPlayerTeam", JsonConvert.SerializeObject(MenuData.DemoTeam()));
            PlayFabServerState.SetUserData(id, "StellaPC", JsonConvert.SerializeObject(MenuData.DemoStellaPC()));
            PlayFabServerState.SetUserData(id, "StellaBlockChainPC", JsonConvert.SerializeObject(MenuData.DemoBlockChainPC()));
            PlayFabServerState.SetUserData(id, "PlayerQuestData", "[{\"QuestID\":101,\"QuestName\":\"Welcome Back\",\"QuestState\":\"success\"}]");
            PlayFabServerState.SetCatalog("SelnoRia", Item("Potion", "Potion", "Usable", true), Item("BasicBall", "Basic Ball", "Capture", true),
                Item("GreatBall", "Great Ball", "Capture", true), Item("RealmKey", "Realm Key", "Key", false));
            PlayFabServerState.GrantItem(id, "SelnoRia", "Potion", 3);
            PlayFabServerState.GrantItem(id, "SelnoRia", "BasicBall", 2);
            PlayFabServerState.GrantItem(id, "SelnoRia", "GreatBall");
            PlayFabServerState.GrantItem(id, "SelnoRia", "RealmKey");
        }

        static string Player(string customId, string email, string password, string displayName)
        {
            var id = PlayFabServerState.AddAccount(customId, email, password, displayName);
            PlayFabServerState.SetUserData(id, "CurrentPlayerTeam", "[" + Mon("Pyrolynx", "demo-001", 6, "Ember") + "," + Mon("Aquaphin", "demo-002", 5, "Splash") + "]");
            PlayFabServerState.SetUserData(id, "StellaPC", "[" + Mon("Terrabun", "demo-003", 3, "Pebble") + "]");
            PlayFabServerState.SetUserData(id, "StellaBlockChainPC", "[" + Mon("Voltmoth", "demo-004", 8, "Spark") + "]");
            PlayFabServerState.GrantItem(id, Catalog, "Potion", 5);
            PlayFabServerState.GrantItem(id, Catalog, "SuperPotion", 2);
            PlayFabServerState.GrantItem(id, Catalog, "BasicBall", 10);
            PlayFabServerState.GrantItem(id, Catalog, "RealmKey");
            PlayFabServerState.AddCharacter(id, "Pyrolynx", "NBMon", Nbmon("101", "1,1,0,0,1,3", "30,25,40,35,20,15,10", "Fire"));
            PlayFabServerState.AddCharacter(id, "Aquaphin", "NBMon", Nbmon("102", "2,1,0,0,2,2", "12,44,18,27,33,21,40", "Water"));
            var egg = Nbmon("103", "1,1,0,0,3,5", "0,0,0,0,0,0,0", "Fire");
            egg["isEgg"] = "true";
            PlayFabServerState.AddCharacter(id, "Egg", "NBMon", egg);
            PlayFabServerState.AddCharacter(id, "Steamlet", "NBMon", Nbmon("104", "1,1,0,0,3,4", "10,10,10,10,10,10,10", "Fire"));
            return id;
        }

        /// <summary>A catalog item; a stackable one is used up (one use an instance), the other (the
        /// Realm Key) is durable: its instances carry no use count.</summary>
        static CatalogItem Item(string id, string name, string itemClass, bool stackable) => new CatalogItem
        {
            ItemId = id, DisplayName = name, ItemClass = itemClass, IsStackable = stackable,
            Consumable = stackable ? new CatalogItemConsumableInfo { UsageCount = 1 } : null
        };

        /// <summary>A team member as the game saves it (a JSON NBMonDataSave).</summary>
        static string Mon(string monsterId, string uniqueId, int level, string skill)
            => "{\"owner\":\"DemoPlayer\",\"nickName\":\"" + monsterId + "\",\"monsterId\":\"" + monsterId + "\",\"uniqueId\":\"" + uniqueId
               + "\",\"level\":" + level + ",\"hp\":" + (30 + 4 * level) + ",\"maxHp\":" + (30 + 4 * level) + ",\"energy\":20,\"maxEnergy\":20"
               + ",\"skillList\":[\"" + skill + "\"],\"uniqueSkillList\":[],\"passiveList\":[],\"temporaryPassives\":[],\"statusEffectList\":[],\"setSkillByHPBoundaries\":[]}";

        /// <summary>An NBMon character's read-only data, as the web3 transfer stores it (comma lists).</summary>
        static Dictionary<string, string> Nbmon(string id, string stats, string potential, string type) => new Dictionary<string, string>
        {
            ["nbmonId"] = id, ["owner"] = Email, ["isEgg"] = "false", ["nbmonStats"] = stats, ["potential"] = potential,
            ["types"] = type, ["passives"] = "", ["inheritedMoves"] = "", ["inheritedPassives"] = "", ["transferredAt"] = "1700000000"
        };
    }
}
