/*
 * Drives the MiniIsland world scene end to end through Play command strings: held keys for a
 * number of frames, timed waits, forced trigger enters and leaves between two object paths, direct
 * method calls, key presses and console text. Each test seeds UnityEngine.Random before loading
 * the scene, so movement scripts, spawns and capture rolls repeat from run to run. Until polls a
 * condition one frame at a time. Battle setup is read back from the MockReferenceManager under
 * GameManager, which holds the enemy team, the advantage flags and the environment that each
 * encounter writes before the battle scene loads.
 */
using System;
using System.Linq;
using Opsive.UltimateCharacterController.Traits;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Random = UnityEngine.Random;

namespace Tests
{
    // The world scene's wild creatures (N1–N7). Homes: Leafox (-3,0,-10), Firelion (9,0,-12), the boss
    // Rockbat (3,0,-22), all facing north; the player starts at (10,0,5); the tall grass spans x -20..-8,
    // z -20..0.
    public class WildTests
    {
        /// <summary>
        /// The player's capsule collider, used as the second object in enter and leave commands for
        /// triggers that react to the player's body.
        /// </summary>
        const string Capsule = "Player Character/Colliders/Capsule";
        /// <summary>
        /// Distance checks around this point use under 1 for "at home" and over 4 for "fled".
        /// </summary>
        static readonly Vector3 LeafoxHome = new Vector3(-3, 0, -10);

        /// <summary>
        /// The seed must be set before the scene loads so spawns and behaviour start from it. The
        /// two frames let the scene's start-up run before a test acts.
        /// </summary>
        static Play Start(int seed)
        {
            Random.InitState(seed);
            return new Play("MiniIsland").Run("frames 2");
        }

        /// <summary>
        /// Checks done before each frame and stops as soon as it holds, so a condition already true
        /// costs no frames. It returns the last check, which means a condition never met within the
        /// frame budget fails the surrounding Assert.True.
        /// </summary>
        static bool Until(Play play, Func<bool> done, int frames)
        {
            for (int i = 0; i < frames && !done(); i++) play.Run("frames 1");
            return done();
        }

        static T Get<T>(string path) => Play.Find(path).GetComponent<T>();
        /// <summary>
        /// The MockReferenceManager in the loaded scene, re-found on each use so it reflects the
        /// current scene.
        /// </summary>
        static MockReferenceManager Mock => Get<MockReferenceManager>("GameManager/MockReferenceManager");
        static TeamManager Team(string name) => Get<TeamManager>("GameManager/Player Data/" + name);

        /// <summary>
        /// A bare team member with only id, nickname and level 5 set; the encounter tests use it to
        /// fill slots and to check that the team list survives a battle.
        /// </summary>
        static NBMonDataSave Member(string species) => new NBMonDataSave { monsterId = species, nickName = species, level = 5 };

        // N1
        [Fact]
        public void LeafoxFleesWalksHomeAndIgnoresThePlayerSneakingInItsSight()
        {
            // The held keys walk the player close to Leafox. Fleeing is taken as moving more than
            // 4 units from home, towards smaller z.
            var play = Start(1).Run("hold A 162", "hold S 74");
            var leafox = Play.Find("Wild NBMons/Leafox").transform;
            Assert.True(Until(play, () => Vector3.Distance(leafox.position, LeafoxHome) > 4, 250));
            Assert.True(leafox.position.z < LeafoxHome.z);

            // Back in the tall grass with C pressed, Leafox must walk home and then stay there for
            // six seconds. It keeps the player as ReturnedNBMonTarget, so it still sees the player
            // but does not react.
            play.Run("hold A 69", "hold S 26", "enter Tall Grass " + Capsule, "key C");
            Assert.True(Until(play, () => Vector3.Distance(leafox.position, LeafoxHome) < 1, 400));
            play.Run("seconds 6");
            Assert.True(Vector3.Distance(leafox.position, LeafoxHome) < 1);
            Assert.Same(GameObject.FindGameObjectWithTag("Player"), leafox.GetComponent<WildNBMonParam>().ReturnedNBMonTarget);

            // A second C press ends the sneak, and the same Leafox flees again.
            play.Run("key C");
            Assert.True(Until(play, () => Vector3.Distance(leafox.position, LeafoxHome) > 4, 250));
        }

        [Fact]
        public void FirelionAlertsShootsABoltThatHurtsThePlayerAndRunsToItsLookout()
        {
            // Action 2 on Firelion's model animator is the alert state. The Alert FX clone must
            // then appear under its particle position within 20 frames.
            var play = Start(2).Run("hold D 50", "hold S 125");
            var model = Get<Animator>("Wild NBMons/Firelion/Model");
            Assert.True(Until(play, () => model.GetInteger("Action") == 2, 200));
            Assert.True(Until(play, () => Play.Find("Wild NBMons/Firelion/Particle Position/Alert FX(Clone)") != null, 20));
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            // The bolt is tracked until it is within 1.2 units of a point one unit above the
            // player's feet, near the body it is aimed at.
            Assert.True(Until(play, () => Play.Find("Fire Bolt(Clone)") is GameObject bolt && Vector3.Distance(bolt.transform.position, player.position + Vector3.up) < 1.2f, 150));

            // The forced hit must leave the player's Health attribute at exactly 85.
            play.Run("enter Fire Bolt(Clone) " + Capsule, "frames 1");
            Assert.Equal(85, player.GetComponent<AttributeManager>().GetAttribute("Health").Value);
            Assert.True(Until(play, () => Get<WildNBMonParam>("Wild NBMons/Firelion").onAlert, 20));
            // After hitting, Firelion must reach the Firelion Lookout object within 0.5 units.
            Assert.True(Until(play, () => Vector3.Distance(Play.Find("Wild NBMons/Firelion").transform.position, Play.Find("Firelion Lookout").transform.position) < 0.5f, 150));
        }

        // N2
        [Fact]
        public void SpawnersFillToTheCapAndFarOrOldCreaturesGo()
        {
            // Entering Leafox's despawn range first gives the later leave command a range to
            // leave. Spawn order is Leafox, Firelion, Rockbat, and wild ids are WILD plus 12
            // digits.
            var play = Start(3).Run("enter Wild NBMons/Leafox/Despawn Range " + Capsule);
            var manager = Get<NBMonSpawnerManager>("NBMon Spawner Manager");
            var first = manager.ExistingWildNBMon.ToList();
            Assert.Equal(new[] { "Leafox", "Firelion", "Rockbat" }, first.Select(c => c.name));
            Assert.All(first, c => Assert.Matches("^WILD[0-9]{12}$", c.GetComponent<TeamManager>().teamList[0].uniqueId));
            // Twelve more seconds add nothing, since the three spawners are at their cap.
            play.Run("seconds 12");
            Assert.Equal(3, Play.Find("Wild NBMons").transform.childCount);

            play.Run("hold W 416", "leave Wild NBMons/Leafox/Despawn Range " + Capsule, "frames 1");
            // A destroyed Unity object converts to false, so these checks tell which listed
            // creature is gone: Leafox when its range is left, Firelion after walking further
            // away.
            Assert.False(first[0]);
            Assert.True(first[1]);
            play.Run("hold W 146", "frames 1");
            Assert.False(first[1]);
            Assert.True(first[2]);

            play.Run("hold S 562", "seconds 12");
            // CheckNullNBMon drops the destroyed entries from the list, so the count of 3 here
            // reflects refilled spawns, not stale ones.
            manager.CheckNullNBMon();
            Assert.Equal(3, manager.ExistingWildNBMon.Count);
            // After 255 seconds Rockbat is gone too, and every child left under Wild NBMons is a
            // Leafox.
            play.Run("seconds 255");
            Assert.False(first[2]);
            Assert.All(Play.Find("Wild NBMons").transform.Cast<Transform>(), c => Assert.Equal("Leafox", c.name));

            // Entering the village again with gone creatures still listed clears and refills every spawn point.
            play.Run("leave Wild NBMons/Leafox/Despawn Range " + Capsule, "frames 1", "call NBMon Spawner Manager NBMonSpawnerManager.TriggerNBMonSpawnAfterEnteringVillage", "frames 1");
            Assert.Equal(3, Play.Find("Wild NBMons").transform.childCount);
        }

        // N3
        [Fact]
        public void TouchingAFirelionFromBehindStartsThePlayerAdvantageBattleAndTheTeamSurvivesTheReturn()
        {
            // The walk puts the player behind Firelion. The extra member is added before the touch
            // so the team list can be checked after the battle.
            var play = Start(4).Run("hold D 188", "hold S 263", "hold A 200", "hold W 31");
            Team("PlayerTeam").teamList.Add(Member("Leafox"));
            play.Run("enter Wild NBMons/Firelion Player Character/BattleColliders/PlayerFrontCollider");
            // Touching with the player's front collider gives the player the advantage, with both
            // other flags off.
            Assert.True(Mock.IsPlayerBattleAdvantage && !Mock.NoOneHasAdvantage && !Mock.IsEnemyBattleAdvantage);
            // The enemy side is the creature's own team list, not a copy.
            Assert.Same(Get<TeamManager>("Wild NBMons/Firelion").teamList, Mock.enemyPlayerTeam.teamList);
            Assert.Equal("Forest", Mock.Environment);

            play.Run("seconds 13");
            Assert.Equal("TurnBased - Copy", SceneManager.GetActiveScene().name);
            // Ending the battle must hand back the same one-member team.
            play.Run("call GameManager/BattleTransitionManager BattleTransitionManager.EndBattleLogic", "frames 3");
            Assert.Equal("Leafox", Team("PlayerTeam").teamList.Single().monsterId);

            // Touching with the back collider gives the enemy the advantage instead.
            play.Run("seconds 3", "hold S 3", "enter Wild NBMons/Firelion Player Character/BattleColliders/PlayerBackCollider");
            Assert.True(Mock.IsEnemyBattleAdvantage && !Mock.IsPlayerBattleAdvantage);
        }

        // The battle scene takes both sides, the monster database and template from the kept references.
        [Fact]
        public void AnEncounterOpensTheBattleWithTheKeptTeamsOnTheField()
        {
            var play = Start(7);
            // The list fields are given as empty arrays so that each one deserializes to a
            // non-null empty list.
            var leafox = Newtonsoft.Json.JsonConvert.DeserializeObject<NBMonDataSave>("{'monsterId':'Leafox','uniqueId':'P-1','level':5,'hp':40,'skillList':['Tackle']," +
                "'statusEffectList':[],'passiveList':[],'uniqueSkillList':[],'temporaryPassives':[],'setSkillByHPBoundaries':[]}");
            Team("PlayerTeam").teamList.Add(leafox);
            // Seventeen seconds cover the trainer encounter and the battle scene load. Side 1 must
            // hold the added Leafox, and side 2 the trainer's Firelion and Leafox in that order.
            play.Run("call Trainer NPCBattleTrigger.FindThisObject", "seconds 17");
            Assert.Equal("Leafox", BattleManager.instances.allMonsterTeam1.Single().monsterBridge.ThisMonsterData().monsterId);
            Assert.Equal(new[] { "Firelion", "Leafox" }, BattleManager.instances.allMonsterTeam2.Select(m => m.monsterBridge.ThisMonsterData().monsterId));
            Assert.DoesNotContain("Exception", play.Log);
        }

        [Fact]
        public void BossFromTheFrontGrassStepsAndTheTrainerStartTheirBattles()
        {
            var play = Start(5).Run("hold D 188", "hold S 325", "hold A 256");
            play.Run("enter Wild NBMons/Rockbat Player Character/BattleColliders/PlayerFrontCollider");
            // A boss touched from the front gives no one the advantage and marks the enemy team as
            // a boss.
            Assert.True(Mock.NoOneHasAdvantage && Mock.enemyPlayerTeam.isBoss);
            Assert.Contains("Triggers Battle Scene Script! (Normal Battle)", play.Log);

            // Steps in the tall grass start a random encounter whose enemy team includes Rockbat
            // or Leafox.
            play = Start(6).Run("hold A 238", "hold S 75", "enter Tall Grass " + Capsule, "hold S 120");
            Assert.True(Get<BattleTrigger>("BattleTrigger").gameStarted);
            Assert.Contains(Mock.enemyPlayerTeam.teamList, m => m.monsterId == "Rockbat" || m.monsterId == "Leafox");
            play.Run("seconds 13");
            Assert.Equal("TurnBased - Copy", SceneManager.GetActiveScene().name);

            // The trainer's encounter marks the enemy as an NPC team, sets the Beach environment
            // and shares the trainer's list.
            play = Start(7).Run("call Trainer NPCBattleTrigger.FindThisObject");
            Assert.True(Mock.enemyPlayerTeam.isNPC);
            Assert.Equal("Beach", Mock.Environment);
            Assert.Same(Get<TeamManager>("Trainer").teamList, Mock.enemyPlayerTeam.teamList);
        }

        [Fact]
        public void GrassStepsCountInEveryDirectionAndTheBattleStartsOnce()
        {
            // Runs the same walk once with W and once with A, so steps counted in the grass do not
            // depend on direction.
            foreach (var key in new[] { "W", "A" })
            {
                // Long outside the grass, 25 frames of walking in it still count about five steps.
                var play = Start(8).Run("hold A 238", "hold S 75", "enter Tall Grass " + Capsule, "hold " + key + " 25");
                // After 25 frames in the grass, about five steps, no battle has started yet.
                Assert.False(Get<BattleTrigger>("BattleTrigger").gameStarted);
                play.Run("hold " + key + " 95");
                Assert.True(Get<BattleTrigger>("BattleTrigger").gameStarted);
                play.Run("seconds 2");
                // Two seconds later the flag is still up, with no second start resetting it.
                Assert.True(Get<BattleTrigger>("BattleTrigger").gameStarted);
            }
        }

        // N4
        [Fact]
        public void ACaughtLeafoxJoinsTheTeamShowsOnTheCardAndCountsForTheQuest()
        {
            var play = Start(10).Run("hold S 263", "hold A 163");
            int before = DialogueLua.GetVariable("Leafox Caught").asInt;
            // The thrown ball is made to touch Leafox; from then on its pathfinding must stop
            // moving it.
            play.Run("call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1", "enter Thrown Ball(Clone) Wild NBMons/Leafox", "frames 1");
            Assert.False(Get<Pathfinding.AIPath>("Wild NBMons/Leafox").canMove);
            play.Run("seconds 7");

            var caught = Team("PlayerTeam").teamList.Single();
            Assert.Equal("Leafox", caught.monsterId);
            // A caught creature's id is 12 digits without the WILD prefix that wild ids carry.
            Assert.Matches("^[0-9]{12}$", caught.uniqueId);
            Assert.Equal("Leafox", Get<TMPro.TextMeshProUGUI>("NBMonCatchedCanvas/Card/Name").text);
            Assert.Equal("Lv. " + caught.level, Get<TMPro.TextMeshProUGUI>("NBMonCatchedCanvas/Card/Level").text);
            // The Dialogue System counter rises by one and the quest is marked a success.
            Assert.Equal(before + 1, DialogueLua.GetVariable("Leafox Caught").asInt);
            Assert.Equal(QuestState.Success, QuestLog.GetQuestState("Catch a Leafox"));
            // The capture item slot must show 7 after the throw.
            Assert.Equal(7, Get<PlayerInventoryData>("GameManager/Player Data/PlayerInventory").CaptureItemSlots[0].Quantity);
        }

        // A battle from the world with Mira's gift (Q3) and a caught Leafox against a grass party: the
        // enemy comes in at full HP, the gift offers its species' skills, and a win at the same level
        // leaves the team's stats as they were.
        [Fact]
        public void AGrassBattleMeetsTheEnemyAtFullHpTheGiftFightsAndAWinKeepsTheTeamsStats()
        {
            // The lua command adds the gift member before the catch, so the team ends as two
            // Leafox.
            var play = Start(10).Run("lua AddNBMon()", "hold S 263", "hold A 163", "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1",
                "enter Thrown Ball(Clone) Wild NBMons/Leafox", "seconds 7");
            var team = Team("PlayerTeam").teamList;
            // A snapshot of each member's id, level and three stats, taken before the battle and
            // compared after it.
            var stats = team.Select(m => (m.monsterId, m.level, m.maxHp, m.attack, m.defense)).ToList();
            Assert.Equal(new[] { "Leafox", "Leafox" }, stats.Select(m => m.monsterId));
            play.Run("hold A 72", "enter Tall Grass " + Capsule, "hold W 120");
            // Up to 3000 frames are allowed for the encounter, the scene load and the battle menu
            // to appear.
            Assert.True(Until(play, () => BattleCanvasManager.instances != null && BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy, 3000));
            Assert.All(Mock.enemyPlayerTeam.teamList, m => Assert.True(m.hp == m.maxHp && m.maxHp > 10));
            play.Run("click Canvas/BattleMenu/Abilities", "seconds 0.3");
            // The skill menu must list Tackle, then Leech Bite.
            Assert.Equal(new[] { "Tackle", "Leech Bite" }, BattleMenuInputSkillCanvas.instances.screenSkillList.Select(c => c.GetComponent<OnScreenSkill>().skillInfo.skillName));

            // Opens the console with BackQuote, enters -WinBattle, submits it with Return and
            // closes the console again.
            play.Run("key BackQuote", "type GUI -WinBattle", "frames 1", "key Return", "key BackQuote", "seconds 6");
            Assert.Equal("Victory!", Get<TMPro.TextMeshProUGUI>("Canvas/BattleEnd/Title").text);
            // Lists of value tuples compare element by element, so any changed level or stat after
            // the win fails this.
            Assert.Equal(stats, team.Select(m => (m.monsterId, m.level, m.maxHp, m.attack, m.defense)));
        }

        [Fact]
        public void WithFourInTheTeamACatchGoesToStorageAndAFailedRollLetsTheCreatureFree()
        {
            var play = Start(11).Run("hold S 263", "hold A 163");
            // Four Rockbats fill the team, so the catch must go to the StellaPC storage team
            // instead.
            for (int i = 0; i < 4; i++) Team("PlayerTeam").teamList.Add(Member("Rockbat"));
            play.Run("call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1", "enter Thrown Ball(Clone) Wild NBMons/Leafox", "seconds 7");
            Assert.Equal(4, Team("PlayerTeam").teamList.Count);
            Assert.Equal("Leafox", Team("StellaPC").teamList.Single().monsterId);

            play.Run("hold D 538", "hold W 20", "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1",
                "enter Thrown Ball(Clone) Wild NBMons/Firelion", "seconds 2");
            // The capture ball's position is recorded while the roll is still running; the freed
            // Firelion must stand exactly there.
            var ball = Play.Find("Capture Ball(Clone)").transform.position;
            play.Run("seconds 5");
            Assert.Contains("Firelion break free", play.Log);
            Assert.Equal(ball, Play.Find("Wild NBMons/Firelion").transform.position);
            Assert.Single(Team("StellaPC").teamList);

            // The freed creature is new: touching it during its grace time starts nothing and leaves the enemy side alone.
            play.Run("enter Wild NBMons/Firelion Player Character/BattleColliders/PlayerFrontCollider");
            // Touching the freed creature at once starts no battle and leaves the enemy team list
            // empty.
            Assert.False(Get<BattleTrigger>("BattleTrigger").gameStarted);
            Assert.Empty(Mock.enemyPlayerTeam.teamList);
        }

        // wild-capture.txt as the README runs it, with a seed whose fifth Leafox was hit in the frame
        // its idle branch started again (setting Action 0 after the hit branch's 5): every catch
        // still plays the caught pose and the fifth goes to storage.
        [Fact]
        public void TheCaptureFileCatchesEveryLeafoxEvenWhenAHitMeetsAnIdleRestart()
        {
            // The command file is found four directories above the test binaries. Blank lines and
            // lines starting with # are skipped, and seed 74 is set just before the scene loads.
            var lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "../../../../example/commands/wild-capture.txt"));
            Random.InitState(74);
            new Play("MiniIsland").Run(lines.Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).ToArray());
            // Five catches: four fill the team and the fifth goes to storage.
            Assert.Equal(4, Team("PlayerTeam").teamList.Count);
            Assert.Single(Team("StellaPC").teamList);
        }

        // N5
        [Fact]
        public void AFavouriteBaitLuresOneNonBossCreatureAndAnotherBaitDoesNot()
        {
            // The lure call turns the thrown item into the Sour Berry, which is then touched
            // against all three creatures.
            var play = Start(12).Run("hold D 188", "hold S 275", "hold A 275", "hold W 1", "key E", "frames 1", "key E", "frames 1",
                "call Player Character/Items/Throwable GrenadeItem.ThrowItem", "frames 1", "call Thrown Ball(Clone) ThrowableItemData.ItemLureUponImpact",
                "enter Sour Berry Wild NBMons/Leafox", "enter Sour Berry Wild NBMons/Rockbat", "enter Sour Berry Wild NBMons/Firelion");
            var berry = Play.Find("Sour Berry");
            Assert.Null(Get<WildNBMonParam>("Wild NBMons/Leafox").decoyItem);
            Assert.Null(Get<WildNBMonParam>("Wild NBMons/Rockbat").decoyItem);
            // Only Firelion takes the berry as its decoy; Rockbat, the boss, and Leafox both keep
            // none.
            Assert.Same(berry, Get<WildNBMonParam>("Wild NBMons/Firelion").decoyItem);
            play.Run("seconds 5");
            // Within five seconds Firelion must reach the berry, within 1.01 units, while Leafox
            // stays home.
            Assert.True(Vector3.Distance(Play.Find("Wild NBMons/Firelion").transform.position, berry.transform.position) <= 1.01f);
            Assert.True(Vector3.Distance(Play.Find("Wild NBMons/Leafox").transform.position, LeafoxHome) < 1);
        }

        // N6
        [Fact]
        public void DetectionMusicSneakingEnergyAndAim()
        {
            var play = Start(13).Run("hold S 81", "enter Player Character/Detection Wild NBMons/Firelion", "seconds 2");
            var music = Get<MusicManager>("GameManager/Music Manager");
            // The Firelion detection switches the music to the encounter track and sets the eye
            // icon's Action to 2. Leaving detection returns the area track within five seconds.
            Assert.Equal("Wild Encounter", music.currentMusic.audioName);
            Assert.Equal(2, Get<Animator>("Player Character/Canvas & System/Normal UI Canvas/Detection/Eye").GetInteger("Action"));
            play.Run("hold W 18", "leave Player Character/Detection Wild NBMons/Firelion", "seconds 5");
            Assert.Equal("Pondry Hills", music.currentMusic.audioName);

            // Sneaking in the grass turns sneakIsOn on. It stays on after the detection ends and
            // goes off only when C is pressed again and the grass is left.
            play.Run("hold W 63", "hold A 238", "hold S 75", "enter Tall Grass " + Capsule, "enter Player Character/Detection Wild NBMons/Leafox", "key C", "frames 2");
            Assert.True(music.sneakIsOn);
            play.Run("leave Player Character/Detection Wild NBMons/Leafox");
            Assert.True(music.sneakIsOn);
            play.Run("key C", "hold W 13", "leave Tall Grass " + Capsule, "frames 1");
            Assert.False(music.sneakIsOn);

            var bar = Play.Find("Player Character/Canvas & System/Normal UI Canvas/Energy Bar");
            // Shift then a long walk drains energy until the bar shows its recharging sprite at
            // full alpha. After 13 seconds it is back to normal and faded out.
            play.Run("key LeftShift", "hold W 260");
            Assert.Equal("Energy_Recharging", bar.GetComponentInChildren<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal(1, bar.GetComponent<CanvasGroup>().alpha);
            play.Run("seconds 13");
            Assert.Equal("Energy_Normal", bar.GetComponentInChildren<UnityEngine.UI.Image>().sprite.name);
            Assert.True(bar.GetComponent<CanvasGroup>().alpha < 0.01f);

            // The right mouse button shows the aim reticle at full alpha within 10 frames.
            play.Run("key Mouse1", "frames 10");
            Assert.Equal(1, Get<CanvasGroup>("Player Character/Canvas & System/Normal UI Canvas/Aim Reticle").alpha);
        }

        // N7
        [Fact]
        public void TheCompanionIsSummonedFollowsGoesToTheWildCreatureOnGAndIsDismissed()
        {
            // N summons the companion. After the walk it must follow within 2.1 units of the
            // player.
            var play = Start(14).Run("key N", "frames 1", "hold D 188", "hold S 363", "hold A 225", "seconds 2");
            var companion = Play.Find("Player NBMon(Clone)").transform;
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            Assert.True(Vector3.Distance(companion.position, player.position) < 2.1f);

            // With the companion touching Rockbat's hitbox, G makes Rockbat its target.
            play.Run("enter Player NBMon(Clone) Wild NBMons/Rockbat/Model/Hitbox", "key G", "frames 1");
            Assert.Same(Play.Find("Wild NBMons/Rockbat"), companion.GetComponent<PlayerParamForNBMon>().TargetNBMon);
            Assert.True(Until(play, () => Vector3.Distance(companion.position, Play.Find("Wild NBMons/Rockbat").transform.position) <= 2, 60));
            // The target is cleared within two frames once the companion has come within 2 units.
            Assert.True(Until(play, () => companion.GetComponent<PlayerParamForNBMon>().TargetNBMon == null, 2));

            play.Run("hold D 100", "seconds 1");
            Assert.True(Vector3.Distance(companion.position, player.position) < 2.1f);
            // A second N press destroys the companion.
            play.Run("key N", "frames 1");
            Assert.Null(Play.Find("Player NBMon(Clone)"));
        }
    }
}
