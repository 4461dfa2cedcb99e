namespace Opsive.UltimateCharacterController.Character.Abilities
{
    /// <summary>
    /// Active while the character stands still; the menus open only then.
    /// </summary>
    public class CheckNotMoving : Ability
    {
        public CheckNotMoving() { StartType = AbilityStartType.Automatic; }

        public override bool CanStartAbility()
        {
            return !m_CharacterLocomotion.Moving;
        }

        public override void Update()
        {
            if (m_CharacterLocomotion.Moving)
            {
                StopAbility();
            }
        }
    }
}
