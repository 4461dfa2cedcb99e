// The player prefab (the realm hunter) FirstPlayerSpawn spawns: the character controller with the
// abilities the scripts read, health and energy, colliders, its HUD canvas ("Canvas & System") and
// minimap icon. Other areas add their player parts through the partial methods below.
using Opsive.UltimateCharacterController.AddOns.Agility;
using Opsive.UltimateCharacterController.AddOns.Swimming;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Every part below is added to the object Asset passes in; the four partial hooks run
        /// last, so they see every component added before them.
        /// </summary>
        static GameObject PlayerPrefab() => Asset("Realm Hunter", player =>
        {
            player.tag = "Player";
            var locomotion = player.AddComponent<UltimateCharacterLocomotion>();
            // Assigning the array replaces the whole ability list; Left Shift drives RunCustom and
            // C drives the crouch height change.
            locomotion.Abilities = new Ability[]
            {
                new CheckNotMoving(), new RunCustom { InputKey = KeyCode.LeftShift }, new HeightChange { State = "Crouch", InputKey = KeyCode.C },
                new CheckSneaking(), new Roll(), new RollFallingOnly(), new Die(), new Swim(), new Drown(), new EnergyConsumption(),
            };
            // Both attributes start at 100; only Energy refills, by 10 per update after a start
            // delay of 1.
            player.AddComponent<AttributeManager>().Attributes = new[]
            {
                new Attribute("Health", 100),
                new Attribute("Energy", 100) { AutoUpdateAmount = 10, AutoUpdateStartDelay = 1 },
            };
            player.AddComponent<CharacterHealth>();
            player.AddComponent<CharacterRespawner>();
            player.AddComponent<Rigidbody>();

            Child(Child(player, "Colliders"), "Capsule").AddComponent<CapsuleCollider>();
            var battleColliders = Child(player, "BattleColliders");
            // A trigger sphere on its own child, handed to BattleColliderLogic as BattleColliders
            // below.
            battleColliders.AddComponent<SphereCollider>().isTrigger = true;
            var follow = Child(player, "Follow Location");
            // The follow point sits 1.5 above the player's origin and goes to the manager as
            // followLocation.
            follow.transform.localPosition = new Vector3(0, 1.5f, 0);

            var canvas = Child(player, "Canvas & System");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasGroup>();
            // PlayerCanvasAndSystem points back at the object it sits on.
            canvas.AddComponent<PlayerCanvasAndSystem>().CanvasAndSystemObject = canvas;
            Child(canvas, "Normal UI Canvas").AddComponent<Canvas>();
            Child(canvas, "Minimap (HNS)").AddComponent<RawImage>();
            var icon = Child(player, "Minimap Icon");
            icon.AddComponent<SpriteRenderer>().sprite = Sprite("Icon_Player");
            icon.AddComponent<MinimapIconScript>();

            var manager = player.AddComponent<PlayerManagerPrefab>();
            manager.characterController = locomotion;
            manager.followLocation = follow;
            manager.gender = "Female";
            player.AddComponent<OpsivePlayerConditionReader>().ThisPlayerController = locomotion;
            var battle = player.AddComponent<BattleColliderLogic>();
            battle.ThisPlayerCharacterLocomotion = locomotion;
            battle.BattleColliders = battleColliders;

            PlayerWildParts(player);
            PlayerScreenParts(player);
            PlayerSoundParts(player);
            PlayerItemParts(player);
        });

        /// <summary>
        /// If no other part of the class implements one of these, C# removes the declaration
        /// together with its call, and the prefab is built without that part.
        /// </summary>
        static partial void PlayerWildParts(GameObject player);
        static partial void PlayerScreenParts(GameObject player);
        static partial void PlayerSoundParts(GameObject player);
        static partial void PlayerItemParts(GameObject player);

        /// <summary>A child object of a prefab being built.</summary>
        static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            // EngineHost.Prefab is called before parenting, on every child made this way.
            EngineHost.Prefab(go);
            // worldPositionStays false keeps the new object's local position, rotation and scale
            // at their defaults under the parent.
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
