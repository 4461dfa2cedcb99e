// Stand-in for Opsive Ultimate Character Controller's UltimateCharacterLocomotion: a plain
// character that walks on the ground plane from the "Horizontal"/"Vertical" axes (WASD) at Speed,
// turning to face where it walks, and runs its list of abilities.
// Host surface: Abilities and ItemAbilities are set by the scene builder (or replaced later); an
// ability is bound to this character on Awake, or on the next frame when it is added afterwards.
// Each frame, after moving: an ability's InputKey toggles it; an active ability gets Update(); an
// inactive Automatic one is started when CanStartAbility() allows. The character's trigger contacts
// go to every ability. ExecuteEvent<bool>(character,
// "OnEnableGameplayInput", false) stops the character from reading input until it is sent true.
// The other character components here are plain data the character-creation tool copies.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Opsive.Shared.Events;
using Opsive.Shared.StateSystem;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Character.Abilities.Items;
using UnityEngine;

namespace Opsive.UltimateCharacterController.Character
{
    public class UltimateCharacterLocomotion : MonoBehaviour
    {
        // Copied through JsonUtility by the character-creation tool; the type names keep each
        // ability's own class.
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public Ability[] Abilities = new Ability[0];
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public ItemAbility[] ItemAbilities = new ItemAbility[0];
        /// <summary>Walking speed in units per second.</summary>
        public float Speed = 4f;

        bool inputEnabled = true;

        /// <summary>True when the character moved this frame.</summary>
        public bool Moving { get; private set; }

        IEnumerable<Ability> AllAbilities()
            => (Abilities ?? new Ability[0]).Concat(ItemAbilities ?? new ItemAbility[0]).Where(a => a != null).ToList();

        void BindAbilities(bool all)
        {
            foreach (var ability in AllAbilities())
                if (all || ability.CharacterLocomotion == null) ability.Bind(this);
        }

        void Awake()
        {
            EventHandler.RegisterEvent<bool>(gameObject, "OnEnableGameplayInput", OnEnableGameplayInput);
            BindAbilities(true);
        }

        void OnDestroy()
        {
            EventHandler.UnregisterEvent<bool>(gameObject, "OnEnableGameplayInput", OnEnableGameplayInput);
            foreach (var ability in AllAbilities())
                if (ability.CharacterLocomotion == this) ability.OnDestroy();
        }

        void OnEnableGameplayInput(bool enable) => inputEnabled = enable;

        void Update()
        {
            BindAbilities(false);
            var input = inputEnabled ? new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) : Vector3.zero;
            if (input.magnitude > 1) input = input.normalized;
            Moving = input != Vector3.zero && Speed > 0 && Time.deltaTime > 0;
            if (Moving)
            {
                transform.position += input * Speed * Time.deltaTime;
                transform.rotation = Quaternion.LookRotation(input);
            }

            foreach (var ability in AllAbilities())
            {
                if (inputEnabled && ability.InputKey != KeyCode.None && Input.GetKeyDown(ability.InputKey))
                {
                    if (ability.IsActive) TryStopAbility(ability);
                    else TryStartAbility(ability);
                }
                if (ability.IsActive) ability.Update();
                else if (ability.StartType == AbilityStartType.Automatic) TryStartAbility(ability);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            foreach (var ability in AllAbilities()) ability.OnTriggerEnter(other);
        }

        void OnTriggerExit(Collider other)
        {
            foreach (var ability in AllAbilities()) ability.OnTriggerExit(other);
        }

        public T GetAbility<T>() where T : Ability => (Abilities ?? new Ability[0]).OfType<T>().FirstOrDefault();

        public T[] GetAbilities<T>() where T : Ability => (Abilities ?? new Ability[0]).OfType<T>().ToArray();

        public bool TryStartAbility(Ability ability)
        {
            BindAbilities(false);
            if (ability == null || ability.IsActive || !ability.CanStartAbility()) return false;
            ability.SetActive(true);
            return true;
        }

        public bool TryStopAbility(Ability ability)
        {
            if (ability == null || !ability.IsActive) return false;
            ability.SetActive(false);
            return true;
        }
    }

    public class CharacterLayerManager : StateBehavior
    {
        public int CharacterLayer;
        public LayerMask EnemyLayers;
        public LayerMask InvisibleLayers;
        public LayerMask SolidObjectLayers;
    }

    public class CapsuleColliderPositioner : StateBehavior
    {
        [SerializeField] Vector3 m_FirstEndCapOffset;
    }

    public class AnimatorMonitor : MonoBehaviour
    {
        [SerializeField] float m_HorizontalMovementDampingTime = 0.1f;
    }

    public class CharacterFootEffects : MonoBehaviour { }

    public class CharacterIK : MonoBehaviour { }
}
