/*
 * Drives the MiniIsland and EffectsTest scenes through Play's scripted steps (waits in seconds or
 * frames, key presses and holds, trigger enters and leaves, Lua lines and direct method calls) and
 * then checks what the player hears and sees. It checks which clips the sound manager's child
 * sources are playing and at what volume, the alpha of canvas groups, label text, post-processing
 * overrides and shader globals. Each test builds its own Play, and the class keeps no fields, so
 * the helpers look objects up by hierarchy path when called and every assertion reads the state
 * left by the last Run.
 */
using System.Linq;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;

namespace Tests
{
    public class AudioScreenTests
    {
        /// <summary>
        /// Put after a zone name in enter and leave steps, so the trigger is entered by the
        /// player's capsule collider.
        /// </summary>
        const string Capsule = "Player Character/Colliders/Capsule";
        /// <summary>
        /// Prefix for the player HUD; it ends in a slash so a child name can be appended directly,
        /// as in Bars + "Health Bar".
        /// </summary>
        const string Bars = "Player Character/Canvas & System/Normal UI Canvas/";

        /// <summary>The sounds playing through the sound manager, as "clip@volume".</summary>
        static string[] Playing() => Play.Find("GameManager/MMSoundManager").GetComponentsInChildren<AudioSource>()
            .Where(s => s.isPlaying).Select(s => $"{s.clip.name}@{s.volume:0.##}").ToArray();

        /// <summary>
        /// Tests compare this with a tolerance or a bound, such as above 0.9 for shown and below
        /// 0.01 for hidden, because an alpha read a set time into a fade need not sit exactly on 0
        /// or 1.
        /// </summary>
        static float Alpha(string path) => Play.Find(path).GetComponent<CanvasGroup>().alpha;

        /// <summary>
        /// The bool from TryGet is not checked, so if the profile has no override of type T the
        /// method returns null and the caller's .value access throws. The tests keep the returned
        /// component across Run calls and read later values from it, which works because TryGet
        /// hands back the profile's own instance.
        /// </summary>
        static T Effect<T>(string volume) where T : VolumeComponent
        {
            Play.Find(volume).GetComponent<Volume>().profile.TryGet(out T effect);
            return effect;
        }

        [Fact]
        public void AreaMusicStartsAndAZoneCrossFadesToItsTrackWithTheBanner()
        {
            // After 2.5 seconds the area track has started and reached its full volume of 0.8, and
            // the ambient Waterfall loop plays at 0.7.
            var play = new Play("MiniIsland").Run("seconds 2.5");
            Assert.Contains("Pondry Hills@0.8", Playing());
            Assert.Contains("play musicPondry Hills", play.Log); // the DebugOptions switch turns on the script's log
            Assert.Contains("Waterfall@0.7", Playing());
            // The Waterfall source sits at (20, 0, 30) and not at the manager, so the ambient loop
            // is placed in the world.
            Assert.Equal(new Vector3(20, 0, 30), Play.Find("GameManager/MMSoundManager").GetComponentsInChildren<AudioSource>().Single(s => s.clip.name == "Waterfall").transform.position);

            // Equal with a one-element array means that after the 2-second cross-fade to the
            // zone's track, both the old area track and the waterfall have stopped.
            play.Run("enter Music Zones/Tidal Shore " + Capsule, "seconds 2");
            Assert.Equal(new[] { "Tidal Shore@0.8" }, Playing());
            // The zone's name goes to the location banner, which is almost fully visible 2 seconds
            // after entry and has faded to exactly 0 by 4.5 seconds.
            Assert.Equal("Tidal Shore", Play.Find("[UCanvas]/Location/Name").GetComponent<TMPro.TMP_Text>().text);
            Assert.True(Alpha("[UCanvas]/Location") > 0.9f);
            play.Run("seconds 2.5");
            Assert.Equal(0, Alpha("[UCanvas]/Location"));
        }

        [Fact]
        public void MusicDucksWhileSneakingOrInAMenuEvenAcrossATrackChange()
        {
            // Crouching with C inside Sneak Grass ducks the music: 0.32 is 0.4 of the normal 0.8.
            var play = new Play("MiniIsland").Run("seconds 4.5", "enter Sneak Grass " + Capsule, "key C", "seconds 0.5");
            Assert.Equal(new[] { "Pondry Hills@0.32" }, Playing());
            // A second C stands the player up, and within 0.5 seconds the track is back at 0.8.
            play.Run("key C", "seconds 0.5");
            Assert.Equal(new[] { "Pondry Hills@0.8" }, Playing());

            // Leaving the grass and opening the menu with Tab ducks the track to the same 0.32.
            play.Run("leave Sneak Grass " + Capsule, "key Tab", "seconds 0.5");
            Assert.Equal(new[] { "Pondry Hills@0.32" }, Playing());
            // The duck has to outlast a track change, so Festival comes in already at 0.32 and
            // only goes back to 0.8 when Tab closes the menu.
            play.Run("call Sound Test PlayMusicTest.PlayMusicManager Festival", "seconds 2");
            Assert.Equal(new[] { "Festival@0.32" }, Playing());
            play.Run("key Tab", "seconds 0.5");
            Assert.Equal(new[] { "Festival@0.8" }, Playing());
        }

        [Fact]
        public void DialogueLuaPlaysSoundsVoicesAndMusic()
        {
            // Each lua step runs one line through the dialogue system's Lua; AddOne is checked
            // through print, whose output reaches the log as a line of its own, 42 for the input
            // 41.
            var play = new Play("MiniIsland").Run("seconds 4.5",
                "lua PlaySFX(\"Throw\")", "lua PlayNPCVoice(\"Elder Greeting\")", "lua PlayNBMonVoice(\"Pondry Cry\")", "lua print(AddOne(41))", "frames 1");
            // Equal compares in the order of the manager's child sources: the area track at 0.8
            // stays, and each one-shot plays at 0.7.
            Assert.Equal(new[] { "Pondry Hills@0.8", "Throw@0.7", "Elder Greeting@0.7", "Pondry Cry@0.7" }, Playing());
            Assert.Contains("42", play.Log.Split('\n').Select(l => l.Trim()));
            // PlayMusic from Lua replaces the track as a music zone does, and 2 seconds later
            // nothing else is playing.
            play.Run("lua PlayMusic(\"Tidal Shore\")", "seconds 2");
            Assert.Equal(new[] { "Tidal Shore@0.8" }, Playing());
        }

        [Fact]
        public void TheAreaTrackPlaysAgainAfterABattleStoppedIt()
        {
            // Starting a wild battle stops the area track, so two frames later the only sound is
            // the transition effect.
            var play = new Play("MiniIsland").Run("seconds 2.5", "call BattleTrigger BattleTrigger.StartGame Wild", "frames 2");
            Assert.Equal(new[] { "BattleTransitionSFX@0.7" }, Playing());
            // EndBattleLogic is called directly after the transition has run; Contains rather than
            // Equal, because other sounds may still be playing when the area track comes back.
            play.Run("seconds 13", "call GameManager/BattleTransitionManager BattleTransitionManager.EndBattleLogic", "seconds 2");
            Assert.Contains("Pondry Hills@0.8", Playing());
        }

        [Fact]
        public void PlayerVoiceAndThrownBallSoundAtTheirPlace()
        {
            // LeftControl makes the player roll: the voice line plays on the next frame, and by
            // 0.5 seconds the roll sound has replaced it.
            var play = new Play("MiniIsland").Run("seconds 4.5", "key LeftControl", "frames 1");
            Assert.Equal(new[] { "Pondry Hills@0.8", "Roll Voice@0.7" }, Playing());
            play.Run("seconds 0.5");
            Assert.Equal(new[] { "Pondry Hills@0.8", "Roll@0.7" }, Playing());

            // ThrowItem alone has not played the throw sound within 5 frames.
            play.Run("call Sound Test/Thrower GrenadeItem.ThrowItem", "frames 5");
            Assert.DoesNotContain("Throw@0.7", Playing());
            // The impact is triggered through the ball clone's sfxImpact, and the player is then
            // killed with a 100-point hit.
            play.Run("seconds 0.3", "call Thrown Ball(Clone) ThrowableSFX.sfxImpact", "call Player Character CharacterHealth.OnHitMonster 100");
            // Subset's first argument must be contained in the second, so every sound still
            // playing has to be one of these three; the area track is not among them.
            Assert.Subset(Playing().ToHashSet(), new[] { "Throw@0.7", "Ball Impact@0.7", "Player Death@0.7" }.ToHashSet());
            // After all these sounds have been created, the child handler's list must hold exactly
            // one entry for each child of the manager.
            var handler = Play.Find("GameManager/MMSoundManager").GetComponent<MMSoundManagerChildHandler>();
            Assert.Equal(Play.Find("GameManager/MMSoundManager").transform.childCount, handler.MMSoundManagerChilds.Count);
        }

        [Fact]
        public void SneakVignetteMenuBlurAndBattleStartFlash()
        {
            // Crouching in Sneak Grass eases Beautify's vignette blink to 0.2 within 1.5 seconds,
            // and standing eases it back to 0.
            var play = new Play("MiniIsland").Run("frames 2", "enter Sneak Grass " + Capsule, "key C", "seconds 1.5");
            var beautify = Effect<Beautify.Universal.Beautify>("Post Processing/Global Volume");
            Assert.Equal(0.2f, beautify.vignettingBlink.value, 3);
            play.Run("key C", "seconds 1.5");
            Assert.Equal(0f, beautify.vignettingBlink.value, 3);
            // Tab opens the menu and sets the blur to 2 within a single frame, with no fade; the
            // second Tab clears it the same way.
            play.Run("key Tab", "frames 1");
            Assert.Equal(2f, beautify.blurIntensity.value);
            play.Run("key Tab", "frames 1");
            Assert.Equal(0f, beautify.blurIntensity.value);

            // Three seconds into a wild battle start, bloom is at 5 and the transition overlay is
            // opaque, while the loading text is checked against a range because it is still
            // fading.
            play.Run("call BattleTrigger BattleTrigger.StartGame Wild", "seconds 3");
            Assert.Equal(5f, Effect<Bloom>("Post Processing/Global Volume").intensity.value, 3);
            Assert.Equal(1f, Alpha("[UCanvas]/Battle Start/Transition"), 3);
            Assert.InRange(Alpha("[UCanvas]/Battle Start/Loading Text"), 0.1f, 0.9f);
        }

        [Fact]
        public void LowHealthVignetteHealthBarAndDeathOverlayUntilRespawn()
        {
            // An 80-point hit leaves a fill of 0.2, which fits a full bar of 100; the low-health
            // vignette reaches about 0.45 (checked to one decimal) and the health bar is shown.
            var play = new Play("MiniIsland").Run("frames 2", "call Player Character CharacterHealth.OnHitMonster 80", "seconds 1.2");
            Assert.Equal(0.45f, Effect<Vignette>("Post Processing/Global Volume").intensity.value, 1);
            Assert.True(Alpha(Bars + "Health Bar") > 0.9f);
            Assert.Equal(0.2f, Play.Find(Bars + "Health Bar/Fill").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);

            // A further 30 points exceeds the 20 left, so the player dies: one second later the
            // death overlay is opaque and the respawn countdown reads 3.
            play.Run("call Player Character CharacterHealth.OnHitMonster 30", "seconds 1");
            Assert.Equal("3", Play.Find(Bars + "Respawner/Respawn UI/Counter").GetComponent<TMPro.TMP_Text>().text);
            Assert.True(Alpha(Bars + "Respawner/Death Overlay") >= 1f);
            // By 3.2 seconds after death the countdown UI is inactive and the respawn effect has
            // been spawned; 2.5 seconds later that effect is destroyed, the overlay is clear and
            // the vignette has eased below 0.05.
            play.Run("seconds 2.2");
            Assert.False(Play.Find(Bars + "Respawner/Respawn UI").activeSelf);
            Assert.NotNull(Play.Find("Respawn GFX(Clone)"));
            play.Run("seconds 2.5");
            Assert.Null(Play.Find("Respawn GFX(Clone)"));
            Assert.Equal(0f, Alpha(Bars + "Respawner/Death Overlay"), 3);
            Assert.True(Effect<Vignette>("Post Processing/Global Volume").intensity.value < 0.05f);
        }

        [Fact]
        public void HealthBarWaitsBeforeHidingAndANewHitCancelsThePendingHide()
        {
            // Hit, wait, respawn, then a second hit 0.2 seconds after the respawn; 0.8 seconds
            // later the bar is still fully shown, so the hide started by the respawn did not go
            // ahead.
            var play = new Play("MiniIsland").Run("frames 2", "call Player Character CharacterHealth.OnHitMonster 30", "seconds 1.2",
                "call Player Character CharacterRespawner.Respawn", "seconds 0.2", "call Player Character CharacterHealth.OnHitMonster 30", "seconds 0.8");
            Assert.Equal(1f, Alpha(Bars + "Health Bar"), 3);

            // A respawn starts the delay before hiding: at 0.4 seconds the bar is still at full
            // alpha, and by 1.4 seconds it has faded out.
            play.Run("call Player Character CharacterRespawner.Respawn", "seconds 0.4");
            Assert.Equal(1f, Alpha(Bars + "Health Bar"), 3);
            play.Run("seconds 1");
            Assert.True(Alpha(Bars + "Health Bar") < 0.01f);
        }

        [Fact]
        public void EnergyBarWaitsBeforeHidingOnceFull()
        {
            // Sprinting with LeftShift while holding W spends energy, and the last LeftShift press
            // ends the sprint, so the Assert below can see energy below its maximum.
            var play = new Play("MiniIsland").Run("frames 2", "hold LeftShift 1", "hold W 30", "key LeftShift");
            var energy = GameObject.FindGameObjectWithTag("Player").GetComponent<AttributeManager>().GetAttribute("Energy");
            Assert.True(energy.Value < energy.MaxValue);
            while (energy.Value < energy.MaxValue) play.Run("frames 1");
            // 0.4 seconds after filling the bar is still shown; by 1.4 seconds it has faded out.
            play.Run("seconds 0.4");
            Assert.True(Alpha(Bars + "Energy Bar") > 0.99f);
            play.Run("seconds 1");
            Assert.True(Alpha(Bars + "Energy Bar") < 0.01f);
        }

        [Fact]
        public void NpcNamesShowNearThePlayerAndTheWorldDetailsFollowHim()
        {
            // After one frame the opening white screen has already begun to fade.
            var play = new Play("MiniIsland").Run("frames 1");
            Assert.True(Alpha("[UCanvas]/White Screen") < 1f);
            play.Run("frames 5");
            // The NPC label starts at font size 0, so it is hidden by its size, not by
            // deactivation.
            var label = Play.Find("Canvas Labels/NPC Name Label(Clone)").GetComponent<TMPro.TMP_Text>();
            Assert.Equal(("Elder Rowan", 0f), (label.text, label.fontSize));
            Assert.Equal(1.5f * Vector3.one, Play.Find("CyberKong/Generated Foots Origin").transform.localScale);

            // Walking right with D brings the player near the elder: the label grows to 24 and the
            // 3D name shows the elder's name.
            play.Run("hold D 20");
            var player = GameObject.FindGameObjectWithTag("Player").transform;
            Assert.Equal(24f, label.fontSize);
            Assert.Equal("Elder Rowan", Play.Find("NPCs/Elder/Name 3D").GetComponent<TextMesh>().text);
            // The elder's look target follows the player, 1.6 units above his position.
            Assert.Equal(player.position + new Vector3(0, 1.6f, 0), Play.Find("Player Character/Elder Look Target").transform.position);
            // _InteractorsLength holds the number of grass interactors and _PositionMoving2 their
            // positions, the player's first.
            Assert.Equal(1f, Shader.GetGlobalFloat("_InteractorsLength"));
            Assert.Equal((Vector4)player.position, Shader.GetGlobalVectorArray("_PositionMoving2")[0]);
            // A second interactor, last in the array, is destroyed: the rescan leaves the player's.
            var second = new GameObject("Second Interactor").AddComponent<GrassShaderInteractor>().gameObject;
            // One frame after the second interactor is added the count is 2; two frames after it
            // is destroyed it is back to 1.
            play.Run("frames 1");
            Assert.Equal(2f, Shader.GetGlobalFloat("_InteractorsLength"));
            Object.Destroy(second);
            play.Run("frames 2");
            Assert.Equal(1f, Shader.GetGlobalFloat("_InteractorsLength"));

            // Walking away with W empties the 3D name and shrinks the label back to 0; the earlier
            // Lua call has set the elder's Wave trigger.
            play.Run("lua PlayAnimationInDialogue(\"Wave\")", "hold W 60");
            Assert.True(Play.Find("NPCs/Elder").GetComponent<Animator>().IsTriggerSet("Wave"));
            Assert.Equal(("", 0f), (Play.Find("NPCs/Elder/Name 3D").GetComponent<TextMesh>().text, label.fontSize));
        }

        [Fact]
        public void EffectsTestTintHoverHelpSelectorsEffectsAndCursor()
        {
            // EffectsTest starts with the cursor visible and unlocked.
            var play = new Play("EffectsTest").Run("frames 1");
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            // 1.1 seconds after SpecialAttackCastingShader with argument 2, the vignette is at
            // 0.32 and white balance temperature at 50; 2 seconds later they are back at 0.2 and
            // 0.
            play.Run("seconds 4.2", "call PostProcess BeautifyShaderManager.SpecialAttackCastingShader 2", "seconds 1.1");
            Assert.Equal((0.32f, 50f), (Effect<Vignette>("PostProcess").intensity.value, Effect<WhiteBalance>("PostProcess").temperature.value));
            play.Run("seconds 2");
            Assert.Equal((0.2f, 0f), (Effect<Vignette>("PostProcess").intensity.value, Effect<WhiteBalance>("PostProcess").temperature.value));

            // Hovering the skill button shows its description and plays the button sound, which is
            // then the only one playing.
            play.Run("hover Battle Canvas/Skill Button");
            Assert.True(Play.Find("Battle Canvas/Description").activeSelf);
            Assert.Equal(new[] { "Button 1@0.7" }, Playing());
            // After clicking Team and then Items both selectors are on, so each entry keeps its
            // own selector; clicking each again turns both off.
            play.Run("exit Battle Canvas/Skill Button", "click Menu/Team", "click Menu/Items");
            Assert.False(Play.Find("Battle Canvas/Description").activeSelf);
            Assert.True(Play.Find("Menu/Team/Selector").activeSelf && Play.Find("Menu/Items/Selector").activeSelf);
            play.Run("click Menu/Team", "click Menu/Items");
            Assert.False(Play.Find("Menu/Team/Selector").activeSelf || Play.Find("Menu/Items/Selector").activeSelf);

            // Looped Fire stands at z = 2 and is not playing, Burst no longer exists, and Spinner
            // has turned away from the identity rotation.
            Assert.Equal(2f, Play.Find("Effects/Looped Fire").transform.position.z, 3);
            Assert.False(Play.Find("Effects/Looped Fire").GetComponent<ParticleSystem>().isPlaying);
            Assert.Null(Play.Find("Effects/Burst"));
            Assert.NotEqual(Quaternion.identity, Play.Find("Effects/Spinner").transform.rotation);
        }
    }
}
