using UnityEngine;

// assign this script on npc
public class NPCQuestHighlight : MonoBehaviour
{

    [Header("Sprite Components")]
    public Sprite QuestAvailableSprite;
    public Sprite QuestSuccessSprite, SpecialQuestAvailableSprite, SpecialQuestSuccessSprite;

    // Start is called before the first frame update
    void Start()
    {
        // Logs the object name once when the character starts.
        Debug.Log(gameObject.name);
    }

    /// <summary>
    /// Colors separate quests ready to take or hand in from quests still running.
    /// </summary>
    [Header("Quest Color State")]
    public Color QuestAvailableOrFinishedColor = Color.yellow;
    public Color QuestInProgressColor = Color.grey;

}
