// The developer login scene (DevLogin): the test-account login with its inventory keys
// (LoginPlayFabForTesting), the demo login that sends the item catalogue (PlayFabLoginDemo,
// PlayFabDatabaseSender with the data tables and the item database) and the cloud call test
// (AzureCloudConnection).
using System.Collections.Generic;
using System.Reflection;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// DevLogin builds two one-member teams. It fills PlayFabDatabaseSender's databases, adds
        /// the item database and the login components, and passes the same two teams to both the
        /// sender and the tester.
        /// </summary>
        static void DevLogin()
        {
            var playerTeam = Add<TeamManager>("Teams/PlayerTeam");
            // The monsterIds Pyrolynx and Terrabun match the two entries given to the monster
            // database below.
            playerTeam.teamList = new List<NBMonDataSave> { new NBMonDataSave { monsterId = "Pyrolynx", uniqueId = "dev-001", level = 4 } };
            var enemyTeam = Add<TeamManager>("Teams/EnemyTeam");
            enemyTeam.teamList = new List<NBMonDataSave> { new NBMonDataSave { monsterId = "Terrabun", uniqueId = "dev-002", level = 3 } };

            var sender = Add<PlayFabDatabaseSender>("PlayFabDatabaseSender");
            // Each Add builds the component and fills its table in the lambda; the result is then
            // assigned to the sender.
            sender.SkillsDatabase = Add<SkillsDataBase>("Databases/Skills", d => d.skillInfos = new List<SkillsDataBase.SkillInfo>
            {
                new SkillsDataBase.SkillInfo { skillName = "Ember", skillElement = ElementDatabase.Elements.Fire, energyRequired = 5, attack = 20 },
                new SkillsDataBase.SkillInfo { skillName = "Splash", skillElement = ElementDatabase.Elements.Water, energyRequired = 5, specialAttack = 20 },
            });
            // Here the strong and weak lists sit on ElementProperties itself, while
            // BattleDatabases puts them in elementProp_Prototype instead.
            sender.ElementDatabase = Add<ElementDatabase>("Databases/Elements", d => d.elementPropDatabase = new List<ElementDatabase.ElementProperties>
            {
                new ElementDatabase.ElementProperties { element = ElementDatabase.Elements.Fire, strongAgainst = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Nature }, weakAgainst = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Water }, ineffectiveAgainstSelf = new List<ElementDatabase.Elements>() },
                new ElementDatabase.ElementProperties { element = ElementDatabase.Elements.Water, strongAgainst = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Fire }, weakAgainst = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Nature }, ineffectiveAgainstSelf = new List<ElementDatabase.Elements>() },
            });
            sender.PassiveDatabase = Add<PassiveDatabase>("Databases/Passives", d => d.passiveInfos = new List<PassiveDatabase.PassiveInfo>
            {
                new PassiveDatabase.PassiveInfo { name = "Blaze", description = "Fire skills hit harder at low HP." },
            });
            sender.StatusEffectIconDatabase = Add<StatusEffectIconDatabase>("Databases/StatusEffects", d => d.statusConditionDatabase = new List<StatusEffectIconDatabase.StatusConditionData>
            {
                new StatusEffectIconDatabase.StatusConditionData { statusEffect = NBMonProperties.StatusEffect.Poisoned, description = "Loses HP every turn." },
            });
            // WithEverySpecies keeps these two entries with their baseEXP of 60 and 45, and adds
            // the other 14 species with Monster's defaults.
            sender.NBMonDatabase = Add<NBMonDatabase>("Databases/Monsters", d => d.monsters = WithEverySpecies(new List<NBMonDatabase.MonsterInfo>
            {
                new NBMonDatabase.MonsterInfo { monsterName = "Pyrolynx", elements = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Fire }, baseEXP = 60 },
                new NBMonDatabase.MonsterInfo { monsterName = "Terrabun", elements = new List<ElementDatabase.Elements> { ElementDatabase.Elements.Earth }, baseEXP = 45 },
            }));
            sender.thisPlayerInformation = playerTeam;
            sender.enemyPlayerInformation = enemyTeam;

            // There is one Capture item, with a CaptureRate of 0.3, and one Key item; the other
            // two are Usable.
            Add<InventoryItems>("Databases/Items", d => d.ItemDataBase = new List<Items>
            {
                new Items { Name = "Potion", Type = ItemCategory.Usable, HPRecovery = 20 },
                new Items { Name = "Super Potion", Type = ItemCategory.Usable, HPRecovery = 50 },
                new Items { Name = "Basic Ball", Type = ItemCategory.Capture, CaptureRate = 0.3f },
                new Items { Name = "Realm Key", Type = ItemCategory.Key },
            });
            Add<PlayFabLoginDemo>("PlayFabLoginDemo");

            var tester = Add<LoginPlayFabForTesting>("LoginPlayFabForTesting");
            tester.PlayerTeam = playerTeam;
            tester.EnemyTeam = enemyTeam;
            // Both drop names match entries in the item database above.
            tester.ItemDrops = new List<string> { "Potion", "Basic Ball" };
            // The PlayFabTeamManager field is non-public, so it is set by reflection; if the field
            // is renamed, GetField returns null and SetValue throws. The manager is added to the
            // tester's own object.
            typeof(LoginPlayFabForTesting).GetField("PlayFabTeamManager", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(tester, Add<PlayFabTeamManager>("LoginPlayFabForTesting"));

            // someItem is a stack of 3 Potions.
            Add<AzureCloudConnection>("AzureCloudConnection").someItem = new PlayerItemSlotsData { ItemName = "Potion", Quantity = 3 };
        }
    }
}
