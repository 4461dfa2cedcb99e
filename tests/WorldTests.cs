/*
 * Drives whole scenes through the Play helper and checks what they leave behind. Each test builds
 * a Play on a named scene, sometimes with a setup callback that changes objects in it. It then
 * passes string steps such as frames, seconds, key, hold, click, drag, call and scene to Run. The
 * asserts cover the active scene name, object state, positions, UI text and Time.timeScale.
 * Play.Log is a growing string, so a test can check what its steps logged, and the Text and Option
 * members at the end shorten UI lookups.
 */
using System.Linq;
using Opsive.UltimateCharacterController.Camera;
using SickscoreGames.HUDNavigationSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        [Fact]
        public void SceneLoadingKeepsOneManagerAndDropsDevObjects()
        {
            var play = new Play("MiniIsland");
            // The scene opens with the dev-only object switched off.
            Assert.False(Play.Find("DevCube").activeSelf);

            play.Run("call Portal LoadScene.TriggerLoadSceen", "frames 1");
            Assert.Equal("TurnBased", SceneManager.GetActiveScene().name);
            // The battle scene must have a GameManager, whether kept from the world or its own.
            Assert.NotNull(Play.Find("GameManager"));

            play.Run("call ReturnPortal LoadScene.TriggerLoadSceen", "frames 2");
            Assert.Equal("MiniIsland", SceneManager.GetActiveScene().name);
            // After a round trip there must be exactly one tagged GameManager, so a kept manager
            // and a scene copy must not both survive.
            Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));

            // The developer's shortcut into the battle, its fade once the scene is loaded.
            play.Run("call DevTools DebugChangeScene.LoadBattle", "seconds 0.2");
            Assert.Equal("TurnBased", SceneManager.GetActiveScene().name);
            Assert.Contains("OnSceneLoaded: TurnBased", play.Log);
            play.Run("scene MiniIsland", "frames 1");
            // The loaded-scene log line seen for TurnBased must not appear when the scene step
            // returns to MiniIsland.
            Assert.DoesNotContain("OnSceneLoaded: MiniIsland", play.Log);

            // The Portal's route through the loading screen: the world goes, the kept manager
            // stays, and a second later the loading screen's manager opens the battle beside it.
            int logged = play.Log.Length;
            // The offset taken just before this run lets the Substring check below see only what
            // these steps logged, not earlier output.
            play.Run("frames 1", "lua AddNBMon()", "call Portal LoadScene.LoadWithLoadingScreen", "seconds 1.5");
            Assert.Null(Play.Find("Portal"));
            Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
            // The label of the first player slot joins name and HP, for example "Sprout 135/135",
            // proving the battle opened with the added creature.
            Assert.Equal("Sprout 135/135", Text("Canvas/Labels/Player0/Label/Name") + " " + Text("Canvas/Labels/Player0/Label/HP"));
            Assert.DoesNotContain("Exception", play.Log.Substring(logged));
        }

        // N7's FollowPlayer walks the companion to its player's follow point; B8's
        // DissactivateOnBattleStart hides a kept object once the encounter's battle scene is open.
        [Fact]
        public void TheCompanionReachesTheFollowPointAndTheKeptHudHidesInTheBattle()
        {
            var play = new Play("WorldTest").Run("seconds 2");
            // After two seconds the companion must stand exactly on the follow point at z = -2.
            Assert.Equal(new Vector3(0, 0, -2), Play.Find("Companion").transform.position);
            Assert.True(Play.Find("Kept World/HUD").activeSelf);
            // Loading the battle copy is what hides the HUD; before it the HUD was active.
            play.Run("scene TurnBased - Copy", "frames 1");
            Assert.False(Play.Find("Kept World/HUD").activeSelf);
        }

        // EightDirectionMovement under a rotating camera: D turns the body 1.5 degrees a frame.
        [Fact]
        public void EightDirectionMovementTurnsByInputUnderARotatingCamera()
        {
            // This is set inside the setup callback and read after Run returns.
            Transform body = null;
            new Play("WorldTest", () =>
            {
                var cam = new GameObject("Follow Camera");
                cam.AddComponent<FollowTarget>().camRotation = true;
                body = new GameObject("Body").transform;
                body.gameObject.AddComponent<EightDirectionMovement>().cam = cam.transform;
            }).Run("hold D 10");
            // Holding D for 10 frames at 1.5 degrees a frame gives 15 degrees of yaw, checked to
            // two decimal places.
            Assert.Equal(15f, body.eulerAngles.y, 2);
        }

        [Fact]
        public void BackFromABattleTheInactiveHudCanvasIsShownAgain()
        {
            new Play("MiniIsland", () =>
            {
                // This flag marks a return from battle; the test checks below that the first frame
                // consumes it and resets it to false.
                PlayerManagerScene.instances.spawnedAfterBattle = true;
                GameObject.Find("[HUD Navigation Canvas]").SetActive(false);
            }).Run("frames 1");
            Assert.True(Play.Find("[HUD Navigation Canvas]").activeSelf);
            Assert.False(PlayerManagerScene.instances.spawnedAfterBattle);
        }

        [Fact]
        public void PlayerSpawnsHookedAndIsBackWhereTheBattleStarted()
        {
            var play = new Play("MiniIsland").Run("frames 2");
            var player = GameObject.FindGameObjectWithTag("Player");
            // The player spawns at (10, 0, 5) and is wired into both the camera controller and the
            // HUD navigation system.
            Assert.Equal(new Vector3(10, 0, 5), player.transform.position);
            Assert.Same(player, Camera.main.GetComponent<CameraController>().Character);
            Assert.Same(player.transform, Object.FindObjectOfType<HUDNavigationSystem>().PlayerController);

            // The player walks forward before the wild battle starts, and 13 seconds lets the
            // transition leave MiniIsland.
            play.Run("hold W 10", "call BattleTrigger BattleTrigger.StartGame Wild", "seconds 13");
            Assert.NotEqual("MiniIsland", SceneManager.GetActiveScene().name);
            play.Run("call GameManager/BattleTransitionManager BattleTransitionManager.EndBattleLogic", "frames 3");
            // Single throws unless exactly one Player exists, so a duplicate spawned on return
            // fails here.
            var back = GameObject.FindGameObjectsWithTag("Player").Single();
            // Walking 10 frames moved the player from z = 5 to z = 5.8, and the return must
            // restore that spot. The comparison uses ToString, which rounds to two decimals, so
            // tiny float drift does not fail an exact Vector3 match.
            Assert.Equal(new Vector3(10, 0, 5.8f).ToString(), back.transform.position.ToString());
        }

        [Fact]
        public void RealmArrowsStepThroughRealmsAndEnterChargesAndLoadsTheRealm()
        {
            var play = new Play("EarthPortal").Run("frames 2", "click Canvas/Navigator/Right", "seconds 1.2");
            // One step right moves from the first of three realms to the second, and the Enter
            // button stays hidden for that realm.
            Assert.Equal("Ember Peak 2/3", Text("Canvas/Realm Panel/Title") + " " + Text("Canvas/Realm Panel/Position"));
            Assert.False(Play.Find("Canvas/Realm Panel/Open Box/Enter").activeInHierarchy);
            // The globe turns to show the selected realm, here with a yaw of 150.
            Assert.Equal("(20.00, 150.00, 0.00)", Play.Find("Globe/Earth").transform.eulerAngles.ToString());
            Assert.Equal(1f, Play.Find("Canvas/Navigator/Left").GetComponent<CanvasGroup>().alpha);

            play.Run("click Canvas/Navigator/Left", "click Canvas/Realm Panel/Open Box/Enter", "seconds 1");
            // Entering the first realm charges 10 energy, taking 100 down to 90.
            Assert.Equal("90/100", Text("Canvas/Currency/Energy"));
            Assert.Equal("Entering Pondry Hills", Text("Canvas/Transition/Loading Text/Text"));
            play.Run("seconds 6.5");
            // The transition needs the extra 6.5 seconds before the realm's scene is active.
            Assert.Equal("SelnoRia", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void PauseMenuStopsTimeOpensTheHighlightedEntryAndIsRefusedWhileWalking()
        {
            var play = new Play("MiniIsland").Run("frames 2", "key Tab", "frames 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Find("Canvas/Main Menu BG").activeSelf);

            // Two presses of S move the highlight down two entries, and Space opens it, which
            // closes the menu flag while the quest canvas shows.
            play.Run("key S", "key S", "key Space", "frames 1");
            Assert.True(Play.Find("Quest Canvas").activeSelf);
            Assert.False(PlayerMainMenuButton.MainMenuIsOpen);

            // W is held while Tab is pressed, so the menu is refused and time keeps running at 1.
            play.Run("key Escape", "frames 1", "down W", "frames 3", "key Tab", "up W", "frames 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(PlayerMainMenuButton.MainMenuIsOpen);
        }

        [Fact]
        public void OptionsChangeVolumesBySliderAndKeysFlipWildMusicAndSetTheScreen()
        {
            var play = new Play("MiniIsland").Run("frames 2", "key O", "frames 1");
            Assert.Equal(0f, Time.timeScale);
            // Defaults read as BGM 80% and SFX 70%.
            Assert.Equal("80% 70%", Text(Option + "BGM/Value") + " " + Text(Option + "SFX/Value"));

            // The slider value and the following key presses together end with both volumes at 60%
            // and Wild Music unchecked.
            play.Run("call " + Option + "BGM/Slider Slider.set_value 0.5", "key W", "key D", "key S", "key A", "key S", "key Space");
            Assert.Equal("60% 60%", Text(Option + "BGM/Value") + " " + Text(Option + "SFX/Value"));
            Assert.False(Play.Find(Option + "Wild Music/Button/Check").activeSelf);

            play.Run("call " + Option + "Resolution Dropdown.set_value 0", "click " + Option + "Fullscreen");
            // Dropdown entry 0 selects a 1280-wide resolution, and the click turns fullscreen off.
            Assert.Equal("1280 False", Screen.width + " " + Screen.fullScreen);
            // Choosing entry 2 and clicking fullscreen again changes the screen once more before
            // Escape closes the panel.
            play.Run("call " + Option + "Resolution Dropdown.set_value 2", "click " + Option + "Fullscreen", "key Escape", "frames 1");
            Assert.Equal(1f, Time.timeScale);

            // With no object named MMSoundManager the options still show the volumes and close by key.
            new Play("MiniIsland", () => Play.Find("GameManager/MMSoundManager").name = "Sound").Run("frames 2", "key O", "frames 1", "key Escape", "frames 1");
            Assert.Equal("80% 70%", Text(Option + "BGM/Value") + " " + Text(Option + "SFX/Value"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void OptionsRefusedWhileWalkingLeaveTheRealmInformationShown()
        {
            // O is pressed while W is held, so the option panel stays closed and the realm
            // information stays fully visible.
            new Play("MiniIsland").Run("frames 2", "down W", "frames 3", "key O", "up W", "frames 1");
            Assert.False(Play.Find("Canvas/Option Panel").activeSelf);
            Assert.Equal(1f, Play.Find("Canvas/Realm Information").GetComponent<CanvasGroup>().alpha);
        }

        [Fact]
        public void MinimapFollowsAndClampsIconsAndTheWorldMapPansZoomsAndResets()
        {
            var play = new Play("MiniIsland").Run("frames 2", "hold W 25");
            var minimap = Play.Find("Minimap Camera").transform.position;
            // After 25 frames of walking the minimap camera sits 100 units above the player at
            // (10, 7).
            Assert.Equal("(10.00, 100.00, 7.00)", minimap.ToString());
            var icon = Play.Find("Elder/Map Icons/Minimap Icon");
            // A distant icon is pulled in to 40 units from a point half a unit below the minimap
            // camera.
            Assert.Equal(40f, Vector3.Distance(icon.transform.position, minimap - new Vector3(0, 0.5f, 0)), 2);
            Assert.Equal("Icon_Question", icon.GetComponent<SpriteRenderer>().sprite.name);

            play.Run("key M", "frames 1", "drag 400 300 300 200", "call Canvas/World Map/Zoom Slider Slider.set_value 250", "frames 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.False(Play.Find("Player Character/Canvas & System/Minimap (HNS)").activeSelf);
            var map = Play.Find("Worldmap Camera");
            // The drag and a zoom slider value of 250 move the world map camera to (100, 500, 100)
            // with an orthographic size of 250.
            Assert.Equal("(100.00, 500.00, 100.00) 250", map.transform.position + " " + map.GetComponent<Camera>().orthographicSize);

            play.Run("key Mouse1", "frames 1", "key M", "frames 1");
            // Mouse1 resets the map to the origin at size 500, and M closes it, restoring time.
            Assert.Equal("(0.00, 500.00, 0.00) 500", map.transform.position + " " + map.GetComponent<Camera>().orthographicSize);
            Assert.Equal(1f, Time.timeScale);

            // A world with no dialogue panel opens the map too.
            new Play("MiniIsland", () =>
            {
                Play.Find("Dialogue Panel").SetActive(false);
                DialoguePanelInstance.instance = null;
                // All three references to the dialogue panel are removed, and the map must still
                // open.
                Play.Find("WorldmapManager").GetComponent<WorldmapManager>().DialogueObject = null;
            }).Run("frames 2", "key M", "frames 1");
            Assert.True(Play.Find("Canvas/World Map").activeSelf);
        }

        [Fact]
        public void WorldMapZoomedInByTheWheelKeepsThePanInsideTheGuardedClamp()
        {
            new Play("MiniIsland").Run("frames 2", "key M", "wheel 1", "wheel 1", "wheel 1", "wheel 1", "drag 600 500 0 0");
            // Four wheel steps zoom in, and the large drag is held at 300 on x and z by the clamp.
            Assert.Equal("(300.00, 500.00, 300.00)", Play.Find("Worldmap Camera").transform.position.ToString());
        }

        /// <summary>
        /// Path prefix for every control under the option panel.
        /// </summary>
        const string Option = "Canvas/Option Panel/";

        /// <summary>
        /// Reads the TextMeshPro text of the object found at the given path.
        /// </summary>
        static string Text(string path) => Play.Find(path).GetComponent<TMPro.TMP_Text>().text;
    }
}
