/*
 * Plays the turn-based battle scene through Play's scripted steps and checks turn order, opening
 * text, damage, status effects, switching, items, rewards, and the online path that goes through
 * PlayFab cloud functions. Battle resets the PlayFab server state and seeds Unity's Random before
 * loading the scene, and passes Play a callback through which a test edits the
 * MockReferenceManager's teams and flags for the battle to start from. Input and UseSkill work the
 * command menu: Input waits for it to close and open again for the next Team 1 monster, and
 * UseSkill picks a skill card and a target. The online tests sign in with SignIn and then drop the
 * session ticket with LoseSession so that later cloud calls fail.
 */
using System;
using System.Linq;
using PixelCrushers.DialogueSystem;
using PlayFab;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The battle scene (TurnBased) as the debug start enters it: Blaze (Firelion, speed 30,
    /// atk 60, 70/100 HP) and Fern (Leafox, speed 20, atk 40) against Rocky (Rockbat, speed 24,
    /// atk 40, def 20, 40/40 HP) and Wavy (Aquaturtle, speed 10, def 30, 20/20 HP).</summary>
    public class BattleTests
    {
        /// <summary>
        /// Seeding Random makes every roll (advantage, criticals, AI choices) repeat from run to
        /// run; seed 1 is the default, and another seed gives other rolls. setup may be null, and
        /// the scene then starts with its own data; MockReferenceManager.instances is read when
        /// Play invokes the callback, not here.
        /// </summary>
        static Play Battle(Action<MockReferenceManager> setup = null, int seed = 1)
        {
            PlayFabServerState.Reset();
            UnityEngine.Random.InitState(seed);
            return new Play("TurnBased", () => setup?.Invoke(MockReferenceManager.instances));
        }

        /// <summary>
        /// Searches the player's team before the enemy's, so with a nickname on both sides the
        /// player's monster is returned, and First throws when no monster has the name. The
        /// returned save data is the object the battle uses, so a test can change it in setup and
        /// read hp from it later.
        /// </summary>
        static NBMonDataSave Mon(MockReferenceManager m, string nick)
            => m.thisPlayerTeam.teamList.Concat(m.enemyPlayerTeam.teamList).First(x => x.nickName == nick);

        /// <summary>Runs until the command menu asks for the next Team 1 monster's input.</summary>
        static Play Input(Play play)
        {
            // Two waits in order: first until the menu closes (the previous input was taken), then
            // until it opens again; called with the menu already closed, the first loop ends at
            // once. Each loop stops after 2000 frames, so a menu that never comes back leads on to
            // the asserts, which then fail.
            var menu = BattleCanvasManager.instances.BattleMenuObject;
            for (int i = 0; i < 2000 && menu.activeInHierarchy; i++) play.Run("frames 1");
            for (int i = 0; i < 2000 && !menu.activeInHierarchy; i++) play.Run("frames 1");
            // The 0.6 seconds let the menu finish opening before the next click or key.
            return play.Run("seconds 0.6");
        }

        /// <summary>
        /// Read at the time of the call; messages replace one another as a turn plays out, so tests
        /// wait a set time or for a word before reading it.
        /// </summary>
        static string Message => Play.Find("Canvas/Message/Text").GetComponent<Text>().text;

        // Abilities, then the n-th skill card, then the target's highlight, by mouse.
        static void UseSkill(Play play, int card, string target)
        {
            // The 0.3-second pauses let each panel open before the next click. card indexes
            // screenSkillList in on-screen order; target is a highlight path, where
            // SpawnLocation2/Slot0 is Rocky's place and Slot1 is Wavy's.
            play.Run("click Canvas/BattleMenu/Abilities", "seconds 0.3");
            Example.Commands.Click(BattleMenuInputSkillCanvas.instances.screenSkillList[card]);
            play.Run("seconds 0.3", "click " + target);
        }

        [Fact]
        public void BattleStartsWithTwoMonstersASideTheOpeningTextAndTheEnemyMusic()
        {
            // After 1.5 seconds the first two monsters of each side are on the field; Shelly, the
            // player's third, stays in reserve.
            var play = Battle().Run("seconds 1.5");
            Assert.Equal(new[] { "Blaze", "Fern" }, BattleManager.instances.allMonsterTeam1.Select(x => x.name));
            Assert.Equal(new[] { "Rocky", "Wavy" }, BattleManager.instances.allMonsterTeam2.Select(x => x.name));
            Assert.Equal("Wild Rocky and Wild Wavy has appeared!", Message);
            Assert.Equal("Battle", MusicManager.instances.currentMusic.audioName);
            // Fastest first; every monster's entry passive fires on the first turn.
            play.Run("seconds 2");
            // Speed order: Blaze 30, Rocky 24, Fern 20, Wavy 10.
            Assert.Equal(new[] { "Blaze", "Rocky", "Fern", "Wavy" }, BattleManager.instances.allMonsterOrder.Select(x => x.name));
            Assert.Contains("Wavy's passive Grand Entrance takes effect", play.Log);
            Assert.Contains("Blaze's passive Warm Up takes effect", play.Log);
        }

        [Theory]
        [InlineData("advantage", "Preemtive Strike! Wild Rocky and Wild Wavy has appeared!")]
        [InlineData("ambush", "Ambushed! Wild Rocky and Wild Wavy has appeared!")]
        [InlineData("npc", "Hunter Tom wants to battle! Hunter Tom sents Rocky and Wavy into battle!")]
        [InlineData("boss", "Boss Battle! The Rocky has appeared!")]
        public void OpeningTextFollowsTheEncounter(string kind, string text)
        {
            // Each case clears NoOneHasAdvantage and sets exactly one encounter flag, so no rolled
            // advantage interferes; owner Tom is the name the npc opening shows.
            Battle(m =>
            {
                m.NoOneHasAdvantage = false;
                m.IsPlayerBattleAdvantage = kind == "advantage";
                m.IsEnemyBattleAdvantage = kind == "ambush";
                m.enemyPlayerTeam.isNPC = kind == "npc";
                m.enemyPlayerTeam.isBoss = kind == "boss";
                foreach (var x in m.enemyPlayerTeam.teamList) x.owner = "Tom";
            }).Run("frames 5");
            Assert.Equal(text, Message);
        }

        [Fact]
        public void WithNoAdvantageSetTheRolledEncounterStillOpens()
        {
            // Seed 421 rolls 667 for the advantage, the edge between neutral and player advantage.
            Battle(m => m.NoOneHasAdvantage = false, seed: 421).Run("frames 5");
            // EndsWith, because the rolled encounter may put a prefix before the shared text.
            Assert.EndsWith("Wild Rocky and Wild Wavy has appeared!", Message);
        }

        [Fact]
        public void KeysChooseAbilitiesASkillAndItsTargetsAndUnaffordableSkillsAreDisabled()
        {
            // Space takes the highlighted command, which opens the skill cards.
            var play = Battle().Run("seconds 4", "key Space", "seconds 0.5");
            var cards = BattleMenuInputSkillCanvas.instances.screenSkillList.Select(c => c.GetComponent<OnScreenSkill>()).ToList();
            // Inferno, the fourth card, cannot be paid for by Blaze, so its button is disabled
            // while the second card's is enabled.
            Assert.Equal("Inferno", cards[3].skillInfo.skillName);
            Assert.False(cards[3].pressButton.interactable);
            Assert.True(cards[1].pressButton.interactable);
            // S moves down to the second card, Space takes it, and the message names both enemies
            // as the targets.
            play.Run("key S", "seconds 0.5", "key Space", "seconds 0.6");
            Assert.Equal("Blaze uses Flame Wave against Rocky and Wavy.", Message);
        }

        [Fact]
        public void AiPicksItsSkillByHpBandAndATargetOfTheSkillsSide()
        {
            // Rocky's 40 HP under a maximum raised to 80 lies in the band below 50 and above 0, so
            // with selectSkillsByHP on the AI has to choose Mend, and a heal targets its own side,
            // Team 2.
            Battle(m =>
            {
                var rocky = Mon(m, "Rocky");
                rocky.maxHp = 80;
                rocky.skillList.Add("Mend");
                rocky.selectSkillsByHP = true;
                rocky.setSkillByHPBoundaries.Add(new NBMonDataSave.SkillByHP { HPHasToBeLowerThan = 50, HPHasToBeBiggerThan = 0, SkillName = "Mend" });
            }).Run("seconds 3.5");
            // Each enemy has chosen exactly one skill this turn; Wavy, with no band set, attacks
            // the player's side with Tackle.
            var rocky = BattleManager.instances.allMonsterTeam2.Single(x => x.name == "Rocky").skillThisTurns.Single();
            var wavy = BattleManager.instances.allMonsterTeam2.Single(x => x.name == "Wavy").skillThisTurns.Single();
            Assert.Equal("Mend", rocky.skillData.skillName);
            Assert.Equal("Team 2", rocky.targetMonster.Single().team);
            Assert.Equal("Tackle", wavy.skillData.skillName);
            Assert.Equal("Team 1", wavy.targetMonster.Single().team);
        }

        [Fact]
        public void DamageIsAttackMinusDefenseTimesElementAndDrainHealsTheAttacker()
        {
            MockReferenceManager m = null;
            // Wavy and Rocky get more HP so neither faints from these hits; Fern starts at 50 so
            // the drain has room to heal.
            var play = Input(Battle(x => { m = x; Mon(x, "Fern").hp = 50; Mon(x, "Wavy").maxHp = Mon(x, "Wavy").hp = 120; Mon(x, "Rocky").maxHp = Mon(x, "Rocky").hp = 80; }));
            // Blaze's Tackle: floor((30 + 60) / 1.5) = 60 minus Rocky's defense 20 = 40, Normal on Earth/Wind x1.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 3");
            // 80 - 40 = 40.
            Assert.Equal(40, Mon(m, "Rocky").hp);
            Input(play);
            // Fern's Leech Bite on Wavy: floor((20 + 40) / 1.5) - 30 = 10, Nature on Water x2 = 20; half drained.
            int fern = Mon(m, "Fern").hp;
            UseSkill(play, 0, "SpawnLocation2/Slot1/Highlight");
            play.Run("seconds 3");
            // 120 - 20 = 100, and Fern gains 10, half the damage.
            Assert.Equal(100, Mon(m, "Wavy").hp);
            Assert.Equal(fern + 10, Mon(m, "Fern").hp);
            Assert.Contains("Wavy took 20 damage! And it's a Super Effective Attack! HP Drained! Fern's HP recovered by 10 points!", Message);
        }

        [Fact]
        public void ImmuneToCriticalStopsARolledCritical()
        {
            MockReferenceManager m = null;
            // criticalHit is set to 100 to roll a critical, and immuneCritical must cancel it:
            // Rocky loses only the plain 40 of the Tackle, from 80 to 40.
            var play = Battle(x => { m = x; Mon(x, "Blaze").criticalHit = 100; Mon(x, "Rocky").maxHp = Mon(x, "Rocky").hp = 80; Mon(x, "Rocky").immuneCritical = 1; });
            play.Run("seconds 4");
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 3");
            Assert.Equal(40, Mon(m, "Rocky").hp);
            Assert.DoesNotContain("Critical", Message);
        }

        [Fact]
        public void PoisonIsAppliedTicksEachTurnStacksAndExpires()
        {
            MockReferenceManager m = null;
            // Blaze's first skill becomes Venom Sting, and Rocky's 80 HP carries him through two
            // stings and a tick: 80, 54, 49, 23.
            var play = Battle(x => { m = x; Mon(x, "Rocky").maxHp = Mon(x, "Rocky").hp = 80; Mon(x, "Blaze").skillList[0] = "Venom Sting"; });
            play.Run("seconds 4");
            // Venom Sting: floor((10 + 60) / 1.5) - 20 = 26, and 3 turns of poison.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 3");
            var rocky = Mon(m, "Rocky");
            // 80 - 26 = 54; the single poison starts at 3 turns and 1 stack, and its icon appears
            // on Rocky's label.
            Assert.Equal(54, rocky.hp);
            var poison = rocky.statusEffectList.Single();
            Assert.Equal((3, 1), (poison.counter, poison.stacks));
            Assert.NotNull(Play.Find("Canvas/Labels/Enemy0/Label/Statuses/StatusIcon(Clone)"));
            // Fern waits, the turn ends: the counter drops and the poison takes 5 HP.
            Input(play).Run("click Canvas/BattleMenu/Wait");
            Input(play);
            Assert.Equal((2, 1), (poison.counter, poison.stacks));
            Assert.Equal(49, rocky.hp);
            // A second sting adds a stack and takes the counter back up.
            int hp = rocky.hp;
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 3");
            Assert.Equal((3, 2), (poison.counter, poison.stacks));
            // The second sting still deals its full 26 as well as adding the stack.
            Assert.Equal(hp - 26, rocky.hp);
            // A flat energy change is taken once a stack, not again as a percentage.
            UnityEngine.Object.FindObjectOfType<StatusEffectIconDatabase>().FindStatusEffectIcon(NBMonProperties.StatusEffect.Poisoned).EnergyChangesInNumber = -5;
            // Energy starts full so the change is measured from maxEnergy: 2 stacks at -5 each
            // take 10 at the start of the turn.
            rocky.energy = rocky.maxEnergy;
            StatusEffectLogic.instances.StatusEffectLogicDuringStartTurn(BattleManager.instances.allMonsterTeam2.Single(x => x.name == "Rocky"));
            Assert.Equal(rocky.maxEnergy - 10, rocky.energy);
        }

        // B2: a hovered skill card shows its description and element, a hovered status icon its
        // effect's description; leaving hides the tooltip.
        [Fact]
        public void HoveringASkillCardOrAStatusIconShowsItsTooltipAndLeavingHidesIt()
        {
            // #3 picks one SkillCard(Clone) among several siblings of that name; the icon path is
            // on Rocky's label, Enemy0.
            const string Card = "Canvas/SkillMenu/Skills/SkillCard(Clone)#3", Icon = "Canvas/Labels/Enemy0/Label/Statuses/StatusIcon(Clone)";
            // Local helpers read the panels under Canvas/Tooltips; a shown tooltip has alpha 1 and
            // a hidden one 0.
            static float Alpha(string tooltip) => Play.Find("Canvas/Tooltips/" + tooltip).GetComponent<CanvasGroup>().alpha;
            static string Text(string path) => Play.Find("Canvas/Tooltips/" + path).GetComponent<TMPro.TextMeshProUGUI>().text;
            var play = Input(Battle()).Run("click Canvas/BattleMenu/Abilities", "seconds 0.3", "hover " + Card, "frames 1");
            Assert.Equal(1f, Alpha("SkillCard"));
            Assert.Equal(("Ice Shard.", "Water"), (Text("SkillCard/Description"), Text("SkillCard/Element/Name")));
            play.Run("exit " + Card);
            Assert.Equal(0f, Alpha("SkillCard"));

            // Using the hovered card on Rocky freezes him, which creates the status icon the
            // second hover needs; 4 seconds let the attack play out.
            play.Run("click " + Card, "seconds 0.3", "click SpawnLocation2/Slot0/Highlight", "seconds 4", "hover " + Icon, "frames 1");
            Assert.Equal((1f, "Frozen solid"), (Alpha("StatusEffect"), Text("StatusEffect/Description")));
            play.Run("exit " + Icon);
            Assert.Equal(0f, Alpha("StatusEffect"));
        }

        [Fact]
        public void FrozenStopsTheMonsterAndRefreezingAddsItsCountAndOneStack()
        {
            MockReferenceManager m = null;
            // Rocky's HP is raised to 80 so the freezing attack does not knock him out.
            var play = Input(Battle(x => { m = x; Mon(x, "Rocky").maxHp = Mon(x, "Rocky").hp = 80; }));
            UseSkill(play, 2, "SpawnLocation2/Slot0/Highlight");
            // Waits up to 1000 frames for the freeze message rather than a fixed time, since the
            // attack's length can vary.
            for (int i = 0; i < 1000 && !Message.Contains("frozen"); i++) play.Run("frames 1");
            Assert.Equal("Rocky is frozen solid!", Message);
            var frozen = Mon(m, "Rocky").statusEffectList.Single();
            // A fresh freeze lasts 2 turns with 1 stack.
            Assert.Equal((2, 1), (frozen.counter, frozen.stacks));
            // The inner Input reaches Fern's turn, Fern waits, and the outer Input reaches Blaze's
            // input in the next round, with Rocky still frozen.
            Input(Input(play).Run("click Canvas/BattleMenu/Wait"));
            UseSkill(play, 2, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 5");
            // The refreeze adds its 2 turns to the 1 left after the turn end and adds one stack: 3
            // turns, 2 stacks.
            Assert.Equal((3, 2), (frozen.counter, frozen.stacks));
        }

        [Fact]
        public void SpeedToggleCameraToggleAndSlowMotionKey()
        {
            // FastForward switches time scale between 2 and 1; DynamicCamera turns cutscenes off
            // and shows its Off marker; Z switches slow motion at 0.3 on and off.
            var play = Battle().Run("seconds 4", "click Canvas/FastForward");
            Assert.Equal(2f, Time.timeScale);
            play.Run("click Canvas/FastForward");
            Assert.Equal(1f, Time.timeScale);
            play.Run("click Canvas/DynamicCamera");
            Assert.False(BattleCutsceneManager.instances.canRunCutsceneManager);
            Assert.True(Play.Find("Canvas/DynamicCamera/Off").activeSelf);
            play.Run("key Z");
            Assert.Equal(0.3f, Time.timeScale);
            play.Run("key Z");
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TeamSummonsTheChosenMonster()
        {
            // Member0 is Blaze, already on the field, so he has no switch-in button; Member2 is
            // the reserve Shelly.
            var play = Battle().Run("seconds 4", "click Canvas/BattleMenu/Team", "frames 2");
            Assert.False(Play.Find("TeamCanvas/Team/Member0/SwitchIn").activeSelf);
            play.Run("click TeamCanvas/Team/Member2/SwitchIn", "seconds 0.6");
            Assert.Equal("Shelly has been summoned!", Message);
            Assert.Equal("Shelly", Play.Find("Canvas/Labels/Player0/Label/Name").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Switching marks the switch as used for this turn.
            Assert.True(TeamButtonScript.instance.SwitchedThisTurn);
        }

        [Fact]
        public void AfterAFaintThePlayerMustChooseWhoComesIn()
        {
            MockReferenceManager m = null;
            // Blaze and Fern both start at 1 HP, so an enemy hit knocks one out and the team panel
            // opens to replace him.
            var play = Input(Battle(x => { m = x; Mon(x, "Blaze").hp = 1; Mon(x, "Fern").hp = 1; }));
            play.Run("click Canvas/BattleMenu/Wait");
            for (int i = 0; i < 1000 && !Play.Find("TeamCanvas/Team").activeInHierarchy; i++) play.Run("frames 1");
            // The Close button is hidden for this forced choice, so the player cannot leave
            // without picking a monster.
            Assert.False(Play.Find("TeamCanvas/Close").activeSelf);
            Assert.True(Play.Find("TeamCanvas/Team/Member2/SwitchIn").activeSelf);
            play.Run("click TeamCanvas/Team/Member2/SwitchIn", "seconds 0.6");
            Assert.Equal("Shelly has been summoned!", Message);
            Assert.Contains(BattleManager.instances.allMonsterTeam1, x => x.name == "Shelly");
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheAiSwitchesInItsNextMonsterForTheOneThatFainted(bool cloudFails)
        {
            // After Reverse the enemy line is Wavy then Rocky, with Pebble added as a reserve; all
            // owners are set to Tom for the summon message.
            var play = Input(Battle(x =>
            {
                x.enemyPlayerTeam.isNPC = true;
                x.enemyPlayerTeam.teamList.Reverse();
                x.enemyPlayerTeam.teamList.Add(new NBMonDataSave { owner = "Tom", nickName = "Pebble", monsterId = "Rockbat", uniqueId = "W-3", level = 5, hp = 80, maxHp = 80, energy = 50, maxEnergy = 80,
                    skillList = new() { "Tackle" }, statusEffectList = new(), passiveList = new(), temporaryPassives = new(), setSkillByHPBoundaries = new(), uniqueSkillList = new() });
                foreach (var e in x.enemyPlayerTeam.teamList) e.owner = "Tom";
            }));
            // Signed in with no session, the NBMonSwitching call fails; the switch still goes ahead.
            if (cloudFails) PlayFabSettings.staticPlayer.EntityId = "dev";
            // Slot1 now holds Rocky, and Blaze's Tackle takes all of his 40 HP.
            UseSkill(play, 0, "SpawnLocation2/Slot1/Highlight");
            for (int i = 0; i < 1000 && !Message.Contains("summoned"); i++) play.Run("frames 1");
            Assert.Equal("Tom's Pebble has been summoned!", Message);
            // The fainted monster of an NPC team drops no items.
            Assert.Empty(BattleManager.instances.ItemDrops);
            play.Run("frames 1");
            // The fainted place may be left null, so nulls are skipped and names sorted: only who
            // is on the field matters, not where.
            Assert.Equal(new[] { "Pebble", "Wavy" }, BattleManager.instances.allMonsterTeam2.Where(x => x != null).Select(x => x.name).OrderBy(n => n));
        }

        [Fact]
        public void APotionHealsLowersTheStackAndEndsTheTurnOneItemPerTurn()
        {
            MockReferenceManager m = null;
            // Item1 is disabled; Item0 is a Potion, which brings Blaze from 70 to his maximum of
            // 100 and takes the stack from 3 to 2.
            var play = Battle(x => m = x).Run("seconds 4", "click Canvas/BattleMenu/Inventory", "frames 1");
            Assert.False(Play.Find("Canvas/Items/Item1").GetComponent<Button>().interactable);
            play.Run("click Canvas/Items/Item0", "seconds 0.5");
            Assert.Equal("Blaze used Potion. Blaze's HP recovered by 30.", Message);
            Assert.Equal(100, Mon(m, "Blaze").hp);
            Assert.Equal(2, m.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>().ItemSlots[0].Quantity);
            Input(play);
            // On Fern's input, which comes next in the same round, the item button is off: one
            // item a turn for the team.
            Assert.False(ItemButtonScript.instance.ItemButton.interactable);
        }

        [Fact]
        public void WaitRecoversEnergyAndEscapeByKeysReturnsToTheWorld()
        {
            MockReferenceManager m = null;
            // Blaze starts at 10 energy; the message names 50 recovered, so the expected 85 holds
            // another 25 on top of the 60.
            var play = Battle(x => { m = x; Mon(x, "Blaze").energy = 10; }).Run("seconds 4", "click Canvas/BattleMenu/Wait", "frames 1");
            Assert.Equal("Blaze stays intact! Blaze's Energy recovered by 50 points", Message);
            Assert.Equal(85, Mon(m, "Blaze").energy);
            // Four S presses move from the first command down to the fifth, Space takes it and the
            // battle is escaped; 2.5 seconds later the world scene is active.
            Input(play).Run("key S", "seconds 0.3", "key S", "seconds 0.3", "key S", "seconds 0.3", "key S", "seconds 0.3", "key Space", "frames 1");
            Assert.Equal("Successfully Escaped the Battle!", Message);
            play.Run("seconds 2.5");
            Assert.Equal("MiniIsland", SceneManager.GetActiveScene().name);
        }

        // Q1: a fainted Leafox raises its defeated counter; at the battle end the scene's quest
        // trigger moves the world's battle quest on once two are defeated.
        [Fact]
        public void ALeafoxDefeatRaisesItsCounterAndTheBattleEndMovesTheQuestOn()
        {
            // Rocky becomes a Leafox with 20 HP and the counter starts at 1, so one more Leafox
            // defeat reaches the two the quest needs.
            var play = Battle(x =>
            {
                Mon(x, "Rocky").monsterId = "Leafox";
                Mon(x, "Rocky").hp = 20;
                Lua.Run("Variable[\"Leafox_Defeated\"] = 1");
                QuestLog.SetQuestState("Meadow Trouble", QuestState.Active);
            }).Run("seconds 4");
            // Blaze's first skill takes all of Rocky's 20 HP and Fern's Leech Bite deals Wavy's
            // 20, so both fall in the first round; 10 seconds cover the battle's end.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            UseSkill(Input(play), 0, "SpawnLocation2/Slot1/Highlight");
            play.Run("seconds 10");
            Assert.Equal(2, DialogueLua.GetVariable("Leafox_Defeated").asInt);
            Assert.Equal(QuestState.ReturnToNPC, QuestLog.GetQuestState("Meadow Trouble"));
        }

        [Fact]
        public void WinningCreditsExpLevelsLootAndCoinsThenReturns()
        {
            MockReferenceManager m = null;
            var play = Battle(x => m = x).Run("seconds 4");
            var inventory = m.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>();
            // Rocky is knocked out in turn 1 (Fern waits) and Wavy in turn 2: both Potion drops count.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            Input(play).Run("click Canvas/BattleMenu/Wait");
            UseSkill(Input(play), 0, "SpawnLocation2/Slot1/Highlight");
            // 12 seconds cover the last attacks and the victory screen.
            play.Run("seconds 12");
            Assert.Equal("Victory!", Play.Find("Canvas/BattleEnd/Title").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Two kills of 272 EXP each for both: 544 - 250 levels up to 6, stats recalculated.
            var blaze = Mon(m, "Blaze");
            Assert.Equal((6, 294, 432), (blaze.level, blaze.currentExp, blaze.nextLevelExpRequired));
            Assert.Equal(112, blaze.maxHp);
            Assert.Equal("Level UP!", Play.Find("Canvas/BattleEnd/EXP0/Gained").GetComponent<TMPro.TextMeshProUGUI>().text);
            // EXP2 is the reserve Shelly, who took no part and gets no experience.
            Assert.Equal("Does not get XP!", Play.Find("Canvas/BattleEnd/EXP2/Gained").GetComponent<TMPro.TextMeshProUGUI>().text);
            // The bag held 100 REC and 50 RES, so the win adds 20 and 10.
            Assert.Equal((120, 60), (inventory.REC, inventory.RES));
            // 3 Potions plus the two drops is 5.
            Assert.Equal(5, inventory.ItemSlots.Single(s => s.ItemName == "Potion").Quantity);
            play.Run("click Canvas/BattleEnd/Return", "seconds 2.5");
            Assert.Equal("MiniIsland", SceneManager.GetActiveScene().name);
        }

        // The developer's PlayFab account; its cloud functions (not in this project) answer {}.
        static Play Online() => new Play("TurnBasedOnline");

        [Fact]
        public void TheCloudAccountFillsTheTeamsAndItemsAndStartsTheBattleOnline()
        {
            // One second in, the bag and team come from the account, and the initial team setup
            // function was called with a null argument.
            var play = Online().Run("seconds 1");
            var inventory = MockReferenceManager.instances.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>();
            Assert.Equal(new[] { "Potion x4", "Antidote x1" }, inventory.ItemSlots.Select(x => x.ItemName + " x" + x.Quantity));
            Assert.Equal("Ball", inventory.CaptureItemSlots.Single().ItemName);
            Assert.Equal("Realm Key x1", inventory.KeyItemSlots.Select(x => x.ItemName + " x" + x.Quantity).Single());
            Assert.Equal(new[] { "Blaze", "Fern", "Shelly" }, MockReferenceManager.instances.thisPlayerTeam.teamList.Select(x => x.nickName));
            Assert.Contains("PlayFab ExecuteFunction InitialTeamSetupAzure null", play.Log);
            Assert.True(ActionLogic.instances.IsOnlineMode);
            // The move choice goes to InsertPlayerData; {} holds no dataSendToClient, so the button stays off.
            play.Run("click Canvas/InsertTarget", "frames 2");
            // The request carries the current monster's id P-1 and skill slot 0 as escaped JSON
            // inside selectionData.
            Assert.Contains("InsertPlayerData {\"selectionData\":\"{\\\"CurrentMonster\\\":\\\"P-1\\\",\\\"SkillSlotUsed\\\":0,", play.Log);
            Assert.False(Play.Find("Canvas/InsertTarget").GetComponent<Button>().interactable);
        }

        [Fact]
        public void OnlineTurnsGoThroughTheCloudFunctions()
        {
            // The first turn's order comes from EvaluateOrder; {} is no list of ids, so no monster
            // gets a turn and the command menu never opens.
            var play = Online().Run("seconds 8");
            Assert.Contains("PlayFab ExecuteFunction EvaluateOrder {\"BattleAdvantage\":0,\"Turn\":1}", play.Log);
            // {} cannot be read as the order list, and the failure shows in the log as a
            // JsonSerializationException.
            Assert.Contains("JsonSerializationException", play.Log);
            Assert.Empty(BattleManager.instances.allMonsterOrder);
            Assert.False(BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy);
            // The debug console's -WinBattle: the win goes to BattleFinished; {} has no item drops,
            // so the end canvas does not open and the realm data is not saved.
            play.Run("call Battle Manager BattleManager.CheatEnd", "seconds 8");
            Assert.Contains("PlayFab ExecuteFunction BattleFinished {\"BattleResult\":1,\"IsNPCBattle\":false,\"IsBossBattle\":false}", play.Log);
            Assert.False(Play.Find("Canvas/BattleEnd").activeSelf);
            Assert.DoesNotContain("SavePlayerRealmData", play.Log);
        }

        [Fact]
        public void ASignedInPlayersEncounterStoresTheBattleEnvironment()
        {
            // Signs in through the Login scene with the example account, enters the realm and
            // starts a wild battle from the world.
            var play = new Play("Login").Run("type Canvas/LoginPanel/Email " + Example.Accounts.Email,
                "type Canvas/LoginPanel/Password " + Example.Accounts.Password, "click Canvas/LoginPanel/LoginButton", "frames 12",
                "click Canvas/Realm Panel/Open Box/Enter", "seconds 8", "call BattleTrigger BattleTrigger.StartGame Wild", "frames 3");
            PlayFab.ClientModels.GetUserDataResult data = null;
            // The environment is read back from the account's user data; the request's answer
            // arrives within the next 2 frames.
            PlayFabClientAPI.GetUserData(new PlayFab.ClientModels.GetUserDataRequest(), r => data = r, null);
            play.Run("frames 2");
            Assert.Equal("Forest", data.Data["BattleEnvironment"].Value);
            Assert.Contains("Updating BattleEnvironment done!", play.Log);
        }

        [Fact]
        public void LosingBlacksOutAndFaintedMonstersComeBackWithOneHp()
        {
            MockReferenceManager m = null;
            // RemoveRange(1, 2) removes Fern and Shelly, leaving Blaze alone at 1 HP, so the first
            // enemy hit ends the party.
            var play = Input(Battle(x => { m = x; x.thisPlayerTeam.teamList.RemoveRange(1, 2); Mon(x, "Blaze").hp = 1; }));
            play.Run("click Canvas/BattleMenu/Wait");
            for (int i = 0; i < 1000 && !Message.Contains("blacked out"); i++) play.Run("frames 1");
            Assert.Equal("You runs out of NBMons. You blacked out!", Message);
            play.Run("seconds 4.5");
            // After blacking out, the fainted Blaze is back with 1 HP and no longer marked
            // fainted.
            Assert.Equal((1, false), (Mon(m, "Blaze").hp, Mon(m, "Blaze").fainted));
        }

        [Fact]
        public void AnEncounterCarriesTheTeamsAndTheAdvantageIntoTheBattle()
        {
            var play = Battle().Run("frames 1");
            var m = MockReferenceManager.instances;
            // DontDestroyOnLoad keeps this manager and the music across the reload; Assert.Same
            // then checks that no new manager replaced it.
            UnityEngine.Object.DontDestroyOnLoad(m.gameObject);
            UnityEngine.Object.DontDestroyOnLoad(Play.Find("MusicManager"));
            (m.NoOneHasAdvantage, m.IsEnemyBattleAdvantage) = (false, true);
            // Rocky's new nickname and the enemy advantage, set before the reload, must reach the
            // new battle's opening text.
            Mon(m, "Rocky").nickName = "Boulder";
            play.Run("scene TurnBased", "frames 3");
            Assert.Same(m, MockReferenceManager.instances);
            Assert.Equal("Ambushed! Wild Boulder and Wild Wavy has appeared!", Message);
        }

        [Fact]
        public void SurviveLethalBlowLeavesOneHpAfterAHitOfExactlyItsHp()
        {
            MockReferenceManager m = null;
            var play = Battle(x => { m = x; Mon(x, "Rocky").surviveLethalBlow = 1; }).Run("seconds 4");
            // Blaze's Tackle takes 40, all of Rocky's 40 HP.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            play.Run("seconds 3");
            // A hit of exactly 40 on 40 HP is lethal, and surviveLethalBlow leaves 1.
            Assert.Equal(1, Mon(m, "Rocky").hp);
        }

        [Fact]
        public void AnNpcsCoinRewardIsCreditedAsCoins()
        {
            MockReferenceManager m = null;
            // CheatEnd wins at once; the NPC team's RECGained of 50 goes to the REC balance while
            // RES stays as it was.
            Battle(x => { m = x; x.enemyPlayerTeam.isNPC = true; x.enemyPlayerTeam.RECGained = 50; })
                .Run("seconds 4", "call Battle Manager BattleManager.CheatEnd", "seconds 4.5");
            var inventory = m.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>();
            // The bag held 100 REC and 50 RES.
            Assert.Equal((150, 50), (inventory.REC, inventory.RES));
        }

        [Fact]
        public void TheAiReplacesTheMonsterItSwitchedInWhenThatOneFaintsToo()
        {
            // Reserves start at 1 HP out of 80, so any hit knocks them out; their lists are given
            // empty rather than left unset.
            static NBMonDataSave Reserve(string nick) => new NBMonDataSave { owner = "Tom", nickName = nick, monsterId = "Rockbat", uniqueId = "W-" + nick, level = 5, hp = 1, maxHp = 80,
                energy = 50, maxEnergy = 80, skillList = new() { "Tackle" }, statusEffectList = new(), passiveList = new(), temporaryPassives = new(), setSkillByHPBoundaries = new(), uniqueSkillList = new() };
            var play = Input(Battle(x =>
            {
                x.enemyPlayerTeam.isNPC = true;
                x.enemyPlayerTeam.teamList.AddRange(new[] { Reserve("Pebble"), Reserve("Stone") });
                foreach (var e in x.enemyPlayerTeam.teamList) e.owner = "Tom";
            }));
            // Rocky falls in slot 0 and Pebble takes it; the next turn Pebble falls there and Stone comes in.
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            // Fern waits, and the outer Input reaches Blaze in the next round, when Pebble holds
            // slot 0.
            Input(Input(play).Run("click Canvas/BattleMenu/Wait"));
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            Input(play);
            Assert.Equal(new[] { "Stone", "Wavy" }, BattleManager.instances.allMonsterTeam2.Where(x => x != null).Select(x => x.name).OrderBy(n => n));
        }

        // B2: a command menu entry by pointer and the input cursor; B5: the team panel.
        [Fact]
        public void AMenuEntryEnteredAgainBeforeItsSelectFeedbackEndsStaysSelected()
        {
            const string Wait = "Canvas/BattleMenu/Wait";
            // Hover, exit and hover again run in one step list, so the second hover comes before
            // the exit's feedback ends; the Unselected feedback must never have played.
            var play = Battle().Run("seconds 4", $"call {Wait} BattleMenuSelectorData.OnHoverBattleMenu", $"call {Wait} BattleMenuSelectorData.OnHoverExit",
                $"call {Wait} BattleMenuSelectorData.OnHoverBattleMenu", "frames 2");
            Assert.Equal(0, Play.Find(Wait + "/Unselected").GetComponent<MoreMountains.Feedbacks.MMFeedbacks>().PlayCount);
        }

        [Fact]
        public void TheTeamPanelOpenedInNormalModeShowsNoSwitchInButtons()
        {
            // In battle the panel shows switch-in buttons for the reserve; closed and reopened in
            // Normal mode, the same button is hidden.
            Battle().Run("seconds 4", "click Canvas/BattleMenu/Team", "frames 2");
            Assert.True(Play.Find("TeamCanvas/Team/Member2/SwitchIn").activeSelf);
            var team = Play.Find("TeamCanvas/Team").GetComponent<TeamCanvasManager>();
            team.CloseCanvasParentLogic();
            team.canvasStatus = TeamCanvasManager.CanvasStatus.Normal;
            PlayerCanvasManager.instances.ToggleTeamCanvasManagerParent(true);
            Assert.False(Play.Find("TeamCanvas/Team/Member2/SwitchIn").activeSelf);
        }

        [Fact]
        public void GoingBackFromTheFirstMonstersInputStaysOnItAndSortingRestoresTheTeamOrder()
        {
            // GoBackPreviousMonster on the first monster must keep the index at 0, throw nothing
            // and leave Blaze's prompt shown.
            var play = Battle().Run("seconds 4", "call Battle Manager/TurnPlayer1 BattleTurnPlayer.GoBackPreviousMonster", "frames 1");
            var turn = BattleTurnManager.instances.TurnPlayer1;
            Assert.Equal(0, turn.currentLoop);
            Assert.DoesNotContain("Exception", play.Log);
            Assert.StartsWith("It's Blaze's turn now!", BattleMenuInputSkillCanvas.instances.monsterName.text);
            // Ascending order followed by the team-order sort must give back the team order, Blaze
            // then Fern.
            turn.OrderThisTeamByAscending();
            turn.SortBasedOnTeamOrder();
            Assert.Equal(new[] { "Blaze", "Fern" }, turn.monsterTeam.Select(x => x.name));
        }

        [Fact]
        public void CheatEndEndsTheBattleAsAWin()
        {
            // CheatEnd is the debug win; the victory title shows within 4.5 seconds.
            Battle().Run("seconds 4", "call Battle Manager BattleManager.CheatEnd", "seconds 4.5");
            Assert.Equal("Victory!", Play.Find("Canvas/BattleEnd/Title").GetComponent<TMPro.TextMeshProUGUI>().text);
        }

        [Fact]
        public void WithoutTheAiTheEnemysMonstersPassTheirTurn()
        {
            // Setting battleAI inside the setup switches the AI off before the battle starts;
            // Rocky's 80 HP keep him alive through Blaze's hit.
            var play = Input(Battle(x => { BattleManager.instances.battleAI = false; Mon(x, "Rocky").maxHp = Mon(x, "Rocky").hp = 80; }));
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            Input(play);
            Assert.True(BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy);
            // Blaze and Rocky have had their turns, Rocky passing without a skill, so the order
            // left holds Fern and Wavy and the menu is open for Fern.
            Assert.Equal(new[] { "Fern", "Wavy" }, BattleManager.instances.allMonsterOrder.Select(x => x.name));
        }

        [Fact]
        public void TheItemMenuPagesThroughTheBagAndAnEmptyOnePagesLeftWithNoCards()
        {
            PlayerInventoryData bag = null;
            // An Elixir is added to the bag, and Right shows the page on which it is the first
            // card.
            var play = Battle(x => (bag = x.thisPlayer.playerInventoryData.GetComponent<PlayerInventoryData>()).ItemSlots.Add(new PlayerItemSlotsData { ItemName = "Elixir", Quantity = 1 }))
                .Run("seconds 4", "click Canvas/BattleMenu/Inventory", "frames 1", "click Canvas/Items/Right");
            Assert.Equal("Elixir", Play.Find("Canvas/Items/Item0").GetComponent<OnScreenSkill>().skillNameLabel.text);
            bag.ItemSlots.Clear();
            // The bag is then emptied, the menu reopened and paged left twice from the first page,
            // and no card is shown.
            play.Run("click Canvas/Items/Close", "click Canvas/BattleMenu/Inventory", "frames 1", "click Canvas/Items/Left", "click Canvas/Items/Left");
            Assert.False(Play.Find("Canvas/Items/Item0").activeSelf);
        }

        // B9 offline: the debug battle signed in to the demo account (its bag from the cloud) and
        // played online.
        static Play SignIn(Play play)
        {
            // The login answers by loading the player's items from PlayFab; online mode is
            // switched on right away, and 3 frames let the calls finish.
            PlayFabClientAPI.LoginWithCustomID(new PlayFab.ClientModels.LoginWithCustomIDRequest { CustomId = Example.Accounts.UserHash },
                _ => BattleManager.instances.PlayFabAccountManager.GetPlayerItemFromPlayFab(false), null);
            ActionLogic.instances.IsOnlineMode = true;
            return play.Run("frames 3");
        }

        // The session is lost once the named cloud call has gone out: every later call fails.
        static Play LoseSession(Play play, string after = "")
        {
            // Waits up to 1000 frames for the named call in the log; with after left at its
            // default the loop ends on its first check. The ticket field is not public, so it is
            // set to null by reflection.
            for (int i = 0; i < 1000 && !play.Log.Contains(after); i++) play.Run("frames 1");
            typeof(PlayFabAuthenticationContext).GetField("ClientSessionTicket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(PlayFabSettings.staticPlayer, null);
            return play;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FailedCloudCallsForAWaitAnAttackOrTheEndLetTheBattleGoOn(bool afterWait)
        {
            // Blaze's wait (or the teams' fetch after it) and Rocky's attack fail; Fern still gets
            // the command menu.
            var play = SignIn(Battle().Run("seconds 4"));
            // With afterWait false the session is dropped before the Wait click; with true it is
            // dropped after the click has been taken.
            if (!afterWait) LoseSession(play);
            Input(LoseSession(play.Run("click Canvas/BattleMenu/Wait")));
            Assert.True(BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy);
            // A failed BattleFinished ends the battle without rewards.
            play.Run("call Battle Manager BattleManager.CheatEnd", "seconds 7");
            Assert.Equal("MiniIsland", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AnAttackWhoseTeamsCannotBeFetchedPassesTheTurnOn()
        {
            var play = SignIn(Battle().Run("seconds 4"));
            UseSkill(play, 0, "SpawnLocation2/Slot0/Highlight");
            // The session is dropped once the AttackLogic call has gone out, so the later calls
            // fail; the menu must still come back for Fern.
            Input(LoseSession(play, "ExecuteFunction AttackLogic"));
            Assert.True(BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnItemWhoseCloudCallFailsGivesTheMenuBackOrStillEndsTheTurn(bool used)
        {
            var play = SignIn(Battle().Run("seconds 4")).Run("click Canvas/BattleMenu/Inventory", "frames 1", "click Canvas/Items/Item1");
            // Lost before the UseItem function, the menu comes back; lost after it, the turn goes on.
            LoseSession(play, used ? "ExecuteFunction UseItem" : "").Run("seconds 1");
            // With used false the menu is back for another choice; with used true the turn has
            // moved on, the menu is closed and the Potion's message shows.
            Assert.Equal(!used, BattleCanvasManager.instances.BattleMenuObject.activeInHierarchy);
            if (used) Assert.Equal("Blaze used Potion. Blaze's HP recovered by 30.", Message);
        }
    }
}
