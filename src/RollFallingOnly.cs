using Opsive.UltimateCharacterController.Character.Abilities;

namespace Opsive.UltimateCharacterController.AddOns.Agility
{
    /// <summary>
    /// The roll the character does when it lands from a fall; started by the landing, not by a key.
    /// </summary>
    public class RollFallingOnly : Ability
    {
    }
}
