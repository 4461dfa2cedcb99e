/*
 * Builds and refreshes the quest journal, the small on-screen quest list and the markers over NPCs
 * from the quest state held by the Dialogue System QuestLog. InstantiateQuestPanelPrefab is the
 * central rebuild: it destroys all spawned panels, walks each database item, spawns a journal
 * panel and a mini panel for quests still in play, and lets CheckQuest fill them, aim the waypoint
 * and set NPC markers. Start, opening the journal and the dialogue Lua hooks all trigger that
 * rebuild. Opening the journal pauses game time, frees the cursor and blurs the scene, and closing
 * reverses each of those steps.
 */
using System.Collections.Generic;
using Opsive.UltimateCharacterController.Character;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Static so other scripts can read whether the journal is open; OpenQuestUICanvas sets it true
    /// and CloseQuestUICanvas sets it false.
    /// </summary>
    [Header("Singleton Bool")]
    public static bool MainQuestOpen = false;

    [Header("Main Quest Canvas Components")] 
    public GameObject QuestCanvas;
    public GameObject QuestPanelPrefab;
    public Transform QuestPanelTransformParent;
    public GameObject NoQuestIndicatorObject;
    /// <summary>
    /// Journal panels from the last rebuild, added in step with MiniQuestObjects so the same index
    /// in both lists belongs to the same quest; both lists are destroyed and cleared at the start
    /// of every rebuild.
    /// </summary>
    public List<GameObject> QuestObjects;
    /// <summary>
    /// Before the journal opens from the keyboard, its highlights are turned off and its selection
    /// flag is cleared.
    /// </summary>
    [SerializeField]
    private MainMenuNavigationKeyboard mainMenuNavigationKeyboard; 
    
    [Header("Mini Quest Panel Components")] 
    public GameObject MiniQuestPanel;
    public GameObject MiniQuestPanelPrefab;
    public Transform MiniQuestPanelTransformParent;
    public List<GameObject> MiniQuestObjects;

    [Header("Quest Popup Component")] 
    public NewQuestPopup ThisPopupComponent;
    
    [Header("Main Quest Canvas Right Panel Components")] 
    public GameObject QuestUIRightPanel;
    public TextMeshProUGUI QuestTitleText;
    public TextMeshProUGUI QuestLocationText;
    public TextMeshProUGUI QuestObjectiveText;
    public TextMeshProUGUI QuestObjectiveRequirementText_1;
    public TextMeshProUGUI QuestObjectiveRequirementText_2;
    public TextMeshProUGUI QuestObjectiveRequirementText_3;
    
    [Header("Database")] 
    public DialogueDatabase DialogueDatabase;
    /// <summary>
    /// Each Active quest handled by CheckQuest overwrites its target. The Success case in
    /// CheckQuest and both finished-quest methods set the target to null.
    /// </summary>
    public QuestWayPoint QuestWayPoint;
    
    [Header("Detected Player Object")]
    public GameObject PlayerObject;

    [Header("Music and SFX Components")]
    private MusicManager MusicManager;
    public Transform MainCamera;
    
    [Header("Player Inventory Components")] 
    public InventoryItems ItemDatabase;
    public PlayerInventoryData playerInventoryData;

    [Header("NPC Quest Highlight Prefab")] 
    public NPCQuestHighlight NPCQuestHighlight;
    
    [Header("Keyboard Binding")]
    public PublicKeyboardBinding PublicKeyboardBinding;
    
    /// <summary>
    /// Set in Awake, so with several QuestManagers it holds the one that woke last.
    /// </summary>
    public static QuestManager instance;

    /// <summary>
    /// Registers the three dialogue hooks with Dialogue System Lua so conversation scripts can call
    /// them by name. OnDisable removes them again, so they are callable only while this component
    /// is enabled.
    /// </summary>
    private void OnEnable()
    {
        Lua.RegisterFunction("CheckQuestObject_InDialogue", this, SymbolExtensions.GetMethodInfo(() => 
            CheckQuestObject_InDialogue()));
        Lua.RegisterFunction("TriggerQuestStartSFX_InDialogue", this, SymbolExtensions.GetMethodInfo(() => 
            TriggerQuestStartSFX_InDialogue()));
        Lua.RegisterFunction("FinishedQuest_InDialogue", this, SymbolExtensions.GetMethodInfo(() => 
            FinishedQuest_InDialogue()));
    }
    
    private void OnDisable()
    {
        Lua.UnregisterFunction("CheckQuestObject_InDialogue");
        Lua.UnregisterFunction("TriggerQuestStartSFX_InDialogue");
        Lua.UnregisterFunction("FinishedQuest_InDialogue");
    }

    private void Awake()
    {
        if (instance != this)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Shows the mini panel and pushes quest progress to PlayFab when a player entity is logged in,
    /// which is tested by a non-empty EntityId. It then rebuilds the panels so the UI matches the
    /// state the dialogue just changed.
    /// </summary>
    public void CheckQuestObject_InDialogue()
    {
        bool IsPlayerLoggedIn = !string.IsNullOrEmpty(PlayFab.PlayFabSettings.staticPlayer.EntityId); 
        
        if (!MiniQuestPanel.activeInHierarchy)
        {
            MiniQuestPanel.SetActive(true);
        }
        
        if (IsPlayerLoggedIn)
        {
            if (PlayFabQuest.instance != null)
            {
                PlayFabQuest.instance.UpdateToPlayFab();
            }
        }
        
        InstantiateQuestPanelPrefab();
    }

    public void TriggerQuestStartSFX_InDialogue()
    {
        MusicManager.PlaySFX("Quest Start", MainCamera.position);
    }

    /// <summary>
    /// Same effect as FinishedQuest, but on this instance: the waypoint loses its target and the
    /// quest-end sound plays.
    /// </summary>
    public void FinishedQuest_InDialogue()
    {
        QuestWayPoint.target = null;
        MusicManager.PlaySFX("Quest End", MainCamera.position);
    }

    void Start()
    {
        // The player must be found before the first rebuild, because CheckQuest and
        // InsertQuestDescription measure distances from its position.
        PlayerObject = GameObject.FindGameObjectWithTag("Player");
        InstantiateQuestPanelPrefab();
        
        if (MusicManager == null)
        {
            MusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
    }
    
    public void Update()
    {
        // The mini panel toggles only while the journal is closed, because opening the journal
        // hides it and closing the journal shows it again.
        if (Input.GetKeyDown(PublicKeyboardBinding.MiniQuestPanelKey))
        {
            if (QuestCanvas.activeInHierarchy == false)
                MiniQuestPanel.SetActive(!MiniQuestPanel.activeInHierarchy);
        }

        // The same key opens and closes the journal. Before opening, the keyboard menu highlights
        // are reset so no button stays selected.
        if (Input.GetKeyDown(PublicKeyboardBinding.QuestMenuKey))
        {
            if (QuestCanvas.activeInHierarchy)
            {
                CloseQuestUICanvas();
            }
            else
            {
                mainMenuNavigationKeyboard.TurnHightsOff();
                mainMenuNavigationKeyboard.hasButtonSelected = false;
                OpenQuestUICanvas();
            }
        }

        if (QuestCanvas.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseQuestUICanvas();
            }
        }

        // Dialogue or the creature UI canvas opening takes priority and force-closes the journal
        // every frame it stays open; as in CheckOtherUICanvas, a missing singleton counts as closed.
        if (QuestCanvas.activeInHierarchy)
        {
            if ((DialoguePanelInstance.instance != null && DialoguePanelInstance.instance.Panel.activeInHierarchy) || (LoadNewScene_NBMonUICanvas.instance != null && LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy))
            {
                CloseQuestUICanvas();
            }
        }

    }

    /// <summary>
    /// Reports whether another full-screen UI is up: dialogue, options, battle transition, the
    /// creature UI, crafting, the world map or an opening cutscene. A singleton that is null is
    /// skipped rather than counted as open, so with none of them present the result is false.
    /// </summary>
    public bool CheckOtherUICanvas()
    {
        if (DialoguePanelInstance.instance != null)
        {
            if (DialoguePanelInstance.instance.Panel.activeInHierarchy)
            {
                return true;
            } 
        }
        
        if (OptionSettingIcon.instance != null)
        {
            if (OptionSettingIcon.instance.OptionPanel.activeInHierarchy)
            {
                return true;
            }
        }
        
        if (CanvasUtilityManager.instances != null)
        {
            if (CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy)
            {
                return true;
            }
        }

        if (LoadNewScene_NBMonUICanvas.instance != null)
        {
            if (LoadNewScene_NBMonUICanvas.instance.DummyUICanvas.activeInHierarchy)
            {
                return true;
            }
        }
        
        if (CraftingManager.instance != null)
        {
            if (CraftingManager.instance.CraftingSystem.activeInHierarchy)
            {
                return true;
            }
        }

        if (WorldmapManager.instance != null)
        {
            if (WorldmapManager.instance.WorldMapCanvas.activeInHierarchy)
            {
                return true;
            }

            // Cutscenes are checked only when the world map manager exists, and any one of them
            // that is active blocks the journal.
            foreach (GameObject Cutscene in WorldmapManager.instance.OpeningCutscenes)
            {
                if (Cutscene.activeInHierarchy)
                {
                    return true;
                }
            }
        }
        
        
        return false;
    }
    /// <summary>
    /// Does nothing while another UI is up, or while the player's CheckNotMoving ability is not
    /// active.
    /// </summary>
    public void OpenQuestUICanvas()
    {
        if (CheckOtherUICanvas())
        {
            return;
        }
        
        var CharacterAbility = OpsivePlayerConditionReader.instance.ThisPlayerController.GetAbility<Opsive.UltimateCharacterController.Character.Abilities.CheckNotMoving>();

        if (!CharacterAbility.IsActive)
        {
            return;
        }
        
        MainQuestOpen = true;
        QuestCanvas.SetActive(true);
        // Turned on before the rebuild, which turns it off again when at least one quest panel
        // exists, so it stays visible only when there are no quest panels.
        NoQuestIndicatorObject.gameObject.SetActive(true);
        MiniQuestPanel.SetActive(false);
        global::MusicManager.instances.IsPlayerOpeningMainMenu = true;
        PostProcessingManager.instances.ToggleBlur(true);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        
        PlayerMainMenuButton.instance.ForceCloseThisMenu();
        PlayerMainMenuButton.instance.CloseLocationTextAndRealmInformation();
        PlayerMainMenuButton.instance.EnableDisableAlphaMenu(true);
        
        // Rebuilt on every opening so that distances and objective counts reflect the current
        // state.
        InstantiateQuestPanelPrefab();
        // Game time stays frozen while the journal is open, and CloseQuestUICanvas restores
        // timeScale to 1.
        Time.timeScale = 0;
        if (MusicManager == null)
        {
            MusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        if (MusicManager != null)
        {
            MusicManager.PlaySFX("UIOpen", MainCamera.position);
        }
    }
    
    /// <summary>
    /// Undoes each step of OpenQuestUICanvas without checking whether the journal was open. Calling
    /// it while the journal is already closed still resumes time, hides and locks the cursor and
    /// shows the mini panel.
    /// </summary>
    public void CloseQuestUICanvas()
    {
        QuestCanvas.SetActive(false);
        QuestUIRightPanel.SetActive(false);
        MiniQuestPanel.SetActive(true);
        MainQuestOpen = false;
        Time.timeScale = 1;
        global::MusicManager.instances.IsPlayerOpeningMainMenu = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        PostProcessingManager.instances.ToggleBlur(false);
        PlayerMainMenuButton.instance.EnableDisableAlphaMenu(false);
        
        if (MusicManager == null)
        {
            MusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>();
        }
        if (MusicManager != null)
        {
            MusicManager.PlaySFX("UIClose", MainCamera.position);
        }
    }

    /// <summary>
    /// Quests in any state other than Abandoned, Unassigned or Success get one journal panel and
    /// one mini panel each. Unassigned and Success quests get no panel but update the marker on the
    /// NPC whose object name is field 5. Abandoned quests are skipped entirely.
    /// </summary>
    public void InstantiateQuestPanelPrefab()
    {
        //Destroy Children
        foreach (GameObject tempObject in QuestObjects)
        {
            Destroy(tempObject);
        }

        foreach (GameObject tempObject in MiniQuestObjects)
        {
            Destroy(tempObject);
        }

        QuestObjects.Clear();
        MiniQuestObjects.Clear();

        //Initialize
        foreach (Item Quests in DialogueDatabase.items)
        {
            // States are compared by their ToString names, using field 0 as the quest name. For
            // example, an Active, ReturnToNPC or Grantable quest passes all three tests.
            if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() != QuestState.Abandoned.ToString() && 
                QuestLog.GetQuestState(Quests.fields[0].value).ToString() != QuestState.Unassigned.ToString() && 
                QuestLog.GetQuestState(Quests.fields[0].value).ToString() != QuestState.Success.ToString())
            {
                GameObject TheQuestObject = Instantiate(QuestPanelPrefab, QuestPanelTransformParent);
                GameObject TheMiniQuestObject = Instantiate(MiniQuestPanelPrefab, MiniQuestPanelTransformParent);
                TheQuestObject.GetComponent<QuestDescription>().QuestManager = this;
                TheQuestObject.GetComponent<QuestDescription>().QuestWayPoint = QuestWayPoint;
                TheMiniQuestObject.GetComponent<QuestDescription>().QuestManager = this;
                TheMiniQuestObject.GetComponent<QuestDescription>().IsMiniQuestPanel = true;

                // The panels are added before CheckQuest runs, so InsertQuestDescription sees a
                // count of 1 while the first quest of the rebuild is being filled.
                QuestObjects.Add(TheQuestObject);
                MiniQuestObjects.Add(TheMiniQuestObject);
                
                //CheckActivatedQuest
                CheckQuest(Quests, TheQuestObject);
                CheckQuest(Quests, TheMiniQuestObject);

                // This makes the marker-only branch below run only for quests that got no panel.
                continue;
            }
            
            if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() != QuestState.Abandoned.ToString())
            {
                GameObject TheNPC = GameObject.Find(Quests.fields[5].value);
                if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Unassigned.ToString())
                {
                    UpdateNPCQuestIndicator(TheNPC, QuestState.Unassigned);
                }

                if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Success.ToString())
                {
                    UpdateNPCQuestIndicator(TheNPC, QuestState.Success);
                }
            }

        }

        // This only hides the indicator. OpenQuestUICanvas turns it back on before each rebuild it
        // starts.
        if (QuestObjects.Count != 0)
        {
            NoQuestIndicatorObject.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Acts on the component of the scene object named QuestManager, which need not be this
    /// instance, and does nothing if no such object exists. The steps otherwise match
    /// CheckQuestObject_InDialogue.
    /// </summary>
    public void CheckQuestGameObject()
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");
        bool IsPlayerLoggedIn = !string.IsNullOrEmpty(PlayFab.PlayFabSettings.staticPlayer.EntityId); 
        
        if (QuestManagerObject != null)
        {
            if (!QuestManagerObject.GetComponent<QuestManager>().MiniQuestPanel.activeInHierarchy)
            {
                QuestManagerObject.GetComponent<QuestManager>().MiniQuestPanel.SetActive(true);
            }

            if (IsPlayerLoggedIn)
            {
                if (PlayFabQuest.instance != null)
                {
                    PlayFabQuest.instance.UpdateToPlayFab();
                }
            }
            
            QuestManagerObject.GetComponent<QuestManager>().InstantiateQuestPanelPrefab();
        }
    }
    
    /// <summary>
    /// Forwards to the component on the object named QuestManager, and does nothing if that object
    /// is absent.
    /// </summary>
    public void TriggerThisPopUpQuestInDialogueSystem(int QuestValue)
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");

        if (QuestManagerObject != null)
        {
            QuestManagerObject.GetComponent<QuestManager>().TriggerNewQuestPopupUI(QuestValue);
        }
    }
    
    /// <summary>
    /// QuestValue is an index into DialogueDatabase.items, and the popup title is that item's field
    /// 0 value.
    /// </summary>
    public void TriggerNewQuestPopupUI(int QuestValue)
    {
        ThisPopupComponent.QuestTitleText.text = DialogueDatabase.items[QuestValue].fields[0].value;
        ThisPopupComponent.PlayAnimation();
        
        MusicManager.PlaySFX("QuestStartedSFX", MainCamera.position);
    }
    
    /// <summary>
    /// The amount goes to the inventory data of the QuestManager object found by name, not of this
    /// instance.
    /// </summary>
    public void RewardRealmShard(int RealmShard)
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");
            
        if (QuestManagerObject != null)
        {
            QuestManagerObject.GetComponent<QuestManager>().playerInventoryData.ChangeRES(RealmShard);
        }
    }

    /// <summary>
    /// Like the other name-based helpers, this plays the sound through the found manager's
    /// MusicManager and camera position.
    /// </summary>
    public void TriggerQuestStartSFX()
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");

        if (QuestManagerObject != null)
        {
            QuestManagerObject.GetComponent<QuestManager>().MusicManager.PlaySFX("Quest Start", QuestManagerObject.GetComponent<QuestManager>().MainCamera.position);
        }
    }

    public void FinishedQuest()
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");

        if (QuestManagerObject != null)
        {
            QuestManagerObject.GetComponent<QuestManager>().QuestWayPoint.target = null;
            QuestManagerObject.GetComponent<QuestManager>().MusicManager.PlaySFX("Quest End", QuestManagerObject.GetComponent<QuestManager>().MainCamera.position);
        }
    }

    /// <summary>
    /// The voice name is passed unchanged to the found manager's MusicManager.
    /// </summary>
    public void PlayNPCVoice(string VoiceName)
    {
        GameObject QuestManagerObject = GameObject.Find("QuestManager");

        if (QuestManagerObject != null)
        {
            QuestManagerObject.GetComponent<QuestManager>().MusicManager.PlayNPCVoice(VoiceName);
        }
    }

    public void CheckQuestCondition()
    {
        
    }

    /// <summary>
    /// Sets the marker over an NPC from a quest state. Unassigned uses the available sprite in the
    /// available colour, Active the success sprite in the in-progress colour, and ReturnToNPC the
    /// success sprite in the available or finished colour. Success hides the marker, and any other
    /// state leaves it unchanged.
    /// </summary>
    private void UpdateNPCQuestIndicator(GameObject NPCQuestObject, QuestState QuestState)
    {
        NPCQuestIndicator IndicatorToBeChange = new NPCQuestIndicator();
        if (NPCQuestObject != null)
        {
            IndicatorToBeChange = NPCQuestObject.GetComponent<NPCQuestIndicator>();
        }

        // An NPC without an NPCQuestIndicator component is left alone.
        if (IndicatorToBeChange == null)
        {
            return;
        }
        
        if (QuestState == QuestState.Unassigned)
        {
            IndicatorToBeChange.NPCQuestIndicatorSprite.sprite = NPCQuestHighlight.QuestAvailableSprite;
            IndicatorToBeChange.NPCQuestIndicatorSprite.color = NPCQuestHighlight.QuestAvailableOrFinishedColor;
            IndicatorToBeChange.ThisGameObject.SetActive(true);
            return;
        }

        if (QuestState == QuestState.Active)
        {
            IndicatorToBeChange.NPCQuestIndicatorSprite.sprite = NPCQuestHighlight.QuestSuccessSprite;
            IndicatorToBeChange.NPCQuestIndicatorSprite.color = NPCQuestHighlight.QuestInProgressColor;
            IndicatorToBeChange.ThisGameObject.SetActive(true);
            return;
        }

        if (QuestState == QuestState.ReturnToNPC)
        {
            IndicatorToBeChange.NPCQuestIndicatorSprite.sprite = NPCQuestHighlight.QuestSuccessSprite;
            IndicatorToBeChange.NPCQuestIndicatorSprite.color = NPCQuestHighlight.QuestAvailableOrFinishedColor;
            IndicatorToBeChange.ThisGameObject.SetActive(true);
            return;
        }

        if (QuestState == QuestState.Success)
        {
            IndicatorToBeChange.ThisGameObject.SetActive(false);
            return;
        }
    }
    
    /// <summary>
    /// Fills one spawned panel from a database item according to the quest's current state, reading
    /// the state again for each branch. Field 0 is the quest name passed to QuestLog, and field 5
    /// is the name of the NPC object that is looked up.
    /// </summary>
    public void CheckQuest(Item Quests, GameObject TheQuestObject)
    {
        QuestDescription TheQuestObjectQuestDescription = TheQuestObject.GetComponent<QuestDescription>();
        GameObject TheNPC = GameObject.Find(Quests.fields[5].value);

        if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Active.ToString())
        {
            InsertQuestDescription(TheQuestObjectQuestDescription, Quests);
            // Each Active quest overwrites the target, so after a rebuild the waypoint points at
            // the location of the last Active quest in database order.
            QuestWayPoint.target = TheQuestObjectQuestDescription.QuestLocationObject.transform;
            
            if (TheNPC != null)
            {
                UpdateNPCQuestIndicator(TheNPC, QuestState.Active);
            }
            TheQuestObjectQuestDescription.StartedQuest();
        }
    
        if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Unassigned.ToString())
        {
            if (TheNPC != null)
            {
                UpdateNPCQuestIndicator(TheNPC, QuestState.Unassigned);
            }
            // Destroy does not remove the object from QuestObjects or MiniQuestObjects; those
            // lists are cleared at the next rebuild.
            Destroy(TheQuestObject);
        }
    
        // For ReturnToNPC and Grantable quests the panel points at the NPC rather than at a
        // location: the title comes from field 0, the objective from field 3, and the distance is
        // measured to the NPC.
        if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.ReturnToNPC.ToString() 
            ||QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Grantable.ToString())
        {
            TheQuestObjectQuestDescription.QuestTitle.text = Quests.fields[0].value;
            TheQuestObjectQuestDescription.QuestTitleText = Quests.fields[0].value;
            TheQuestObjectQuestDescription.QuestObjective.text = Quests.fields[3].value;
            TheQuestObjectQuestDescription.QuestSuccess();
            
            if (TheNPC != null)
            {
                UpdateNPCQuestIndicator(TheNPC, QuestState.ReturnToNPC);
                // The NPC needs an NPC3DText component among its children, whose NPCName completes
                // the location text.
                TheQuestObjectQuestDescription.LocationName = "Return to NPC: " + TheNPC.GetComponentInChildren<NPC3DText>().NPCName;
            }
            
            TheQuestObjectQuestDescription.QuestLocationObject = TheNPC;

            if (TheQuestObjectQuestDescription.QuestDistance != null && TheNPC != null)
            {
                float QuestDistance = Vector3.Distance(PlayerObject.transform.position, TheNPC.transform.position);
                // F2 keeps two decimals, so a distance of 12.3 shows as 12.30 M.
                TheQuestObjectQuestDescription.QuestDistance.text = QuestDistance.ToString("F2") + " M";
            }
        }

        if (QuestLog.GetQuestState(Quests.fields[0].value).ToString() == QuestState.Success.ToString())
        {
            // A completed quest leaves the waypoint with no target.
            QuestWayPoint.target = null; 
            if (TheNPC != null)
            {
                UpdateNPCQuestIndicator(TheNPC, QuestState.Success);
            }
        }
    }

    /// <summary>
    /// Sets every quest in progress (Active or ReturnToNPC) to Success.
    /// </summary>
    public void CompleteAllCurrentQuests()
    {
        // Only QuestLog state changes here. Panels and NPC markers keep their old look until
        // InstantiateQuestPanelPrefab runs again.
        foreach (Item Quests in DialogueDatabase.items)
        {
            if (QuestLog.GetQuestState(Quests.Name) == QuestState.Active || QuestLog.GetQuestState(Quests.Name) == QuestState.ReturnToNPC)
                QuestLog.SetQuestState(Quests.Name, QuestState.Success);
        }
    }
    
    /// <summary>
    /// Fills an Active quest's panel: the title comes from field 7, the location name from field 6
    /// and the objective from field 2. The location name is also looked up as a scene object, and a
    /// SubQuestChecker on that object marks the quest as multi-location.
    /// </summary>
    private void InsertQuestDescription(QuestDescription QuestObject, Item Quests)
    {
        QuestObject.QuestTitle.text = Quests.fields[7].value;
        QuestObject.QuestTitleText = Quests.fields[7].value; 
        QuestObject.LocationName = Quests.fields[6].value;
        QuestObject.QuestObjective.text = Quests.fields[2].value;
        // Colours are reset to white on every fill, so an objective shows yellow only while its
        // target is currently met.
        QuestObject.QuestObjective_1.color = Color.white;
        QuestObject.QuestObjective_2.color = Color.white;
        QuestObject.QuestObjective_3.color = Color.white;
        
        GameObject TheQuestLocationObject = GameObject.Find(QuestObject.LocationName);
        
        SubQuestChecker TheSubQuestChecker = TheQuestLocationObject.GetComponent<SubQuestChecker>();
        QuestObject.ThisQuestSubQuestChecker = TheSubQuestChecker;
        QuestObject.QuestLocationObject = TheQuestLocationObject;
        if (TheSubQuestChecker != null)
        {
            // Because only the first panel of a rebuild sees a count of 1, only the first quest in
            // the list turns on all of its minimap waypoints. The checker's own flag keeps
            // repeated calls from doing it again.
            if (QuestObjects.Count == 1 || MiniQuestObjects.Count == 1)
            {
                TheSubQuestChecker.EnableAllMultipleQuestWayPointsOnMiniMap();
            }
            QuestObject.MultipleLocation = true;
        }

        if (QuestObject.QuestDistance != null)
        {
            float QuestDistance = Vector3.Distance(PlayerObject.transform.position, TheQuestLocationObject.transform.position);
            QuestObject.QuestDistance.text = QuestDistance.ToString("F2") + " M";
        }
        
        // Items with 8 or fewer fields show no objective rows. Field 8 is parsed with int.Parse,
        // so a non-numeric value throws FormatException. A value above 0 shows row 1, above 2
        // shows row 2 and above 4 shows row 3, so a value of 3 shows rows 1 and 2 and hides row 3.
        if (Quests.fields.Count > 8)
        {
            if (int.Parse(Quests.fields[8].value) > 0)
            {
                // Progress is the integer Lua variable named by field 12, and the row text is "("
                // plus the progress plus field 10. Once progress reaches the number parsed from
                // field 11's title, the row turns yellow and minimap waypoint 0 is hidden. For
                // example, a progress of 5 against a title of 5 counts as met.
                int NewValue1 = DialogueLua.GetVariable(Quests.fields[12].value).asInt;
                QuestObject.QuestObjective_1.text = "(" + NewValue1.ToString() + Quests.fields[10].value;
                QuestObject.QuestObjective_1.gameObject.SetActive(true);

                if (NewValue1 >= int.Parse(Quests.fields[11].title))
                {
                    QuestObject.QuestObjective_1.color = Color.yellow;
                    if (TheSubQuestChecker != null)
                    {
                        TheSubQuestChecker.MultipleQuestWayPointsInMiniMap[0].SetActive(false);
                    }
                }
            }
            else
            {
                QuestObject.QuestObjective_1.gameObject.SetActive(false);
            }
        
            if (int.Parse(Quests.fields[8].value) > 2)
            {
                int NewValue2 = DialogueLua.GetVariable(Quests.fields[16].value).asInt;
                // An empty field 14 leaves the row's existing text in place. Rows 2 and 3 follow
                // row 1's pattern, using fields 14 to 16 and 18 to 20 and minimap waypoints 1 and
                // 2.
                if (Quests.fields[14].value != string.Empty)
                {
                    QuestObject.QuestObjective_2.text = "(" + NewValue2.ToString() + Quests.fields[14].value;
                }
                QuestObject.QuestObjective_2.gameObject.SetActive(true);
                
                if (NewValue2 >= int.Parse(Quests.fields[15].title))
                {
                    QuestObject.QuestObjective_2.color = Color.yellow;
                    if (TheSubQuestChecker != null)
                    {
                        TheSubQuestChecker.MultipleQuestWayPointsInMiniMap[1].SetActive(false);
                    }
                }
            }
            else
            {
                QuestObject.QuestObjective_2.gameObject.SetActive(false);
            }

            if (int.Parse(Quests.fields[8].value) > 4)
            {
                int NewValue3 = DialogueLua.GetVariable(Quests.fields[20].value).asInt;
                if (Quests.fields[18].value != string.Empty)
                {
                    QuestObject.QuestObjective_3.text = "(" + NewValue3.ToString() + Quests.fields[18].value;  
                }
                QuestObject.QuestObjective_3.gameObject.SetActive(true);

                if (NewValue3 >= int.Parse(Quests.fields[19].title))
                {
                    QuestObject.QuestObjective_3.color = Color.yellow;
                    if (TheSubQuestChecker != null)
                    {
                        TheSubQuestChecker.MultipleQuestWayPointsInMiniMap[2].SetActive(false);
                    }
                }
            }
            else
            {
                QuestObject.QuestObjective_3.gameObject.SetActive(false);
            }
        }
        else
        {
            QuestObject.QuestObjective_1.gameObject.SetActive(false);
            QuestObject.QuestObjective_2.gameObject.SetActive(false);
            QuestObject.QuestObjective_3.gameObject.SetActive(false);
        }
    }
}
