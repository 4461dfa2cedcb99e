/*
 * Opens and closes the player's main menu panel on the bound main menu key. A toggle is refused
 * while another UI canvas or an opening cutscene is active, or while the CheckNotMoving ability is
 * inactive. Opening slides the panel to LastPosition, pauses time, frees the cursor, turns on
 * blur, and hides the listed canvas groups plus the location and realm text. Closing slides the
 * panel back, restores time, cursor and blur, and shows the groups again. The static instance and
 * MainMenuIsOpen let other scripts read the state, and MusicManager is told the new state after
 * each toggle.
 */
using System.Collections.Generic;
using DG.Tweening;
using Opsive.UltimateCharacterController.Character.Abilities;
using UnityEngine;

public class PlayerMainMenuButton : MonoBehaviour
{
    [Header("Public Keyboard Binding Component")]
    public PublicKeyboardBinding PublicKeyboardBinding;

    public Vector3 CurrentPosition;
    [Header("DG Tweening Position")]
    public float TransitionTimer = 1;
    /// <summary>
    /// LastPosition is the local position of the open panel, and CurrentPosition is where it
    /// returns on close.
    /// </summary>
    public Vector3 LastPosition = new Vector3(715, 0, 0);
    [Header("Main Menu Transparent BG")]
    public GameObject MainMenuTransparentBG;

    [Header("Other UI Components")]
    public CanvasGroup LocationText;
    public CanvasGroup RealmInformation;
    public List<CanvasGroup> disableTheseCanvasGroupIfActive;

    [Header("Bool")]
    public bool IsPlayerOpeningMainMenu;
    [Header("Singleton")]
    public static PlayerMainMenuButton instance;
    public static bool MainMenuIsOpen;

    void Awake()
    {
        // Set in Awake so that Start methods elsewhere, such as the keyboard navigation, can read
        // it. A second instance would replace the first.
        instance = this;
    }

    void Start()
    {
        // The system canvas group is added once, so it fades with the menu like the others.
        if (disableTheseCanvasGroupIfActive.Contains(PlayerCanvasAndSystem.instance.CanvasAndSystemObject.GetComponent<CanvasGroup>()) == false)
        {
            disableTheseCanvasGroupIfActive.Add(PlayerCanvasAndSystem.instance.CanvasAndSystemObject.GetComponent<CanvasGroup>());
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(PublicKeyboardBinding.MainMenuKey))
        {
            OpenCloseMainMenu();
        }

        CheckTransparentBGForMainMenuPanel();
    }

    /// <summary>
    /// Returns true as soon as any other panel is active. Each singleton is null-checked first, so
    /// panels absent from the scene are skipped.
    /// </summary>
    public bool CheckOtherUICanvas()
    {
        if (DialoguePanelInstance.instance != null && DialoguePanelInstance.instance.Panel.activeInHierarchy) { return true; }

        if (OptionSettingIcon.instance != null && OptionSettingIcon.instance.OptionPanel.activeInHierarchy) { return true; }

        if (CanvasUtilityManager.instances != null && CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy) { return true; }

        if (LoadNewScene_NBMonUICanvas.instance != null && LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy) { return true; }

        if (CraftingManager.instance != null && CraftingManager.instance.CraftingSystem.activeInHierarchy) { return true; }

        if (WorldmapManager.instance != null)
        {
            if (WorldmapManager.instance.WorldMapCanvas.activeInHierarchy) { return true; }

            foreach (GameObject OpeningCutscene in WorldmapManager.instance.OpeningCutscenes)
            {
                if (OpeningCutscene.activeInHierarchy) { return true; }
            }
        }

        if (QuestManager.instance != null && QuestManager.instance.QuestCanvas.activeInHierarchy) { return true; }

        return false;
    }

    public void OpenCloseMainMenu()
    {
        if (CheckOtherUICanvas() == true) { return; }

        // Both opening and closing are blocked unless this ability is active.
        if (OpsivePlayerConditionReader.instance.ThisPlayerController.GetAbility<CheckNotMoving>().IsActive == false) { return; }

        if (IsPlayerOpeningMainMenu == true)
        {
            // ForceCloseThisMenu resets only the panel, the flags and the canvas groups. Time
            // scale, cursor and blur are restored here, so a direct call to it leaves those as
            // they are.
            ForceCloseThisMenu();
            Time.timeScale = 1;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            PostProcessingManager.instances.ToggleBlur(false);
        }
        else
        {
            IsPlayerOpeningMainMenu = true;
            MainMenuIsOpen = true;
            // SetUpdate(true) runs the tween on unscaled time, so it still moves after timeScale
            // becomes 0 on the next line.
            transform.DOLocalMove(LastPosition, TransitionTimer).SetUpdate(true);
            Time.timeScale = 0;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            PostProcessingManager.instances.ToggleBlur(true);
            EnableDisableAlphaMenu(true);
            CloseLocationTextAndRealmInformation();
        }

        // Runs after either branch, so the music manager gets the new state.
        MusicManager.instances.IsPlayerOpeningMainMenu = IsPlayerOpeningMainMenu;
    }

    public void CloseLocationTextAndRealmInformation()
    {
        LocationText.alpha = 0;
        RealmInformation.alpha = 0;
    }

    public void ForceCloseThisMenu()
    {
        if (IsPlayerOpeningMainMenu == true)
        {
            IsPlayerOpeningMainMenu = false;
            MainMenuIsOpen = false;
            transform.DOLocalMove(CurrentPosition, TransitionTimer).SetUpdate(true);
            EnableDisableAlphaMenu(false);
        }
    }

    public void EnableDisableAlphaMenu(bool isPlayerOpeningMainMenu)
    {
        // Null entries are skipped. Only alpha changes, not interactivity.
        foreach (CanvasGroup CGActive in disableTheseCanvasGroupIfActive)
        {
            if (CGActive != null)
            {
                if (isPlayerOpeningMainMenu == true)
                {
                    CGActive.alpha = 0;
                }
                else
                {
                    CGActive.alpha = 1;
                }
            }
        }
    }

    void CheckTransparentBGForMainMenuPanel()
    {
        // The background follows the open flag every frame.
        if (MainMenuTransparentBG != null) { MainMenuTransparentBG.SetActive(IsPlayerOpeningMainMenu); return; }
    }
}
