using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;

/// <summary>
/// Re-checks the battle quests after a battle. Each defeated monster has raised its
/// "monsterId_Defeated" variable through IncrementOnDestroy; each quest trigger here tests its own
/// condition on those variables and moves its quest on when it holds.
/// </summary>
public class BattleQuestManager : MonoBehaviour
{
    public List<DialogueSystemTrigger> QuestTriggers;

    public void CheckQuest()
    {
        foreach (DialogueSystemTrigger questTrigger in QuestTriggers)
        {
            questTrigger.TryStart(null);
        }
    }
}
