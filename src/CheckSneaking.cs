namespace Opsive.UltimateCharacterController.Character.Abilities
{
    /// <summary>
    /// Marks the character as sneaking. It can run only while the character crouches
    /// (HeightChange), so standing up inside a sneaking area ends it.
    /// </summary>
    public class CheckSneaking : Ability
    {
        public override bool CanStartAbility()
        {
            var crouch = m_CharacterLocomotion.GetAbility<HeightChange>();
            return crouch != null && crouch.IsActive;
        }
    }
}
