// Stand-in for Opsive Ultimate Character Controller's abilities: an Ability is plain data run by
// its UltimateCharacterLocomotion (see there for the frame order). A game ability derives from
// Ability and may override Awake() (once bound, m_CharacterLocomotion set), CanStartAbility(),
// Update() (each frame while active; call StopAbility() to end itself), OnTriggerEnter/Exit (the
// character's trigger contacts) and OnDestroy().
// Die starts on the character's "OnDeath" event and stops on "OnRespawn"; the other abilities the
// scripts name (HeightChange, Roll, Swim, Drown, item abilities) are started and stopped by
// TryStartAbility/TryStopAbility, their InputKey or an Automatic start.
using Opsive.Shared.Events;
using UnityEngine;

namespace Opsive.UltimateCharacterController.Character.Abilities
{
    /// <summary>Manual: started only through TryStartAbility (or InputKey). Automatic: started by the
    /// locomotion whenever it is inactive and CanStartAbility() returns true.</summary>
    public enum AbilityStartType { Automatic, Manual }

    public abstract class Ability
    {
        /// <summary>The name of the state the ability stands for while active ("Death", "Crouch", "Use").</summary>
        public string State;
        public AbilityStartType StartType = AbilityStartType.Manual;
        /// <summary>A key that starts the ability when inactive and stops it when active; None for none.</summary>
        public KeyCode InputKey;

        protected UltimateCharacterLocomotion m_CharacterLocomotion;
        bool active;

        public bool IsActive => active;
        internal UltimateCharacterLocomotion CharacterLocomotion => m_CharacterLocomotion;

        internal void Bind(UltimateCharacterLocomotion locomotion)
        {
            m_CharacterLocomotion = locomotion;
            Awake();
        }

        internal void SetActive(bool value)
        {
            active = value;
            if (value) AbilityStarted();
            else AbilityStopped(false);
        }

        public virtual void Awake() { }
        protected virtual void AbilityStarted() { }
        protected virtual void AbilityStopped(bool force) { }
        public virtual bool CanStartAbility() => true;
        public virtual void Update() { }
        public virtual void OnTriggerEnter(Collider other) { }
        public virtual void OnTriggerExit(Collider other) { }
        public virtual void OnDestroy() { }

        public void StopAbility() => m_CharacterLocomotion.TryStopAbility(this);
    }

    public class Die : Ability
    {
        public Die() { State = "Death"; }

        public override void Awake()
        {
            EventHandler.RegisterEvent(m_CharacterLocomotion.gameObject, "OnDeath", OnDeath);
            EventHandler.RegisterEvent(m_CharacterLocomotion.gameObject, "OnRespawn", OnRespawn);
        }

        public override void OnDestroy()
        {
            EventHandler.UnregisterEvent(m_CharacterLocomotion.gameObject, "OnDeath", OnDeath);
            EventHandler.UnregisterEvent(m_CharacterLocomotion.gameObject, "OnRespawn", OnRespawn);
        }

        void OnDeath() => m_CharacterLocomotion.TryStartAbility(this);
        void OnRespawn() => m_CharacterLocomotion.TryStopAbility(this);
    }

    public class HeightChange : Ability { }
}

namespace Opsive.UltimateCharacterController.Character.Abilities.Items
{
    public class ItemAbility : Ability { }
}

namespace Opsive.UltimateCharacterController.AddOns.Agility
{
    public class Roll : Character.Abilities.Ability { }
}

namespace Opsive.UltimateCharacterController.AddOns.Swimming
{
    public class Swim : Character.Abilities.Ability { }

    public class Drown : Character.Abilities.Ability { }
}
