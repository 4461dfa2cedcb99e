// The character-creation tool's part of the DevTools scene: the ready player prefab (the
// reference), the prefabs of its child parts, the ball item, and a new model in the scene
// ("NewModel", with its right-hand bone) that RealmHunterOpsiveCharacterCreation turns into a player.
using FIMSpace;
using Opsive.Shared.Input;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Inventory;
using Opsive.UltimateCharacterController.Items.Actions;
using Opsive.UltimateCharacterController.ThirdPersonController.Items;
using Opsive.UltimateCharacterController.Traits;
using Opsive.UltimateCharacterController.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;
using Attribute = Opsive.UltimateCharacterController.Traits.Attribute;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// CharacterCreationTool sets up the conversion tool. The reference player and its parts
        /// are built into prefabs first and then handed to the tool with the new model and its hand
        /// bone.
        /// </summary>
        static void CharacterCreationTool()
        {
            var model = Obj("NewModel");
            // The right-hand bone is reached through the full Armature/Hips/Spine/Chest path under
            // NewModel.
            var rightHand = Obj("NewModel/Armature/Hips/Spine/Chest/RightHand");

            var tool = Add<RealmHunterOpsiveCharacterCreation>("Tools/CharacterCreation");
            tool.ConvertedCharacterObjectName = "Hunter";
            tool.ConvertedCharacter = model;
            tool.ConvertedCharacterRightHand = rightHand;
            tool.CharacterGender = RealmHunterOpsiveCharacterCreation.Gender.Female;
            tool.ReferencePlayerObject = ReferencePlayer();
            // The Ball child is set up under Normal Ball before that object is handed to
            // EngineHost.Prefab.
            Obj("Normal Ball/Ball");
            tool.ReferenceItemObject = EngineHost.Prefab(Obj("Normal Ball"));
            // The tool gets five parts. This CollidersPrefab call uses a zero end-cap offset,
            // while the reference player's own colliders use 0.1 up.
            tool.ReferencePlayerObjectChilds = new System.Collections.Generic.List<GameObject>
            {
                ItemsPrefab(), CanvasAndSystemPrefab(), CustomAbilitiesPrefab(), CollidersPrefab(Vector3.zero), EngineHost.Prefab(Obj("BattleColliders")),
            };
        }

        /// <summary>The ready player: its character components with their settings, and its own
        /// colliders with the capsule fitted to its skeleton.</summary>
        static GameObject ReferencePlayer()
        {
            var player = Obj("Reference Player");
            // Tag "Player" and layer 9; the same layer 9 is given to CharacterLayerManager below.
            player.tag = "Player";
            player.layer = 9;
            Add<Animator>("Reference Player", a => { a.runtimeAnimatorController = new RuntimeAnimatorController { name = "Hunter Controller" }; a.cullingMode = AnimatorCullingMode.CullUpdateTransforms; });
            // The Rigidbody is kinematic with gravity off, and only rotation about Y is left free.
            Add<Rigidbody>("Reference Player", r => { r.isKinematic = true; r.useGravity = false; r.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ; });
            Add<ItemSetManager>("Reference Player", i => i.ItemCollection = ScriptableObject.CreateInstance<ItemCollection>());
            Add<BattleColliderLogic>("Reference Player");
            Add<PlayerTriggerManager>("Reference Player");
            Add<PlayerManagerPrefab>("Reference Player", p => p.playerId = "hunter");
            Add<LeaningAnimator>("Reference Player");
            Add<CharacterLayerManager>("Reference Player", c => c.CharacterLayer = 9);
            var monitor = Add<AnimatorMonitor>("Reference Player");
            // m_HorizontalMovementDampingTime is non-public, so it is set by reflection through
            // SetSerialized.
            SetSerialized(monitor, "m_HorizontalMovementDampingTime", 0.25f);
            Add<UnityInput>("Reference Player", u => u.DisableCursor = true);
            Add<UltimateCharacterLocomotion>("Reference Player", l => l.Speed = 5.5f);
            // Health starts at 120 and Energy at 80.
            Add<AttributeManager>("Reference Player", a => a.Attributes = new[] { new Attribute("Health", 120), new Attribute("Energy", 80) });
            Add<CharacterHealth>("Reference Player");
            Add<CharacterRespawner>("Reference Player", r => r.RespawnDelay = 4);
            Add<Opsive.UltimateCharacterController.Inventory.Inventory>("Reference Player");
            Add<CharacterFootEffects>("Reference Player");
            Add<CharacterIK>("Reference Player");
            Add<PlayerVoiceManager>("Reference Player", v => v.PlayerDeath = "Hunter Death");
            Add<RespawnerScript>("Reference Player");
            Add<OpsivePlayerConditionReader>("Reference Player");
            // SetParent with false keeps the colliders' local position, rotation and scale, and
            // this happens before the player is passed to EngineHost.Prefab.
            CollidersPrefab(new Vector3(0, 0.1f, 0)).transform.SetParent(player.transform, false);
            return EngineHost.Prefab(player);
        }

        /// <summary>
        /// SetSerialized looks up an instance non-public field on the object's runtime type.
        /// Private fields declared on a base class are not found this way. A missing name makes
        /// GetField return null and the call throws a NullReferenceException, and a value of the
        /// wrong type throws an ArgumentException.
        /// </summary>
        static void SetSerialized(object target, string field, object value)
            => target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

        static GameObject CanvasAndSystemPrefab()
        {
            // The world-space canvas holds the energy bar and health bar. The normal UI canvas
            // holds aim, crosshairs, inventory, the respawn countdown and the death background.
            Add<Calcatz.WorldSpaceCanvasUI.Templates.ProgressBar>("Canvas & System/World Space Canvas/Energy Bar");
            Add<Image>("Canvas & System/World Space Canvas/Energy Bar/Fill");
            Obj("Canvas & System/World Space Canvas/Health/Label");
            Obj("Canvas & System/World Space Canvas/Health/Container/Frame");
            Add<HealthBridge>("Canvas & System/World Space Canvas/Health/Container/Bar");
            Add<CustomAimScript>("Canvas & System/Normal UI Canvas/Aim");
            Add<CrosshairsMonitor>("Canvas & System/Normal UI Canvas/Monitors/Crosshairs");
            Add<RealmInventoryCanvas>("Canvas & System/Normal UI Canvas/Inventory");
            Obj("Canvas & System/Normal UI Canvas/Respawn BG");
            Add<TextMeshProUGUI>("Canvas & System/Normal UI Canvas/Respawn BG/Counddown Text");
            Add<CanvasGroup>("Canvas & System/Normal UI Canvas/DeathBG");
            return EngineHost.Prefab(Obj("Canvas & System"));
        }

        static GameObject ItemsPrefab()
        {
            // The third-person item, grenade properties and grenade action all sit on one "Normal
            // Ball Item" object.
            Add<ThirdPersonPerspectiveItem>("Items/Normal Ball Item");
            Add<ThirdPersonGrenadeItemProperties>("Items/Normal Ball Item");
            Add<GrenadeItem>("Items/Normal Ball Item");
            return EngineHost.Prefab(Obj("Items"));
        }

        static GameObject CustomAbilitiesPrefab()
        {
            Add<AbilityBridgeSneaking>("Custom Abilities/Sneaking");
            Add<AbilityEnergyBridge>("Custom Abilities/Energy");
            return EngineHost.Prefab(Obj("Custom Abilities"));
        }

        /// <summary>The colliders part: the trigger manager and the capsule with its positioner.</summary>
        static GameObject CollidersPrefab(Vector3 endCapOffset)
        {
            // PlayerTriggerManager sits on the Colliders root, and the capsule with its positioner
            // is its child.
            var colliders = Add<PlayerTriggerManager>("Colliders").gameObject;
            Add<CapsuleCollider>("Colliders/CapsuleCollider");
            // endCapOffset goes into the positioner's non-public m_FirstEndCapOffset.
            SetSerialized(Add<CapsuleColliderPositioner>("Colliders/CapsuleCollider"), "m_FirstEndCapOffset", endCapOffset);
            return EngineHost.Prefab(colliders);
        }
    }
}
