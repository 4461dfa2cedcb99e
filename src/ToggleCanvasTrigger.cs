/*
 * Lets the player open or close a crafting canvas with F while standing inside this object's
 * trigger, and close it with Escape. Trigger enter and exit, matched on the "Player Collider" tag,
 * set the CanOpen flag that Update checks and toggle a "DisableRoll" state on the player. Opening
 * pauses the game by setting time scale to zero and frees the cursor, but is refused while any
 * other listed UI canvas is showing. Closing restores time scale and locks and hides the cursor.
 */
using UnityEngine;
using Opsive.Shared.StateSystem;
using Opsive.UltimateCharacterController.AddOns.Crafting.UI;
using Opsive.UltimateCharacterController.AddOns.Crafting;
using Opsive.UltimateCharacterController.AddOns.Crafting.Objectives;

public class ToggleCanvasTrigger : MonoBehaviour
{
    [Header("Crafting Canvas")]
    public GameObject CraftingSystemCanvas;

    [Header("Player GameObject")]
    public GameObject player;

    [Header("Crafting Manager")]
    public CraftingManager CraftingManager;


    /// <summary>
    /// Set only by trigger enter and exit; while false, key presses are ignored.
    /// </summary>
    private bool CanOpen = false;

    private void Start() {
        
        // Falls back to the first object tagged "Player" when no player is assigned or the
        // assigned one is inactive.
        if(player == null || !player.activeInHierarchy) {
            player = GameObject.FindGameObjectWithTag("Player");
        }
    }
    // Update is called once per frame
    void Update(){
        if (CanOpen) {
            if (Input.GetKeyDown(KeyCode.F)) {
                // Passing the canvas's current active state makes F a toggle: true closes it,
                // false opens it.
                OpenCloseCanvas(CraftingSystemCanvas.activeInHierarchy);
            }
            if (CraftingSystemCanvas.activeInHierarchy && Input.GetKeyDown(KeyCode.Escape)) {
                OpenCloseCanvas(CraftingSystemCanvas.activeInHierarchy);
            }
        }
    }

    //To add other canvas condition;
    public bool CheckOtherUICanvas() {
        // Returns true as soon as any known overlay is active; singletons that are null are
        // skipped.
        if(DialoguePanelInstance.instance != null && DialoguePanelInstance.instance.Panel.activeInHierarchy) {
            return true;
        }
        if(OptionSettingIcon.instance != null && OptionSettingIcon.instance.OptionPanel.activeInHierarchy) {
            return true;
        }
        if(CanvasUtilityManager.instances != null && CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy) {
            return true;
        }
        if (LoadNewScene_NBMonUICanvas.instance != null && LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy) {
            return true;
        }
        if (WorldmapManager.instance != null) {
            if (WorldmapManager.instance.WorldMapCanvas.activeInHierarchy) {
                return true;
            }
            foreach (var cutscene in WorldmapManager.instance.OpeningCutscenes) {
                if (cutscene.activeInHierarchy) {
                    return true;
                }
            }
        }
        if (QuestManager.instance != null && QuestManager.instance.QuestCanvas.activeInHierarchy) {
            return true;
        }

        return false;
    }

    public void OpenCloseCanvas(bool State) {
        if (State) {
            CraftingSystemCanvas.SetActive(false);
            PlayerMainMenuButton.instance.EnableDisableAlphaMenu(false);
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else {
            // Opening is abandoned silently if another canvas is up, leaving time scale, cursor
            // and menu untouched.
            if(CheckOtherUICanvas()) {
                return;
            }
            PlayerMainMenuButton.instance.EnableDisableAlphaMenu(true);
            CraftingSystemCanvas.SetActive(true);
            Time.timeScale = 0;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Player Collider")) {
            StateManager.SetState(player, "DisableRoll", false);
            CanOpen = false;
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Player Collider")) {
            StateManager.SetState(player, "DisableRoll", true);
            CanOpen = true;
        }
    }
}
