/*
 * Toggles between the minimap and a full world map on the map key. Opening is refused while the
 * main menu or any other UI is open: dialogue, options, battle transition, NBMon UI, crafting, an
 * opening cutscene or quests. Opening swaps the minimap canvas and camera for the world-map ones,
 * turns on blur, pauses time and frees the cursor. Closing reverses each of these steps and also
 * hides the location and realm information.
 */
using System.Collections.Generic;
using UnityEngine;


public class WorldmapManager : MonoBehaviour
{
    [Header("KeyBinding Script")]
    public PublicKeyboardBinding KeyBind;

    [Header("Camera Object Manager")]
    public GameObject WorldmapCam;
    public GameObject MinimapCam;

    [Header("Canvas Object Manager")]
    public GameObject WorldMapCanvas;
    public GameObject MiniMapCanvas;

    [Header("Other Panel")]
    public GameObject QuestObject;
    public GameObject DialogueObject;
    public GameObject BattleTransitionBG;
    public GameObject OptionPanel;
    public GameObject NBMonUICanvasPanel;
    public CanvasGroup RealmInformation;

    [Header("Opening Cutscene")]
    public List<GameObject> OpeningCutscenes;

    //Singleton
    public static WorldmapManager instance;
    bool openWorldMap;

    /// <summary>
    /// Each Awake takes over instance, so if there are several managers, the last one to wake is
    /// the one that others reach.
    /// </summary>
    private void Awake()
    {
        if (instance != this)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        PlayerMinimapCanvas();
    }

    // Update is called once per frame
    void Update()
    {
        // The dialogue panel's owner may appear after this manager starts, so the reference is
        // picked up on the first frame in which it exists.
        if (DialogueObject == null && DialoguePanelInstance.instance != null)
        {
            DialogueObject = DialoguePanelInstance.instance.Panel;
        }

        if (Input.GetKeyDown(KeyBind.MapKey))
        {
            OpenWorldmapCanvas();
        }
    }

    /// <summary>
    /// Each check first tests its singleton for null, so a system absent from the scene never
    /// blocks the map.
    /// </summary>
    public bool CheckOtherUICanvas()
    {
        if (DialoguePanelInstance.instance != null && DialoguePanelInstance.instance.Panel.activeInHierarchy)
        {
            return true;
        }

        if (OptionSettingIcon.instance != null && OptionSettingIcon.instance.OptionPanel.activeInHierarchy)
        {
            return true;
        }

        // Battle Transition
        if (CanvasUtilityManager.instances != null && CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy)
        {
            return true;
        }

        if (LoadNewScene_NBMonUICanvas.instance != null && LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy)
        {
            return true;
        }

        if (CraftingManager.instance != null && CraftingManager.instance.CraftingSystem.activeInHierarchy)
        {
            return true;
        }

        // This reads the static instance's list rather than this object's own list.
        if (instance != null)
        {
            foreach (GameObject OpeningCutscene in instance.OpeningCutscenes)
            {
                if (OpeningCutscene.activeInHierarchy == true)
                {
                    return true;
                }
            }
        }

        if (QuestManager.instance != null && QuestManager.instance.QuestCanvas.activeInHierarchy)
        {
            return true;
        }

        return false;
    }

    public void OpenWorldmapCanvas()
    {
        if (CheckOtherUICanvas() == true)
        {
            return;
        }

        foreach (GameObject OpeningCutscene in OpeningCutscenes)
        {
            if (OpeningCutscene.activeInHierarchy == true)
            {
                return;
            }
        }

        // PlayerMainMenuButton.instance must be set before the map key is used, since it is read
        // here without a null check.
        if (PlayerMainMenuButton.instance.IsPlayerOpeningMainMenu == true)
        {
            return;
        }

        // openWorldMap flips on each accepted call, so the same key both opens and closes the map.
        if (openWorldMap == false)
        {
            WorldMapCanvas.SetActive(true);
            WorldmapCam.SetActive(true);

            MiniMapCanvas.SetActive(false);
            MinimapCam.SetActive(false);

            // Blur, a zero timeScale and a free cursor are set together here and all undone in the
            // close branch; with timeScale at 0, time-scaled gameplay stops while the map is open.
            PostProcessingManager.instances.ToggleBlur(true);

            //MainMenu
            PlayerMainMenuButton.instance.EnableDisableAlphaMenu(true);

            openWorldMap = true;

            MusicManager.instances.IsPlayerOpeningMainMenu = true;

            //Slow Time
            Time.timeScale = 0.0f;

            //ShowCursor
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        else if(openWorldMap == true)
        {
            WorldMapCanvas.SetActive(false);
            WorldmapCam.SetActive(false);

            MiniMapCanvas.SetActive(true);
            MinimapCam.SetActive(true);

            PostProcessingManager.instances.ToggleBlur(false);

            //MainMenu
            PlayerMainMenuButton.instance.EnableDisableAlphaMenu(false);
            PlayerMainMenuButton.instance.CloseLocationTextAndRealmInformation();

            openWorldMap = false;

            MusicManager.instances.IsPlayerOpeningMainMenu = false;
            // Realm information is hidden by setting its alpha to 0 rather than by deactivating
            // it.
            RealmInformation.alpha = 0.0f;

            //unSlow time
            Time.timeScale = 1.0f;

            //HideCursor
            Cursor.visible = false;
            // Closing always sets timeScale to 1, not to whatever scale was in use before the map
            // opened.
            Cursor.lockState = CursorLockMode.Locked;
        }

    }

    /// <summary>
    /// Replaces MiniMapCanvas with a child found by path under the object tagged "Player"; both
    /// "Canvas &amp; System" and "Minimap (HNS)" must exist, since Find returns null for a missing
    /// child.
    /// </summary>
    void PlayerMinimapCanvas()
    {
        GameObject CanvasAndSystemObject = GameObject.FindGameObjectWithTag("Player").transform.Find("Canvas & System").gameObject;

        MiniMapCanvas = CanvasAndSystemObject.transform.Find("Minimap (HNS)").gameObject;
    }

}
