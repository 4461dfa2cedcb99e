/*
 * Opens and closes the options panel, using the bound key in Update or ButtonEvent as a toggle.
 * Opening is refused while another listed canvas or an opening cutscene is active, or while the
 * player's CheckNotMoving ability is not active. Otherwise it hides the realm info and closes the
 * main menu, then blurs, frees the cursor and pauses with timeScale 0. Closing resets the sound
 * options, locks the cursor, removes the blur and sets timeScale back to 1.
 */
using Opsive.UltimateCharacterController.Character;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class OptionSettingIcon : MonoBehaviour
{
    public PublicKeyboardBinding PublicKeyboardBinding;
    //UI
    public GameObject OptionPanel;
    [SerializeField] private MainMenuNavigationKeyboard mainMenuNavigationKeyboard;
    [FormerlySerializedAs("so")]
    public SoundOption soundOption;

    /// <summary>
    /// Set in Awake with no duplicate check, so the last component to wake is the one other scripts
    /// reach.
    /// </summary>
    public static OptionSettingIcon instance;
    private void Awake(){ instance = this; }
    //For All Of The UI Canvas To Prevent Overlapping Canvas
    public bool CheckOtherUICanvas()
    {
        // Each check first tests the manager's instance for null, so a scene without that manager
        // never blocks the panel; the first active canvas found returns true.
        if (DialoguePanelInstance.instance != null && DialoguePanelInstance.instance.Panel.activeInHierarchy == true)
        {
            return true;
        }
        if (CanvasUtilityManager.instances != null && CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy == true)
        {
            return true;
        }
        if (LoadNewScene_NBMonUICanvas.instance != null && LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy == true)
        {
            return true;
        }
        if (CraftingManager.instance != null && CraftingManager.instance.CraftingSystem.activeInHierarchy == true)
        {
            return true;
        }
        if (WorldmapManager.instance != null)
        {
            if (WorldmapManager.instance.WorldMapCanvas.activeInHierarchy == true)
            {
                return true;
            }
            else
            {
                // With the world map closed, any active opening cutscene still blocks the panel.
                foreach (GameObject OpeningCutscene in WorldmapManager.instance.OpeningCutscenes)
                {
                    if (OpeningCutscene.activeInHierarchy == true)
                    {
                        return true;
                    }
                }
            }
        }
        if (QuestManager.instance != null && QuestManager.instance.QuestCanvas.activeInHierarchy == true)
        {
            return true;
        }
        return false;
    }

    public void OpenCanvas()
    {

        //For All Of The UI Canvas To Prevent Overlapping Canvas
        if (CheckOtherUICanvas() == true)
        {
            return;
        }

        // The panel opens only while CheckNotMoving is active; otherwise the call returns before
        // any cursor, blur or timeScale change.
        if (!OpsivePlayerConditionReader.instance.ThisPlayerController.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.CheckNotMoving>().IsActive)
        {
            return;    //This Will Prevent Cursor To Be Weirdly Move When Ability Get Use.
        }
        
        if(PlayerMainMenuButton.instance != null)
        {
            PlayerMainMenuButton.instance.RealmInformation.alpha = 0;
		    }

		PlayerMainMenuButton.instance.ForceCloseThisMenu();
        
        //Blur
        PostProcessingManager.instances.ToggleBlur(true);

        PlayerMainMenuButton.instance.EnableDisableAlphaMenu(true);
        MusicManager.instances.IsPlayerOpeningMainMenu = true;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        OptionPanel.gameObject.SetActive(true);

        // Frame updates still run at timeScale 0, so Update can read the key and close the panel
        // again.
        Time.timeScale = 0;
    }

    public void CloseCanvas()
    {

        if (soundOption == null)
        {
           // Fallback finds the object named "Option Panel" when no SoundOption is assigned.
           soundOption = GameObject.Find("Option Panel").GetComponent<SoundOption>();               
        }

        if (soundOption != null)
        {
            soundOption.CloseOptionReset();
        }
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        OptionPanel.gameObject.SetActive(false);

        //Blur
        PostProcessingManager.instances.ToggleBlur(false);

        PlayerMainMenuButton.instance.EnableDisableAlphaMenu(false);
        MusicManager.instances.IsPlayerOpeningMainMenu = false;
        // Always restores 1, not whatever scale was in effect before opening.
        Time.timeScale = 1;
    }

    public void ButtonEvent()
    {
        // Open The Menu
        
        if (OptionPanel.activeInHierarchy)
        {
            CloseCanvas();
        }
        else
        {
            mainMenuNavigationKeyboard.TurnHightsOff();
            mainMenuNavigationKeyboard.hasButtonSelected = false;
            OpenCanvas();
        }
    }

    void Update()
    {
        if(Input.GetKeyDown(PublicKeyboardBinding.OptionMenuKey))
        {
            ButtonEvent();
        }
    }
}
