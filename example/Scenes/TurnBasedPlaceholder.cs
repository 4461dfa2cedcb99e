// A placeholder for the battle scene under the name BattleTrigger loads ("TurnBased - Copy") while
// the battle scene is built elsewhere: only its return portal.
namespace Example
{
    public static partial class Scenes
    {
        static void TurnBasedCopy() => TurnBased();
    }
}
