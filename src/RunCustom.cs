namespace Opsive.UltimateCharacterController.Character.Abilities
{
    /// <summary>
    /// Runs: the character moves faster while the ability is active.
    /// </summary>
    public class RunCustom : Ability
    {
        public float SpeedMultiplier = 2f;

        protected override void AbilityStarted()
        {
            m_CharacterLocomotion.Speed *= SpeedMultiplier;
        }

        protected override void AbilityStopped(bool force)
        {
            m_CharacterLocomotion.Speed /= SpeedMultiplier;
        }
    }
}
