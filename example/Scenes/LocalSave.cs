// The local save scene (LocalSave): the game manager tagged "MockDatabase Manager" that lives on
// into the battle scene, with the player's and the enemy's teams, the battle conditions, the save
// manager with the starter team, the stats calculation and the developer's EXP and level buttons.
using System.Collections.Generic;
using UnityEngine;
using static Example.SceneKit;
using static NBMonProperties;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the kept game manager. Every object is created under "GameManager", the object
        /// the tag and the DontDestroyThisGameObject component are set on, so the teams, databases
        /// and managers stay together below it.
        /// </summary>
        static void LocalSave()
        {
            var manager = Obj("GameManager");
            manager.tag = "MockDatabase Manager";
            // TagName must be the same string as the tag set on the previous line.
            Add<DontDestroyThisGameObject>("GameManager", d => d.TagName = "MockDatabase Manager");
            var database = MonsterDatabase("GameManager/NBMonDatabase");
            var template = MonsterTemplate(Prefab("NBMonTemplate"), database); // what a battle spawns the members from
            // The player team holds one Pyrook with potential 20 and is marked human. Both teams
            // share the one template made above.
            var playerTeam = Add<TeamManager>("GameManager/PlayerTeam", t =>
            {
                t.teamList = new List<NBMonDataSave> { Mon("Pyrook", potential: 20) };
                t.isHuman = true;
                t.monsterTemplate = template;
            });
            var player = Add<PlayerManagerPrefab>("GameManager/PlayerTeam", p =>
            {
                p.teamManager = playerTeam;
                p.playerInventoryData = Add<PlayerInventoryData>("GameManager/PlayerInventory").gameObject; // the bag a battle reads
            });
            // The enemy team is one female Aquaff at level 3 and is not marked human.
            var enemyTeam = Add<TeamManager>("GameManager/EnemyTeam", t => { t.teamList = new List<NBMonDataSave> { Mon("Aquaff", Gender.Female, level: 3) }; t.monsterTemplate = template; });
            var enemy = Add<PlayerManagerPrefab>("GameManager/EnemyTeam", p => p.teamManager = enemyTeam);
            var expTable = Add<EXPTableGenerator>("GameManager/EXPTable");

            // Gives both sides' objects, teams and managers, plus the battle conditions: player
            // advantage, the "Forest" environment and realm 2.
            Add<MockReferenceManager>("GameManager", m =>
            {
                m.thisPlayerGameObject = playerTeam.gameObject;
                m.thisPlayerTeam = playerTeam;
                m.thisPlayer = player;
                m.enemyPlayerGameobject = enemyTeam.gameObject;
                m.enemyPlayerTeam = enemyTeam;
                m.enemyPlayer = enemy;
                m.monsterDatabase = database;
                m.IsPlayerBattleAdvantage = true;
                m.Environment = "Forest";
                m.RealmID = 2;
            });
            BattleMusicManager("GameManager/MusicManager"); // the music a battle plays
            Add<SaveManager>("GameManager");
            // The starter team is separate from the player team above. It holds a female Steamlet
            // at level 2 and a male Pyrook at level 1, both owned by "player" with fertility 5.
            Add<SaveTeamInit>("GameManager", s => s.initialTeam = new List<NBMonDataSave>
            {
                Mon("Steamlet", Gender.Female, level: 2, potential: 40, fertility: 5, owner: "player", skills: new[] { "Steam", "Puff" }, passives: new[] { "Vapor" }),
                Mon("Pyrook", Gender.Male, level: 1, potential: 30, fertility: 5, owner: "player", skills: new[] { "Ember", "Scratch" }, passives: new[] { "Hot Body" }),
            });
            // Stats are calculated for the player team only, using the same database and EXP
            // table.
            Add<NBMonStatsCalculation>("GameManager", c =>
            {
                c.TargetNBMonInformation = playerTeam.gameObject;
                c.MonsterDataBase = database;
                c.EXPTableGeneratorPrefab = expTable;
            });
            // Sets the maximum level to 10.
            Add<BattleEXPManager>("GameManager", b => b.MaxLevel = 10);
            // The debug tool targets team slot 0 with an EXP amount of 100.
            Add<DebugMonsterStats>("GameManager", d =>
            {
                d.monsterLocationList = new List<int> { 0 };
                d.expAmount = 100;
            });
        }
    }
}
