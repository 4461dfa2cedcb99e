// The world's music and sound: the area music started at scene start, the music zones (track and
// location banner), a waterfall's sound, a sneaking grass area, the developer sound bench (music
// test, a thrower whose ball sounds), the dialogue sound functions, and the player's voice.
using MoreMountains.Tools;
using Opsive.UltimateCharacterController.AddOns.Agility;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void MusicAndSound()
        {
            var music = Obj("GameManager/Music Manager").GetComponent<MusicManager>();
            // Every track plays under the music option's ID, and a track is stopped by its entry's id.
            music.musicDatas.AddRange(Sounds(("Festival", 60f)));
            foreach (var track in music.musicDatas) track.id = 1;
            music.sfxDatas.AddRange(Sounds(("Waterfall", 3f), ("Throw", 0.5f), ("Ball Impact", 0.5f), ("Roll Voice", 0.5f), ("Roll", 0.5f), ("Player Death", 1f)));
            music.npcVoiceDatas = Sounds(("Elder Greeting", 1f));
            music.nbmonVoiceDatas = Sounds(("Pondry Cry", 1f));

            Add<PlayThisMusic>("Area Music", p => { p.ThePrefab = LastMusic(); p.musicName = "Pondry Hills"; });
            MusicZone("Tidal Shore", new Vector3(40, 0, 0), 1);
            MusicZone("Pondry Hills", new Vector3(0, 0, 0), 0);
            Add<TriggerSFX>("Waterfall", t => { t.SFXName = "Waterfall"; t.delay = 1; }).transform.position = new Vector3(20, 0, 30);
            Add<PlaySoundDM>("Dialogue Sounds");

            Add<PlayMusicTest>("Sound Test", p => p.MusicManager = music);
            var ball = Prefab("Thrown Ball");
            var sfx = ball.AddComponent<ThrowableSFX>();
            sfx.delayToThrow = 0.3f;
            sfx.SFXNameImpact = "Ball Impact";
            Add<GrenadeItem>("Sound Test/Thrower", g => g.ThrownObject = ball);

            // A wild area where crouching makes the player sneak; like every wild area it carries the
            // encounter parties and stats calculation the player's encounter trigger reads (the tall grass's).
            var grass = Add<BoxCollider>("Sneak Grass", c => c.isTrigger = true).gameObject;
            grass.tag = "WildArea";
            var wild = Obj("Tall Grass").GetComponent<WildAreaTriggerInfo>();
            var wildStats = wild.GetComponent<NBMonStatsCalculation>();
            Add<WildAreaTriggerInfo>("Sneak Grass", w =>
            {
                w.nameLocation = "Sneak Grass";
                w.EnemyInformation = wild.EnemyInformation;
                w.WildNBMonEncounterParties = wild.WildNBMonEncounterParties;
            });
            Add<NBMonStatsCalculation>("Sneak Grass", s =>
            {
                s.TargetNBMonInformation = wildStats.TargetNBMonInformation;
                s.MonsterDataBase = wildStats.MonsterDataBase;
                s.EXPTableGeneratorPrefab = wildStats.EXPTableGeneratorPrefab;
            });

            // The pause menu (ducks the music, blurs the screen), unless the world has built it.
            if (Object.FindObjectOfType<PlayerMainMenuButton>() == null)
                Add<PlayerMainMenuButton>("Main Menu Canvas/Main Menu", p =>
                {
                    p.PublicKeyboardBinding = Obj("Keyboard Binding").GetComponent<PublicKeyboardBinding>();
                    p.LocationText = Obj("[UCanvas]/Location").GetComponent<CanvasGroup>();
                    p.RealmInformation = Add<CanvasGroup>("Main Menu Canvas/Realm Information");
                    p.MainMenuTransparentBG = Inactive(Obj("Main Menu Canvas/Transparent BG"));
                });
        }

        static void MusicZone(string name, Vector3 position, int spawner)
        {
            var zone = Add<TriggerMusicOnEnter>("Music Zones/" + name, t =>
            {
                t.musicName = t.locationName = name;
                t.LastMusicNamePrefab = LastMusic();
                t.SpawnerID = spawner;
            });
            zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            zone.transform.position = position;
        }

        static partial void PlayerSoundParts(GameObject player)
        {
            var locomotion = player.GetComponent<UltimateCharacterLocomotion>();
            locomotion.GetAbility<Roll>().InputKey = KeyCode.LeftControl;
            player.transform.Find("Colliders/Capsule").tag = "Player Collider";
            var voice = player.AddComponent<PlayerVoiceManager>();
            voice.ThisPlayerCharacterLocomotion = locomotion;
            voice.PlayerDeath = "Player Death";
            voice.PlayerGetHit = "Get Hit";
            voice.PlayerRollVoice = "Roll Voice";
            voice.PlayerRollSFX = "Roll";
            player.GetComponent<CharacterHealth>().OnDeathEvent.AddListener(voice.OnPlayerDeath);

            // Sneaking in a wild area (the wild parts may have added it already).
            if (player.GetComponentInChildren<AbilityBridgeSneaking>() == null)
            {
                var bridge = Child(player, "Custom Abilities").AddComponent<AbilityBridgeSneaking>();
                bridge.playerManagerPrefab = player.GetComponent<PlayerManagerPrefab>();
                player.AddComponent<PlayerTriggerManager>().abilityBridgeSneaking = bridge;
            }
        }
    }
}
