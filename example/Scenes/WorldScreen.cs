// The world's screen feedback: the low-health vignette, the white fade at arrival, grass bending,
// an NPC with his 3D name, look target and dialogue animation, the NPC name labels, a CyberKong
// whose generated feet are scaled; on the player: the fading health and energy bars, the
// death/respawn overlay and countdown with its respawn effect, the grass interactor, the NPC look
// target.
using Calcatz.WorldSpaceCanvasUI;
using Calcatz.WorldSpaceCanvasUI.Templates;
using Opsive.UltimateCharacterController.Traits;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static partial void ScreenFeedback()
        {
            var profile = Obj("Post Processing/Global Volume").GetComponent<Volume>().profile;
            // The Vignette override is added to the global volume's own profile before that
            // profile is handed to the low-HP component below.
            profile.Add<Vignette>();
            // Set names each field as a string, so a rename inside PostProcessingLowHp would not
            // be caught at compile time. The values are a red tint, a threshold of 30 and an
            // intensity capped at 0.45.
            var lowHp = Add<PostProcessingLowHp>("Post Processing/Low HP", l =>
            {
                Set(l, "volumeProfile", profile);
                Set(l, "lowHpColor", Color.red);
                Set(l, "lowHpThreshold", 30f);
                Set(l, "maxIntensity", 0.45f);
            });
            Obj("Post Processing").GetComponent<PostProcessingManager>().ppLowHP = lowHp;

            // The fade component and the CanvasGroup it drives sit on the same "White Screen"
            // object; the group is created inside the setup callback and handed straight over.
            Add<UniversalWhiteScreenFadeout>("[UCanvas]/White Screen", w => w.WhiteScreenCanvasGroup = Add<CanvasGroup>("[UCanvas]/White Screen"));
            Add<GrassInteractorFind>("Grass");

            var elder = Obj("NPCs/Elder");
            elder.transform.position = new Vector3(14, 0, 5);
            Add<NPC3DText>("NPCs/Elder", n =>
            {
                n.NPCName = "Elder Rowan";
                n.DistanceToDisappear = 4.5f;
                n.NPC3DTextObject = Obj("NPCs/Elder/Name 3D");
                n.ThisNPC3DText = Add<TextMesh>("NPCs/Elder/Name 3D");
                // The title object under the 3D name is handed over inactive.
                n.NPC3DDescriptionTextObject = Inactive(Obj("NPCs/Elder/Name 3D/Title"));
            });
            // These are local offsets: the name floats 2.2 above the elder's origin at (14, 0, 5),
            // and the quest waypoint 2.5 above it.
            Obj("NPCs/Elder/Name 3D").transform.localPosition = new Vector3(0, 2.2f, 0);
            // The Animator must exist before the next line reads it back with GetComponent; in the
            // other order PlayAnimation would get null.
            Add<Animator>("NPCs/Elder");
            Set(Add<PlayAnimation>("NPCs/Elder"), "animator", elder.GetComponent<Animator>());
            Obj("NPCs/Elder/QuestWaypointPosition").transform.localPosition = new Vector3(0, 2.5f, 0);
            // A second NPCFindPlayerLookTarget sits on the player's own "NPC Look Target" child in
            // PlayerScreenParts.
            Add<NPCFindPlayerLookTarget>("Elder Look Target");

            // One label prefab serves every NPC in the spawner's list; each copy carries the
            // distance disabler and a QuestWaypointPosition child.
            var label = Prefab("NPC Name Label", typeof(TextMeshProUGUI), typeof(WorldSpaceUIElement));
            label.AddComponent<PlayerDistanceDisabler>();
            Child(label, "QuestWaypointPosition");
            Add<NPCLabelSpawner>("Canvas Labels/Label Spawner", s =>
            {
                s.spawnNamePrefab = label;
                // This name repeats the one given to NPC3DText; the two are set separately, so a
                // rename has to change both.
                s.NPCs = new List<NPCLabelSpawner.NPC> { new NPCLabelSpawner.NPC { NPCGameObject = elder, NPCName = "Elder Rowan" } };
            });

            Add<CyberKongOpsiveSkeletonScaler>("CyberKong");
            Obj("CyberKong/Generated Foots Origin");
        }

        static partial void PlayerScreenParts(GameObject player)
        {
            // Every part below hangs under "Canvas & System/Normal UI Canvas"; Transform.Find
            // returns null when no child has that path, and .gameObject would then throw.
            var canvas = player.transform.Find("Canvas & System/Normal UI Canvas").gameObject;
            var bar = Child(canvas, "Health Bar");
            // The bar starts fully transparent, and HealthBridge gets that same CanvasGroup, read
            // back from the bar.
            bar.AddComponent<CanvasGroup>().alpha = 0;
            var health = bar.AddComponent<HealthBridge>();
            health.canvasGroup = bar.GetComponent<CanvasGroup>();
            health.displayUI = Child(bar, "Fill").AddComponent<Image>();
            health.subBar = Child(bar, "Sub Bar");
            // The sub bar also starts at alpha 0, in its own CanvasGroup.
            health.subBar.AddComponent<CanvasGroup>().alpha = 0;
            health.PlayerManagerPrefab = player.GetComponent<PlayerManagerPrefab>();

            // The energy bar (the wild parts may have added it already).
            if (player.GetComponentInChildren<AbilityEnergyBridge>() == null)
            {
                var energy = Child(canvas, "Energy Bar");
                var progress = energy.AddComponent<ProgressBar>();
                progress.canvasGroup = energy.AddComponent<CanvasGroup>();
                progress.canvasGroup.alpha = 0;
                var bridge = energy.AddComponent<AbilityEnergyBridge>();
                bridge.player = player;
                bridge.displayUI = progress;
                bridge.barPlacement = Child(energy, "Bar").AddComponent<Image>();
                bridge.simpleSprite = Sprite("Energy");
                bridge.rechargingSprite = Sprite("Energy Recharging");
                bridge.waterSprite = Sprite("Energy Water");
            }

            // Death: the overlay fades in and counts down; at respawn a short effect plays.
            var respawnGfx = Prefab("Respawn GFX", typeof(ParticleSystem));
            // The respawn effect's particle system runs for 1.5 s, inside the respawner's
            // GFXDuration of 2.
            respawnGfx.GetComponent<ParticleSystem>().duration = 1.5f;
            respawnGfx.AddComponent<CFX_AutoDestructShuriken>();
            var respawner = Child(canvas, "Respawner").AddComponent<RespawnerScript>();
            respawner.ThisPlayerCharacterLocomotion = player.GetComponent<Opsive.UltimateCharacterController.Character.UltimateCharacterLocomotion>();
            respawner.RespawnerUI = Child(respawner.gameObject, "Respawn UI");
            // The countdown UI starts inactive and the death overlay at alpha 0, so nothing shows
            // before a death.
            respawner.RespawnerUI.SetActive(false);
            respawner.CounterText = Child(respawner.RespawnerUI, "Counter").AddComponent<TextMeshProUGUI>();
            respawner.DeathCanvas = Child(respawner.gameObject, "Death Overlay").AddComponent<CanvasGroup>();
            respawner.DeathCanvas.alpha = 0;
            respawner.SpawnerGFX = respawnGfx;
            respawner.DeathTimer = 3;
            respawner.GFXDuration = 2;
            // The respawner is fully set up before these listeners are added. The health's death
            // event calls OnDeathSituation, and the respawner component's respawn event calls
            // OnRespawnSituation.
            player.GetComponent<CharacterHealth>().OnDeathEvent.AddListener(respawner.OnDeathSituation);
            player.GetComponent<CharacterRespawner>().OnRespawnEvent.AddListener(respawner.OnRespawnSituation);

            player.AddComponent<GrassShaderInteractor>();
            // The look target sits 1.6 above the player's origin in local space.
            Child(player, "NPC Look Target").AddComponent<NPCFindPlayerLookTarget>().transform.localPosition = new Vector3(0, 1.6f, 0);
        }
    }
}
