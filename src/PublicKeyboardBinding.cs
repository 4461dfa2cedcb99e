/*
 * Holds the key codes chosen in the inspector for opening UI panels; PlayerMainMenuButton reads
 * MainMenuKey.
 */
using UnityEngine;

public class PublicKeyboardBinding : MonoBehaviour
{
    [Header("KeyCode for UI")]
    public KeyCode NBMonMenuKey;
    public KeyCode QuestMenuKey;
    public KeyCode MiniQuestPanelKey;
    public KeyCode OptionMenuKey;
    public KeyCode MapKey;
    public KeyCode MainMenuKey;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
