/*
 * Drives the main menu's four entries from the keyboard while PlayerMainMenuButton reports the
 * menu as open. Update polls every frame: W and S move a highlight through Inventory, Quest,
 * Option and Quit, wrapping at both ends. Space or D then opens the highlighted entry's inventory
 * canvas, quest canvas, option panel or quit button. The chosen entry is held in currentButton and
 * counts only while hasButtonSelected is true, and the first W or S press lands on Inventory.
 * Start looks up several references by scene object name, so those objects must exist when it
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class MainMenuNavigationKeyboard : MonoBehaviour
{
    public PlayerMainMenuButton playerMainMenuButton;
    [SerializeField]
    private GameObject InventoryHighLight;
    [SerializeField]
    private GameObject QuestHighLight;
    [SerializeField]
    private GameObject OptionHighLight;
    [SerializeField]
    private GameObject QuitHighLight;
    [SerializeField]
    private LoadNewScene_NBMonUICanvas nbmonUICanvas;
    [SerializeField]
    private QuestManager questManager;
    [SerializeField]
    [FormerlySerializedAs("osi")]
    private OptionSettingIcon optionSettingIcon;
    [SerializeField]
    private Button quitGameButton;
    private MainMenuButton currentButton;
    public bool hasButtonSelected = false;

    private void Start()
    {
        // Start overwrites the serialized values of these references with lookups by name, and
        // QuitHighLight becomes the quit button's child "Inline". optionSettingIcon is not looked
        // up and keeps its serialized value.
        playerMainMenuButton = PlayerMainMenuButton.instance;
        nbmonUICanvas = GameObject.Find("NBMonInventory").GetComponent<LoadNewScene_NBMonUICanvas>();
        questManager = GameObject.Find("QuestManager").GetComponent<QuestManager>();
        quitGameButton = GameObject.Find("Quit Button").GetComponent<Button>();
        QuitHighLight = quitGameButton.transform.Find("Inline").gameObject;
    }

    private void Update()
    {
        if (playerMainMenuButton.IsPlayerOpeningMainMenu == true)
        {
            KeyboardNavigation();
        }
    }

    public enum MainMenuButton
    {
        Inventory,
        Quest,
        Option,
        Quit
    }

    public void KeyboardNavigation()
    {
        // With nothing selected, Space or D makes the method return early, so W and S pressed in
        // the same frame are ignored too.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.D))
        {
            if(hasButtonSelected == true)
            {
                switch (currentButton)
                {
                    case MainMenuButton.Inventory:
                        // Each case clears the highlights and the selection before opening, so the
                        // next W or S starts again at Inventory.
                        TurnHightsOff();
                        hasButtonSelected = false;
                        nbmonUICanvas.OpenNBMonUICanvasInOtherScene();
                        break;
                    case MainMenuButton.Quest:
                        TurnHightsOff();
                        hasButtonSelected = false;
                        questManager.OpenQuestUICanvas();
                        break;
                    case MainMenuButton.Option:
                        TurnHightsOff();
                        hasButtonSelected = false;
                        optionSettingIcon.ButtonEvent();
                        break;
                    case MainMenuButton.Quit:
                        TurnHightsOff();
                        hasButtonSelected = false;
                        quitGameButton.onClick.Invoke();
                        break;
                }
            }
            else
            {
                return;
            }
        }

        // While an entry is selected, W steps back and S steps forward. With none selected, either
        // key selects.
        if (hasButtonSelected == true)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                currentButton = NextOrPreviousButton(false);
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                currentButton = NextOrPreviousButton(true);
            }
        }
        else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S))
        {
            // hasButtonSelected is still false during this call, so it returns Inventory whichever
            // key was pressed. The flag must be set only afterwards.
            currentButton = NextOrPreviousButton(true);
            hasButtonSelected = true;
        }
    }

    /// <summary>
    /// Turns every highlight off, lights only the new entry and returns it, and the caller must
    /// store it in currentButton. Stepping next from Quit gives Inventory, and stepping back from
    /// Inventory gives Quit. For example, next from Quest (1) gives index 2, which lights Option
    /// and returns Option.
    /// </summary>
    public MainMenuButton NextOrPreviousButton(bool next)
    {
        TurnHightsOff();

        if (hasButtonSelected == false)
        {
            InventoryHighLight.SetActive(true);
            return MainMenuButton.Inventory;
        }

        if (next == true)
        {
            if (currentButton == MainMenuButton.Quit)
            {
                InventoryHighLight.SetActive(true);
                return MainMenuButton.Inventory;
            }

            // The step relies on the enum values being 0 to 3 in declared order. A new entry would
            // also need its own highlight case in both switches.
            var nextIndex = (int)currentButton + 1;

            switch (nextIndex)
            {
                case (int)MainMenuButton.Quest:
                    QuestHighLight.SetActive(true);
                    break;
                case (int)MainMenuButton.Option:
                    OptionHighLight.SetActive(true);
                    break;
                case (int)MainMenuButton.Quit:
                    QuitHighLight.SetActive(true);
                    break;
            }

            return (MainMenuButton)nextIndex;
        }
        else
        {
            if (currentButton == MainMenuButton.Inventory)
            {
                QuitHighLight.SetActive(true);
                return MainMenuButton.Quit;
            }

            var previousIndex = (int)currentButton - 1;

            switch (previousIndex)
            {
                case (int)MainMenuButton.Inventory:
                    InventoryHighLight.SetActive(true);
                    break;
                case (int)MainMenuButton.Quest:
                    QuestHighLight.SetActive(true);
                    break;
                case (int)MainMenuButton.Option:
                    OptionHighLight.SetActive(true);
                    break;
            }

            return (MainMenuButton)previousIndex;
        }
    }

    /// <summary>
    /// PlayerSubMenuButton also calls this on mouse hover, to clear the keyboard highlight.
    /// </summary>
    public void TurnHightsOff()
    {
        InventoryHighLight.SetActive(false);
        QuestHighLight.SetActive(false);
        OptionHighLight.SetActive(false);
        QuitHighLight.SetActive(false);
    }
}
