using Opsive.UltimateCharacterController.AddOns.Swimming;
using Opsive.UltimateCharacterController.Traits;

namespace Opsive.UltimateCharacterController.Character.Abilities
{
    /// <summary>
    /// Always active: running and swimming use up the Energy attribute, and running stops when it
    /// is empty. Energy refills through the attribute's own auto update.
    /// </summary>
    public class EnergyConsumption : Ability
    {
        public float EnergyPerSecond = 20f;

        public EnergyConsumption() { StartType = AbilityStartType.Automatic; }

        public override void Update()
        {
            var run = m_CharacterLocomotion.GetAbility<RunCustom>();
            var swim = m_CharacterLocomotion.GetAbility<Swim>();
            bool running = run != null && run.IsActive && m_CharacterLocomotion.Moving;
            if (!running && (swim == null || !swim.IsActive))
            {
                return;
            }

            var energy = m_CharacterLocomotion.GetComponent<AttributeManager>().GetAttribute("Energy");
            energy.Value -= EnergyPerSecond * UnityEngine.Time.deltaTime;
            if (energy.Value <= energy.MinValue && running)
            {
                m_CharacterLocomotion.TryStopAbility(run);
            }
        }
    }
}
