/*
 * Drives the in-game monster menu: a paused canvas with five pages showing the selected team
 * member's overview, stats and skills, the player's inventory, and a portable PC that holds stored
 * monsters. Opening the canvas selects team index 0, fills every page from
 * ThisPlayerTeamManager.teamList and the databases, pauses time and frees the cursor. Closing it
 * resets every mode and restores the time scale. Swap mode, item-target mode and the release panel
 * are tracked in shared fields, and ResetStuffs returns all three to idle. Keyboard navigation is
 * a per-frame state machine that tracks the focused button, the list it is stepped through and its
 * highlight object, and it branches on the button's tag.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using MoreMountains.Feedbacks;

/// <summary>
/// Every serialized field is wired in the Inspector. Most page-filling methods index
/// ThisPlayerTeamManager.teamList directly with the selected index. Opening the canvas selects
/// index 0, so the active team must hold at least one member whenever the canvas opens.
/// </summary>
public class NBMonUICanvas_Manager : MonoBehaviour
{
    [Header("Keyboard Binding Component")]
    public PublicKeyboardBinding PublicKeyboardBinding;

    [Header("The Canvas")]
    public GameObject NBMonUICanvas_Object;
    /// <summary>
    /// PageButtons, Pages and the page enum share indexes. OpenPage shows Pages[i] and parks
    /// FocusTab under PageButtons[i]. The keyboard Space handler casts a page button's list index
    /// straight to page, so reordering one of these means reordering the others.
    /// </summary>
    public List<GameObject> PageButtons;
    public GameObject FocusTab;
    public List<GameObject> Pages;

    [Header("LoadNewScene_NBMonUICanvas In This Manager")]
    public LoadNewScene_NBMonUICanvas ThisLoadNewScene_NBMonUICanvas;

    [Header("Player Camera")]
    public GameObject PlayerCamera;

    [Header("Quest Panel")]
    public GameObject QuestPanel;

    [Header("Dialogue Panel")]
    public GameObject DialoguePanel;

    [Header("Player Data")]
    public PlayerManagerPrefab ThisPlayerManagerPrefab;
    /// <summary>
    /// ThisPlayerTeamManager is the active team: every page reads it, and the swap and potion flows
    /// edit it in place. RemoveNBMonFromTeam moves members out of it into one of the next two
    /// stored lists, chosen by uniqueId. Page 5 lists whichever of those two lists
    /// CurrentLookingTeam names.
    /// </summary>
    public TeamManager ThisPlayerTeamManager;
    public TeamManager ThisPlayerStellaPCTeamManager;
    public TeamManager ThisPlayerBlockChainPCTeamManager;

    [Header("Databases")]
    public StatusEffectIconDatabase StatusEffectDatabase;
    public NBMonDatabase NBMonDatabase;
    public SkillsDataBase SkillsDataBase;
    public PassiveDatabase PassiveDataBase;
    public ElementDatabase ElementDatabase;
    public SkillToolTip ElementSpritesDatabase;
    public InventoryItems ItemDatabase;

    [Header("Player's Inventory Data")]
    public PlayerInventoryData PlayerInventoryData;

    [Header("Monster Labels")]
    public List<GameObject> MonsterLabels;

    [Header("NBMon Switching Components: NBMonSwitching Between Team")]
    public NBMonDataSave TemporaryNBMonDataToSwitch;
    public Image NBMonSwitchingButton;
    public Sprite WantToSwitchSprite;
    public Sprite CancelSwitchSprite;
    public GameObject SwitchingLog;
    public TextMeshProUGUI SwitchtingLogText;
    private int NBMonIndexWantToSwitch;
    /// <summary>
    /// SwitchingMode turns on with the swap button, and ReadyToSwitch turns on once the first
    /// member is picked. While SwitchingMode is on, SelectNBMonButton ignores clicks and Escape
    /// cancels the swap instead of closing the canvas.
    /// </summary>
    [HideInInspector] public bool SwitchingMode;
    [HideInInspector] public bool ReadyToSwitch;

    [Header("NBMon 3D Model In Canvas")]
    public Transform Model3DTransform;
    /// <summary>
    /// This is the model shown on page 1. GenerateNBMonMesh destroys it and instantiates a fresh
    /// one under Model3DTransform on every overview refresh, so only one model exists at a time.
    /// </summary>
    public GameObject NBMonMesh;

    [Header("Page 1 Components: Monster Overviews")]
    public TextMeshProUGUI MonsterInformationsText;
    public TextMeshProUGUI SpeciesText;
    public TextMeshProUGUI Mutation_Content;
    public Image GenderImage;
    public NBMonEXPCard NBMonEXPCard_InThisCanvas;
    public Image MonsterIcon;
    public Image Monster_Element_1_Icon;
    public Image Monster_Element_2_Icon;
    public Image Monster_Mutation_Element_Icon;
    public TextMeshProUGUI OwnerName;
    public TextMeshProUGUI MonsterID;
    public TextMeshProUGUI MonsterTag;

    [Header("Page 2 Components: Monster Stats")]
    public TextMeshProUGUI MonsterNameText;
    public TextMeshProUGUI BaseStats;
    public TextMeshProUGUI PotentialStats;
    public TextMeshProUGUI EffortStats;
    public List<PassiveGroup_NBMonUICanvas> PassiveCardObjects;

    public CanvasGroup PassiveTooltipObject;
    public Image SelectedPassiveIcon;
    public TextMeshProUGUI SelectedPassiveName;
    public TextMeshProUGUI SelectedPassiveDescription;
    public GameObject Page_2_Tips;

    [Header("Page 3 Components: Monster Skills")]
    public TextMeshProUGUI TitleText;
    public CanvasGroup SkillTooltipCanvasGroup;
    public SkillToolTip SkillToolTipManager;
    public List<GameObject> EquippedSkills;
    public NBMonUI_Canvas_EquippedSkillsUI DefaultEquippedSkillsComponents;
    public List<GameObject> AvailableSkills;
    public List<GameObject> AvailableSkills_InheritedOne;
    public GameObject Page_3_Tips;

    [Header("Page 4 Components: Player Item Inventory")]
    public TextMeshProUGUI NBCTokenText;
    public TextMeshProUGUI RealmShardsText;
    public CanvasGroup ItemTooltipCanvasGroup;
    public TextMeshProUGUI ItemNameText_Tooltip;
    public TextMeshProUGUI ItemDescriptionText_Tooltip;
    public Image ItemIcon_Tooltip;
    public Button Consumable;
    public Button Capture;
    public Button KeyItem;
    public Button Artifacts;
    public GameObject ItemSlotParent;
    /// <summary>
    /// Holds the slot objects built from ItemSlotPrefab for the current item tab. GenerateItemSlots
    /// destroys and clears them before rebuilding. Keyboard navigation walks this same list as a
    /// grid five slots wide.
    /// </summary>
    public List<GameObject> ItemSlots;
    public GameObject ItemSlotPrefab;
    public GameObject Page_4_Tips;
    public CurrentShownItemType ShownItemType;
    /// <summary>
    /// EnableUseItem sets this flag together with UsedItemData. While it is on, a team panel click
    /// is handled by WantToUsePotionOnAnNBMon, and ResetItemButton clears both fields.
    /// </summary>
    [HideInInspector] public bool UsingItemMode;
    [HideInInspector] public Items UsedItemData;

    [Header("Page 5 Components: Stella's Portable PC")]
    public Transform Stella_NBMonSlot_Parent;
    /// <summary>
    /// Holds the slot objects for page 5. GenerateStellaNBMonSlots destroys the existing objects
    /// and appends new ones. Before using this list, the keyboard S handler on the PC page prunes
    /// destroyed or inactive entries from it.
    /// </summary>
    public List<GameObject> Stella_NBMonSlots;
    public GameObject Stella_NBMonSlot_Prefab;
    public CanvasGroup StellaNBMonTooltip;
    public GameObject Stella_MonsterLabel;
    public Image Stella_NBMon_Icon;
    public Image Stella_NBMon_Element_1;
    public Image Stella_NBMon_Element_2;
    public Image Stella_NBMon_Mutation;
    public TextMeshProUGUI Stella_NBMonBaseStats;
    public Page5CurrentMenu CurrentMenu;
    public Page5CurrentTeam CurrentLookingTeam;
    public enum CurrentShownItemType { Consumable, Capture, KeyItem, Artifacts };
    public enum Page5CurrentMenu { TeamManage, NBMonLog };
    public enum Page5CurrentTeam { StellaTeam, BlockchainTeam };
    public enum page { NBMon, Stats, Skills, Items, ProtablePC };
    public GameObject Page_5_Tips;
    public TextMeshProUGUI Page_5_Text;
    public GameObject Page_5_NBMonReleaseObject;
    public TextMeshProUGUI Page_5_NBMonReleaseText;
    /// <summary>
    /// This is the member the release panel acts on. ReleaseNBMon removes it from the local stored
    /// list, and every ResetStuffs call sets it back to null.
    /// </summary>
    [HideInInspector] public NBMonDataSave ReleasedNBMonData;

    [Header("Sprites")]
    public Sprite TransparentSprite;
    public Sprite MaleSprite;
    public Sprite FemaleSprite;
    public List<Sprite> ItemFrameSprites;

    [Header("Selected NBMon")]
    [HideInInspector] public int SelectedNBMon;

    [Header("Debug Mode")]
    [SerializeField] private bool OpenAtStart;

    [Header("KeyboardNavigation")]
    public page currentPage = page.NBMon;
    /// <summary>
    /// Keyboard state: selectedButton is the focused object, buttonsCurrentSection is the list it
    /// is stepped through, and visualIndicationSelectedButton is its highlight child. Every move
    /// switches the old highlight off before reassigning it, so these three have to change
    /// together.
    /// </summary>
    public GameObject selectedButton;
    public List<GameObject> buttonsCurrentSection;
    public GameObject visualIndicationSelectedButton;
    /// <summary>
    /// Combines the base and inherited available-skill slots, in that order. The keyboard skill
    /// branch rebuilds it without the hidden slots each time it handles the available list.
    /// </summary>
    public List<GameObject> allAvailableSkills;

    private NBMonUI_Canvas_SFXManager sfxmanager;
    /// <summary>
    /// Feedbacks of the focused item or PC slot. Each keyboard move plays deselectedFeedback for
    /// the old slot. It then fetches and plays the new slot's selected feedback and stores that
    /// slot's deselected feedback for the next move.
    /// </summary>
    public MMFeedbacks selectedFeedback;
    public MMFeedbacks deselectedFeedback;

    void Start()
    {
        // The canvas also opens here when it was left active in the scene, so its pages are filled
        // before the first frame.
        if (OpenAtStart || NBMonUICanvas_Object.activeInHierarchy)
        {
            OpenNBMonUICanvas_Object();
        }
        // GameObject.Find returns null when no object has this name, and GetComponent would then
        // throw. A scene using this canvas therefore needs an object named SFXManager.
        sfxmanager = GameObject.Find("SFXManager").GetComponent<NBMonUI_Canvas_SFXManager>();
        PlayerCamera = GameObject.FindGameObjectWithTag("MainCamera");
        // This list is filled after the open call. The open path does not read it; only keyboard
        // navigation does.
        allAvailableSkills = new List<GameObject>();
        allAvailableSkills.AddRange(AvailableSkills);
        allAvailableSkills.AddRange(AvailableSkills_InheritedOne);
    }

    #region NBMon Canvas

    /// <summary>
    /// Runs only when OpenAtStart is set. Escape and the bound menu key are handled only while the
    /// canvas is active, but KeyBoardNavigation is called every frame whatever the canvas state.
    /// </summary>
    void Update()
    {
        if (OpenAtStart)
        {
            if (NBMonUICanvas_Object.activeInHierarchy)
            {
                if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(PublicKeyboardBinding.NBMonMenuKey)))
                {
                    // A press while swapping, choosing an item target or showing the release panel
                    // only cancels that state through ResetStuffs. A later press, with everything
                    // idle, closes the canvas.
                    if (!SwitchingMode && !UsingItemMode && !Page_5_NBMonReleaseObject.activeInHierarchy)
                    {
                        CloseCanvas();
                    }
                    else
                    {
                        ResetStuffs();
                    }
                }
            }

            KeyBoardNavigation();
        }
    }

    public void CloseCanvas()
    {
        ResetStuffs();
        // OpenNBMonUICanvas_Object sets the time scale to 0, so closing restores normal time
        // before calling CloseNBMonUIButtonLogic.
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1;
        }

        ThisLoadNewScene_NBMonUICanvas.CloseNBMonUIButtonLogic();
    }

    /// <summary>
    /// Returns the swap flow to idle: both flags go off, the stored pick is dropped, and the button
    /// sprite and log are reset.
    /// </summary>
    private void ResetSwitchButton()
    {
        SwitchingMode = false;
        ReadyToSwitch = false;
        TemporaryNBMonDataToSwitch = null;
        NBMonSwitchingButton.GetComponent<Image>().sprite = WantToSwitchSprite;
        SwitchingLog.SetActive(false);
    }

    /// <summary>
    /// Leaves item-target mode and re-enables the swap button that EnableUseItem disabled. It shows
    /// the page-4 tips again and hides the item tooltip.
    /// </summary>
    private void ResetItemButton()
    {
        UsedItemData = null;
        UsingItemMode = false;
        NBMonSwitchingButton.gameObject.GetComponent<Button>().interactable = true;
        Page_4_Tips.gameObject.SetActive(true);
        ItemTooltipCanvasGroup.alpha = 0;
    }

    /// <summary>
    /// The remove-from-team buttons on the labels are shown only when three things hold: page 5 is
    /// open, it is in team-manage mode, and the active team has more than one member. The last
    /// member therefore can never be moved out, and in every other case all the buttons are hidden.
    /// </summary>
    private void ResetNBMonTransferToStellaTeamManager()
    {
        if (CurrentMenu == Page5CurrentMenu.TeamManage && Pages[(int)page.ProtablePC].activeInHierarchy)
        {
            if (ThisPlayerTeamManager.teamList.Count > 1)
            {
                foreach (GameObject TeamMember in MonsterLabels)
                {
                    TeamMember.GetComponent<OnScreenMonsterLabel>().NBMonTeamRemoveButton.gameObject.SetActive(true);
                }

                return;
            }
        }

        foreach (GameObject TeamMember in MonsterLabels)
        {
            TeamMember.GetComponent<OnScreenMonsterLabel>().NBMonTeamRemoveButton.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Monster Labels Function
    public void UpdateMonsterLabels()
    {
        int i = 0;

        foreach (GameObject monsterLabel in MonsterLabels)
        {
            monsterLabel.gameObject.SetActive(true);

            OnScreenMonsterLabel screenMonsterLabel = monsterLabel.GetComponent<OnScreenMonsterLabel>();
            OnScreenStatusEffect screenStatusEffect = monsterLabel.GetComponent<OnScreenStatusEffect>();

            // Label i shows team member i. With a team of 3 and 6 labels, labels 0 to 2 are filled
            // and labels 3 to 5 end up inactive. Each label is activated first, so a previously
            // hidden label shows again once the team grows.
            if (i < ThisPlayerTeamManager.teamList.Count)
            {
                screenMonsterLabel.UpdateMonsterStatsCanvasBasedOnData(ThisPlayerTeamManager.teamList[i]);
                // The portrait image is optional on a label and is set only when it is present.
                if (screenMonsterLabel.MonsterInUICanvas != null)
                {
                    screenMonsterLabel.MonsterInUICanvas.sprite = NBMonDatabase.FindMonster(ThisPlayerTeamManager.teamList[i].monsterId).monsterSprite;
                }
                screenStatusEffect.UpdateStatusConditionCanvasBasedOnData(ThisPlayerTeamManager.teamList[i]);
            }
            else
            {
                monsterLabel.gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Clicks are ignored while SwitchingMode or UsingItemMode is on, so a panel click during those
    /// flows does not change the selected member. Otherwise the index becomes SelectedNBMon and
    /// pages 1 to 3 are refreshed for it.
    /// </summary>
    public void SelectNBMonButton(int SelectedNBMonIndex)
    {
        if (!SwitchingMode && !UsingItemMode)
        {
            SelectedNBMon = SelectedNBMonIndex;
            MonsterOverview(SelectedNBMon);
            MonsterStatsUI(SelectedNBMon);
            UpdateSkillPageUI(SelectedNBMon);
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 2", Vector3.zero);
        }
    }
    #endregion

    #region Switching The Positions Of NBMon In Team
    /// <summary>
    /// Toggles swap mode and switches the button sprite between WantToSwitchSprite and
    /// CancelSwitchSprite. It does nothing while an item is waiting for a target. Turning swap mode
    /// off also clears ReadyToSwitch, so a half-finished pick is abandoned.
    /// </summary>
    public void WantToSwitchButton()
    {
        if (!UsingItemMode)
        {
            if (SwitchingMode == false)
            {
                SwitchingMode = true;
                NBMonSwitchingButton.GetComponent<Image>().sprite = CancelSwitchSprite;
                SwitchingLog.SetActive(true);
                SwitchtingLogText.text = "Select One NBMon you want to Switch";
            }
            else
            {
                SwitchingMode = false;
                ReadyToSwitch = false;
                NBMonSwitchingButton.GetComponent<Image>().sprite = WantToSwitchSprite;
                SwitchingLog.SetActive(false);
                SwitchtingLogText.text = string.Empty;
            }

            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 2", Vector3.zero);
        }

        Debug.Log(SwitchingMode);
    }

    /// <summary>
    /// Acts only in item mode and outside swap mode. When CheckNBMonCondition reports that the item
    /// would change something, the member is healed, item mode ends and the item is consumed.
    /// Otherwise the tooltip says the item had no effect, and item mode stays on so another panel
    /// can be chosen.
    /// </summary>
    public void WantToUsePotionOnAnNBMon(int SelectedNBMonIndex)
    {
        if (!SwitchingMode && UsingItemMode)
        {
            if (CheckNBMonCondition(SelectedNBMonIndex, UsedItemData))
            {
                RecoverNBMonWithPotion(SelectedNBMonIndex, UsedItemData);
                UsingItemMode = false;
                ItemTooltipCanvasGroup.alpha = 0;
                Page_4_Tips.gameObject.SetActive(true);
                NBMonSwitchingButton.gameObject.GetComponent<Button>().interactable = true;

                // An empty PlayFab entity id is treated as offline play: the local slot quantity
                // is decreased and the item grid is rebuilt at once. With an id, the slot's
                // PlayFab instance id is passed to UseItemOnline along with this manager.
                // UsedItemData is still set at this point; only the mode flag was cleared above.
                if (string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
                {
                    PlayerInventoryData.FindThisItemSlot(UsedItemData.Name, ShownItemType).Quantity--;
                    GenerateItemSlots(ShownItemType);
                }
                else
                {
                    string itemInstanceId = PlayerInventoryData.FindThisItemSlot(UsedItemData.Name, ShownItemType).PlayFabInstance.ItemInstanceId;
                    ThisLoadNewScene_NBMonUICanvas.UseItemOnline(itemInstanceId, this);
                }

                // The labels are refreshed after the stat change so the panels show the new
                // values.
                UpdateMonsterLabels();
                NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 4", Vector3.zero);

                return;
            }
            else
            {
                // The message is rebuilt from the item's own Information text, which replaces the
                // prompt that EnableUseItem appended.
                ItemDescriptionText_Tooltip.text = UsedItemData.Information + "\n\nit has no effect, where you should use " + UsedItemData.Name + " to? Left click into the NBMon Panels. If you want to cancel, press Escape Button [ESC].";
                NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("CancelButton", Vector3.zero);
            }
        }
    }

    /// <summary>
    /// The second click is handled first. When a pick is pending and a different index is clicked,
    /// the two entries trade places. With team [A, B, C], picking 0 stores A; clicking 2 then
    /// writes C into index 0 and A into index 2, and swap mode ends.
    /// </summary>
    public void SelectNBMonToSwitch(int SelectedNBMonIndex)
    {
        if (ReadyToSwitch == true)
        {
            if (SelectedNBMonIndex != NBMonIndexWantToSwitch)
            {
                ThisPlayerTeamManager.teamList[NBMonIndexWantToSwitch] = ThisPlayerTeamManager.teamList[SelectedNBMonIndex];
                ThisPlayerTeamManager.teamList[SelectedNBMonIndex] = TemporaryNBMonDataToSwitch;
                UpdateMonsterLabels();
                TemporaryNBMonDataToSwitch = null;
                ReadyToSwitch = false;
                SwitchingMode = false;
                NBMonSwitchingButton.GetComponent<Image>().sprite = WantToSwitchSprite;
                SwitchingLog.SetActive(false);
                SwitchtingLogText.text = string.Empty;
                NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 2", Vector3.zero);
            }
            else
            {
                // A click on the same index keeps ReadyToSwitch on and only rewrites the prompt,
                // so a following click on another member still completes the swap.
                SwitchtingLogText.text = "You can't switch the same NBMon here!" + $" Switch {ThisPlayerTeamManager.teamList[SelectedNBMonIndex].nickName} with?";
                NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 3", Vector3.zero);
            }
        }

        // This block must come after the one above. A successful swap has just turned
        // SwitchingMode off, and a same-index click leaves ReadyToSwitch on, so this branch runs
        // only on a genuine first click. In the reverse order, each first click would at once be
        // read as a second click on the same member.
        if (SwitchingMode == true && ReadyToSwitch == false)
        {
            TemporaryNBMonDataToSwitch = ThisPlayerTeamManager.teamList[SelectedNBMonIndex];
            NBMonIndexWantToSwitch = SelectedNBMonIndex;
            ReadyToSwitch = true;
            SwitchtingLogText.text = $"You want to switch {ThisPlayerTeamManager.teamList[SelectedNBMonIndex].nickName} with?";
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlaySFX("Button 3", Vector3.zero);
        }
    }

    /// <summary>
    /// Sets only the flag and leaves the button sprite and log prompt that WantToSwitchButton shows
    /// untouched.
    /// </summary>
    public void EnableNBMonSwitching()
    {
        SwitchingMode = true;
    }
    #endregion

    #region Page 1: Monster Overviews

    #region Monster Information, Sprite, and EXP

    /// <summary>
    /// Looks the species up once and fills page 1 from it. In order, it sets the model,
    /// description, species, mutation and gender info, icons, EXP bar and owner data.
    /// </summary>
    public void MonsterOverview(int SelectedNBMonIndex)
    {
        NBMonDatabase.MonsterInfo MonsterInfo = NBMonDatabase.FindMonster(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].monsterId);
        GenerateNBMonMesh(MonsterInfo);
        MonsterInformation(MonsterInfo);
        NBMonBiologicalInformation(SelectedNBMon, MonsterInfo);
        NBMonSprites(MonsterInfo);
        NBmonSetEXPBar(SelectedNBMonIndex);
        Ownership(SelectedNBMonIndex);
    }

    private void GenerateNBMonMesh(NBMonDatabase.MonsterInfo MonsterInfo)
    {
        // The previous model is destroyed before a new one is made, so switching members never
        // stacks models under Model3DTransform.
        if (NBMonMesh != null)
        {
            Destroy(NBMonMesh);
        }

        GameObject MonsterToFindMesh;
        MonsterToFindMesh = MonsterInfo.monsterMesh;
        // The alternative mesh is used whenever it is assigned; otherwise the species' normal mesh
        // is used.
        if (MonsterInfo.monsterMeshForJasonUI != null)
        {
            MonsterToFindMesh = MonsterInfo.monsterMeshForJasonUI;
        }

        NBMonMesh = Instantiate(MonsterToFindMesh, Model3DTransform);
        // The model is reset to the anchor's origin and unit scale so every species sits the same
        // way inside Model3DTransform.
        NBMonMesh.transform.localPosition = new Vector3(0f, 0f, 0f);
        NBMonMesh.transform.localScale = new Vector3(1f, 1f, 1f);
        // The root is moved to layer 19 here, and the loop below does the same for every
        // descendant. GetComponentsInChildren includes the root itself, so the loop covers it as
        // well.
        NBMonMesh.layer = 19;

        // Animation has to run on unscaled time because the canvas sets Time.timeScale to 0 while
        // open. An Animator on the root is preferred; otherwise the first one found in the
        // children is used.
        if (NBMonMesh.GetComponent<Animator>() != null)
        {
            NBMonMesh.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        else
        {
            NBMonMesh.GetComponentInChildren<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        }

        Transform[] Children = NBMonMesh.GetComponentsInChildren<Transform>();
        foreach (Transform Child in Children)
        {
            Child.gameObject.layer = 19;
        }
    }

    private void MonsterInformation(NBMonDatabase.MonsterInfo MonsterInfo)
    {
        // A null species leaves the description blank rather than stale.
        if (MonsterInfo != null)
        {
            MonsterInformationsText.text = MonsterInfo.monsterDescription;
        }
        else
        {
            MonsterInformationsText.text = string.Empty;
        }
    }

    private void NBMonBiologicalInformation(int SelectedNBMonIndex, NBMonDatabase.MonsterInfo MonsterInfo)
    {
        if (MonsterInfo != null)
        {
            SpeciesText.text = MonsterInfo.monsterName;
        }

        if (ThisPlayerTeamManager.teamList[SelectedNBMonIndex].MutationAcquired == true)
        {
            Mutation_Content.text = "Yes";
        }
        else
        {
            Mutation_Content.text = "No";
        }

        // Every gender value other than Male falls through to the female sprite with a red tint.
        if (ThisPlayerTeamManager.teamList[SelectedNBMonIndex].gender == NBMonProperties.Gender.Male)
        {
            GenderImage.sprite = MaleSprite;
            GenderImage.color = Color.blue;
        }
        else
        {
            GenderImage.sprite = FemaleSprite;
            GenderImage.color = Color.red;
        }
    }

    private void NBMonSprites(NBMonDatabase.MonsterInfo MonsterInfo)
    {
        MonsterIcon.sprite = MonsterInfo.monsterSprite;
        // Element slots 0 and 1 of the species are mapped to icons by GetElementalImage, so the
        // species needs at least two entries in elements.
        Monster_Element_1_Icon.sprite = GetElementalImage(MonsterInfo, 0);
        Monster_Element_2_Icon.sprite = GetElementalImage(MonsterInfo, 1);
        // The mutation icon is blanked only for unmutated members. For mutated members this method
        // leaves the icon's current sprite in place.
        if (ThisPlayerTeamManager.teamList[SelectedNBMon].MutationAcquired == false)
        {
            Monster_Mutation_Element_Icon.sprite = TransparentSprite;
        }
    }

    private void NBmonSetEXPBar(int SelectedNBMonIndex)
    {
        NBMonEXPCard_InThisCanvas.InsertEXPValues(ThisPlayerTeamManager.teamList[SelectedNBMonIndex]);
    }

    private void Ownership(int SelectedNBMonIndex)
    {
        OwnerName.text = ThisPlayerTeamManager.teamList[SelectedNBMonIndex].owner;
        MonsterID.text = ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueId;
        // The tier shown as the tag comes from the species record, not from the member's save
        // data.
        MonsterTag.text = NBMonDatabase.FindMonster(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].monsterId).Tier.ToString();
    }
    #endregion
    #endregion

    #region Page 2: Monster Stats

    /// <summary>
    /// Page 2 has two parts: the seven-row stat columns and the passive cards.
    /// </summary>
    public void MonsterStatsUI(int SelectedNBMonIndex)
    {
        InsertStats(SelectedNBMonIndex);
        InsertPassives(SelectedNBMonIndex);
    }

    #region Stats
    private void InsertStats(int SelectedNBMonIndex)
    {
        UpdateStatsUI(SelectedNBMonIndex);
    }
    #endregion

    #region Passives

    /// <summary>
    /// Uses the same fill-or-hide pattern as the labels. Card i shows passive i by name with a
    /// transparent icon, and cards beyond passiveList.Count are hidden.
    /// </summary>
    private void InsertPassives(int SelectedNBMonIndex)
    {
        int i = 0;

        foreach (PassiveGroup_NBMonUICanvas Passive in PassiveCardObjects)
        {
            Passive.gameObject.SetActive(true);

            if (i < ThisPlayerTeamManager.teamList[SelectedNBMonIndex].passiveList.Count)
            {
                Passive.PassiveName.text = ThisPlayerTeamManager.teamList[SelectedNBMonIndex].passiveList[i];
                Passive.PassiveImage.sprite = TransparentSprite;
            }
            else
            {
                Passive.gameObject.SetActive(false);
            }
            i++;
        }
    }

    internal void InsertPassiveSkillTooltip(PassiveDatabase.PassiveInfo PassiveInfo)
    {
        // Shows the passive tooltip and hides the page tips in its place. OnExitPassiveSkill
        // undoes the same four changes.
        PassiveTooltipObject.alpha = 1;
        Page_2_Tips.gameObject.SetActive(false);
        SelectedPassiveName.text = PassiveInfo.name;
        SelectedPassiveDescription.text = PassiveInfo.description;
        SelectedPassiveIcon.sprite = TransparentSprite;
    }

    internal void OnExitPassiveSkill(PassiveDatabase.PassiveInfo PassiveInfo)
    {
        PassiveTooltipObject.alpha = 0;
        Page_2_Tips.gameObject.SetActive(true);
        SelectedPassiveName.text = string.Empty;
        SelectedPassiveDescription.text = string.Empty;
        SelectedPassiveIcon.sprite = TransparentSprite;
    }

    #endregion

    #endregion

    #region Page 3: Monster Skills

    /// <summary>
    /// The steps run in this order: title, equipped slots, available slots, then highlights. The
    /// highlight pass compares the SkillName values that the two generate steps have just written.
    /// </summary>
    public void UpdateSkillPageUI(int SelectedNBMonIndex)
    {
        TitleText.text = ThisPlayerTeamManager.teamList[SelectedNBMonIndex].nickName + "'s Skills";
        GenerateEquippedSkills(SelectedNBMonIndex);
        GenerateAvailableSkills(SelectedNBMonIndex);
        CheckIfSkillsAreEquipped(SelectedNBMonIndex);
    }

    // Equipped Skills
    private void GenerateEquippedSkills(int SelectedNBMonIndex)
    {
        // Each slot is first reset to the empty look with a blank SkillName, so a member with
        // fewer equipped skills than the previous one leaves no leftovers. Slots at or past
        // skillList.Count stay empty but visible.
        int i = 0;
        foreach (GameObject equippedSkills in EquippedSkills)
        {
            equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().SkillIcon.color = DefaultEquippedSkillsComponents.SkillIcon.color;
            equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().EmptyString.SetActive(true);
            equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().DetailSkillObject.SetActive(false);
            equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = string.Empty;
            equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(true);

            if (i < ThisPlayerTeamManager.teamList[SelectedNBMonIndex].skillList.Count)
            {
                equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().SkillIcon.sprite = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].skillList[i]).skillImage;
                equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].skillList[i]).skillName;
                equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().DetailSkillObject.SetActive(true);
                equippedSkills.GetComponent<NBMonUI_Canvas_EquippedSkillsUI>().EmptyString.SetActive(false);

                equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillNameText.text = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].skillList[i]).skillName;
                equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillCost.text = SkillsDataBase.FindSkill(equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).energyRequired.ToString();

                // Power shows attack when it is non-zero, otherwise specialAttack when that is
                // non-zero. A skill with neither hides the power icon. For attack 0 and special
                // attack 40, the text reads 40.
                if (SkillsDataBase.FindSkill(equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack != 0)
                {
                    equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack.ToString();
                }
                else if (SkillsDataBase.FindSkill(equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack != 0)
                {
                    equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack.ToString();
                }
                else
                {
                    equippedSkills.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(false);
                }
            }
            i++;
        }
    }

    private void GenerateAvailableSkills(int SelectedNBMonIndex)
    {
        // Base skills come from the species record and inherited ones from the member's
        // uniqueSkillList. The base pass must run first, because the inherited pass checks the
        // names just written into the base slots.
        NBMonDatabase.MonsterInfo MonsterInfo = NBMonDatabase.FindMonster(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].monsterId);
        GenerateSkillsFromDatabase(MonsterInfo);
        GenerateSkillsFromInheritedSkills(SelectedNBMonIndex);
    }

    private void GenerateSkillsFromDatabase(NBMonDatabase.MonsterInfo monsterInfo)
    {
        int i = 0;

        foreach (GameObject AvailableSkill in AvailableSkills)
        {
            AvailableSkill.gameObject.SetActive(true);
            AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = string.Empty;
            AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(true);

            // Only the first entry of baseSkillAndPassive is read. Slots past its allBaseSkill
            // count are hidden rather than left empty.
            if (i < monsterInfo.baseSkillAndPassive[0].allBaseSkill.Count)
            {
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillIcon_NonEquipped.sprite = SkillsDataBase.FindSkill(monsterInfo.baseSkillAndPassive[0].allBaseSkill[i]).skillImage;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = SkillsDataBase.FindSkill(monsterInfo.baseSkillAndPassive[0].allBaseSkill[i]).skillName;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillNameText.text = SkillsDataBase.FindSkill(monsterInfo.baseSkillAndPassive[0].allBaseSkill[i]).skillName;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillCost.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).energyRequired.ToString();

                if (SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack != 0)
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack.ToString();
                }
                else if (SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack != 0)
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack.ToString();
                }
                else
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(false);
                }

            }
            else
            {
                AvailableSkill.gameObject.SetActive(false);
            }
            i++;
        }
    }

    /// <summary>
    /// Fills the inherited slots the same way as the base ones. It then hides any inherited slot
    /// whose skill already appears on a base slot, so the same skill is not listed twice.
    /// </summary>
    private void GenerateSkillsFromInheritedSkills(int SelectedNBMonIndex)
    {
        int i = 0;

        foreach (GameObject AvailableSkill in AvailableSkills_InheritedOne)
        {
            AvailableSkill.gameObject.SetActive(true);
            AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = string.Empty;
            AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(true);

            if (i < ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList.Count)
            {
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillIcon_NonEquipped.sprite = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList[i]).skillImage;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList[i]).skillName;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillNameText.text = SkillsDataBase.FindSkill(ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList[i]).skillName;
                AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillCost.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).energyRequired.ToString();

                if (SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack != 0)
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).attack.ToString();
                }
                else if (SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack != 0)
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillPower.text = SkillsDataBase.FindSkill(AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName).specialAttack.ToString();
                }
                else
                {
                    AvailableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().PowerIcon.gameObject.SetActive(false);
                }
            }
            else
            {
                AvailableSkill.gameObject.SetActive(false);
            }

            // For inherited index i, every base slot's name is compared with uniqueSkillList[i],
            // and one match is enough to hide this inherited slot.
            foreach (GameObject UsableSkill in AvailableSkills)
            {
                if (i < ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList.Count)
                {
                    if (UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName == ThisPlayerTeamManager.teamList[SelectedNBMonIndex].uniqueSkillList[i])
                    {
                        AvailableSkill.gameObject.SetActive(false);
                    }
                }
            }
            i++;
        }
    }

    /// <summary>
    /// Clears every highlight, then lights the available slots whose names match an equipped slot.
    /// Empty equipped slots carry an empty SkillName, which matches only available slots past their
    /// list's count. Those slots are all hidden, so nothing visible is lit by an empty slot.
    /// </summary>
    private void CheckIfSkillsAreEquipped(int SelectedNBMonIndex)
    {
        foreach (GameObject UsableSkill in AvailableSkills)
        {
            UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(false);
        }

        foreach (GameObject UsableSkill2 in AvailableSkills_InheritedOne)
        {
            UsableSkill2.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(false);
        }

        foreach (GameObject EquippedSkill in EquippedSkills)
        {
            CheckIfTheEquippedSkillIsActive(EquippedSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName);
        }
    }

    /// <summary>
    /// Matching is exact string equality against both the base and the inherited lists, and every
    /// matching slot is lit, not just the first.
    /// </summary>
    public void CheckIfTheEquippedSkillIsActive(string EquippedSkillName)
    {
        foreach (GameObject UsableSkill in AvailableSkills)
        {
            if (UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName == EquippedSkillName)
            {
                UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(true);
            }
        }

        foreach (GameObject UsableSkill2 in AvailableSkills_InheritedOne)
        {
            if (UsableSkill2.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName == EquippedSkillName)
            {
                UsableSkill2.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mirrors CheckIfTheEquippedSkillIsActive, turning the highlight off on every matching slot in
    /// both lists.
    /// </summary>
    internal void CheckIfTheEquippedSkillIsRemoved(string RemovedSkillName)
    {

        foreach (GameObject UsableSkill in AvailableSkills)
        {
            if (UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName == RemovedSkillName)
            {
                UsableSkill.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(false);
            }
        }

        foreach (GameObject UsableSkill2 in AvailableSkills_InheritedOne)
        {
            if (UsableSkill2.GetComponent<NBMonUI_Canvas_SkillSlots>().SkillName == RemovedSkillName)
            {
                UsableSkill2.GetComponent<NBMonUI_Canvas_SkillSlots>().EquippedHighlightImage.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the shared skill tooltip from the skill record. Damage skills show attack for the
    /// NormalAttack technique and specialAttack for any other technique. Every other action type
    /// blanks the power text and hides the effect row.
    /// </summary>
    internal void UpdateSkillTooltip(string SkillName)
    {
        SkillTooltipCanvasGroup.alpha = 1;
        Page_3_Tips.gameObject.SetActive(false);
        SkillsDataBase.SkillInfo selectedData = SkillsDataBase.FindSkill(SkillName);
        SkillToolTipManager.Skill_Name.text = selectedData.skillName;
        SkillToolTipManager.Skill_Cost.text = selectedData.energyRequired.ToString();
        SkillToolTipManager.Skill_ToolTip.text = selectedData.skillDescription;
        SkillToolTipManager.Skill_Icon.sprite = selectedData.skillImage;
        SkillToolTipManager.Effect.gameObject.SetActive(true);

        if (selectedData.actionType == SkillsDataBase.ActionType.Damage)
        {
            if (selectedData.techniqueType == SkillsDataBase.TechniqueType.NormalAttack)
            {
                SkillToolTipManager.Skill_PowHit.text = selectedData.attack.ToString();
            }
            else
            {
                SkillToolTipManager.Skill_PowHit.text = selectedData.specialAttack.ToString();
            }
        }
        else
        {
            SkillToolTipManager.Skill_PowHit.text = string.Empty;
            SkillToolTipManager.Effect.gameObject.SetActive(false);
        }

        // The element icon uses the same mapping as the monster element icons.
        SkillToolTipManager.Element_1.sprite = GetElementalImageFromSkill(selectedData.skillElement);
    }
    #endregion

    #region Page 4: Player Item Inventory
    public void ItemTypeButtons(string Type)
    {
        // The string from the tab button is matched against the enum names. An unrecognised string
        // keeps the Consumable default, so that tab opens.
        CurrentShownItemType itemType = CurrentShownItemType.Consumable;

        if (Type == CurrentShownItemType.Consumable.ToString())
        {
            itemType = CurrentShownItemType.Consumable;
        }
        if (Type == CurrentShownItemType.Capture.ToString())
        {
            itemType = CurrentShownItemType.Capture;
        }
        if (Type == CurrentShownItemType.KeyItem.ToString())
        {
            itemType = CurrentShownItemType.KeyItem;
        }
        if (Type == CurrentShownItemType.Artifacts.ToString())
        {
            itemType = CurrentShownItemType.Artifacts;
        }

        ShownItemType = itemType;
        GenerateItemSlots(ShownItemType);
    }

    public void GenerateItem()
    {
        GenerateItemSlots(CurrentShownItemType.Consumable);
    }

    public void GenerateItemSlots(CurrentShownItemType Type)
    {
        // Picks the inventory list from ShownItemType, destroys the old slot objects, and creates
        // one slot per entry with a non-zero quantity, so used-up items drop out of the grid.
        // Artifact entries are resolved with FindArtifactFromDataBase and all others with
        // FindItemFromDataBase.
        List<PlayerItemSlotsData> ChosenItemSlots = PlayerInventoryData.ItemSlots;
        if (ShownItemType == CurrentShownItemType.Consumable)
        {
            ChosenItemSlots = PlayerInventoryData.ItemSlots;
        }

        if (ShownItemType == CurrentShownItemType.Capture)
        {
            ChosenItemSlots = PlayerInventoryData.CaptureItemSlots;
        }

        if (ShownItemType == CurrentShownItemType.KeyItem)
        {
            ChosenItemSlots = PlayerInventoryData.KeyItemSlots;
        }

        if (ShownItemType == CurrentShownItemType.Artifacts)
        {
            ChosenItemSlots = PlayerInventoryData.ArtifactSlots;
            // Artifact power is zeroed before the artifact slots are created and handed this
            // manager.
            ThisPlayerManagerPrefab.playerArtifactPower = 0;
        }

        foreach (var ItemSlot in ItemSlots)
        {
            Destroy(ItemSlot);
        }
        // Clearing after the destroy loop stops ItemSlots from holding destroyed objects that
        // keyboard navigation would later step onto.
        ItemSlots.Clear();

        foreach (var ItemSlot in ChosenItemSlots)
        {
            if (ItemSlot.Quantity != 0)
            {
                GameObject ItemSlotGenerated = Instantiate(ItemSlotPrefab, ItemSlotParent.transform);
                if (ShownItemType != CurrentShownItemType.Artifacts)
                {
                    ItemSlotGenerated.GetComponent<NBMonUI_Canvas_ItemSlotUI>().InsertItemData(ItemSlot, ItemDatabase.FindItemFromDataBase(ItemSlot.ItemName), this);
                }
                else
                {
                    ItemSlotGenerated.GetComponent<NBMonUI_Canvas_ItemSlotUI>().InsertItemData(ItemSlot, ItemDatabase.FindArtifactFromDataBase(ItemSlot.ItemName), this);
                }
                ItemSlots.Add(ItemSlotGenerated);
            }
        }

        // The two currency texts are refreshed on every rebuild, including after an offline item
        // use.
        NBCTokenText.text = PlayerInventoryData.REC.ToString();
        RealmShardsText.text = PlayerInventoryData.RES.ToString();
    }

    public void EnableUseItem(Items UsedItem)
    {
        // Only the first call takes effect. While one item waits for a target, later calls are
        // ignored until ResetItemButton or a successful use clears the mode.
        if (UsingItemMode == false)
        {
            UsingItemMode = true;
            UsedItemData = UsedItem;
            ItemDescriptionText_Tooltip.text = ItemDescriptionText_Tooltip.text + "\n\nWhich NBMon you want to use " + UsedItem.Name + " to? Left click into the NBMon Panels. If you want to cancel, press Escape Button [ESC].";
            // The swap button is disabled so swap mode cannot start while an item waits for a
            // target.
            NBMonSwitchingButton.gameObject.GetComponent<Button>().interactable = false;
        }
    }

    public void OnEquipArtifact(Items EquippedArtifact, NBMonUI_Canvas_ItemSlotUI ArtifactItemSlot)
    {
        // Artifacts share a power budget of 5. With 3 points used, a tier B artifact (3) would
        // make 6, so it is refused and the tooltip reports the budget as full. A tier C artifact
        // (2) makes exactly 5, so it is accepted and its name is added to playerArtifacts.
        int ThisArtifactPowerValue = ArtifactPowerCalculation(EquippedArtifact);

        if (ThisPlayerManagerPrefab.playerArtifactPower + ThisArtifactPowerValue > 5)
        {
            ItemDescriptionText_Tooltip.text = ArtifactItemSlot.Description + "\n\nArtifact Tier: " + EquippedArtifact.ArtifactTier.ToString() + "\n" +
                        "Current Artifact Power Slot: " + (ThisPlayerManagerPrefab.playerArtifactPower).ToString() + "/5";
            ItemDescriptionText_Tooltip.text += "\n\nYour Artifact Power can't hold this much anymore!";
        }
        else
        {
            ThisPlayerManagerPrefab.playerArtifacts.Add(EquippedArtifact.Name);
            ThisPlayerManagerPrefab.playerArtifactPower += ThisArtifactPowerValue;

            ArtifactItemSlot.EquipArtifactFunction(false);

            ItemDescriptionText_Tooltip.text = ArtifactItemSlot.Description + "\n\nArtifact Tier: " + EquippedArtifact.ArtifactTier.ToString() + "\n" +
                        "Current Artifact Power Slot: " + (ThisPlayerManagerPrefab.playerArtifactPower).ToString() + "/5";
            ItemDescriptionText_Tooltip.text += "\n\nEquipping Successful!";
        }
    }

    public void OnUnequipArtifact(Items EquippedArtifact, NBMonUI_Canvas_ItemSlotUI ArtifactItemSlot)
    {
        // Acts only when the name is listed. List.Remove drops the first matching entry, and the
        // tier's power is given back to the budget.
        int ThisArtifactPowerValue = ArtifactPowerCalculation(EquippedArtifact);
        if (ThisPlayerManagerPrefab.playerArtifacts.Contains(EquippedArtifact.Name))
        {
            ThisPlayerManagerPrefab.playerArtifacts.Remove(EquippedArtifact.Name);
            ThisPlayerManagerPrefab.playerArtifactPower -= ThisArtifactPowerValue;

            ArtifactItemSlot.EquipArtifactFunction(true);
            ItemDescriptionText_Tooltip.text = ArtifactItemSlot.Description + "\n\nArtifact Tier: " + EquippedArtifact.ArtifactTier.ToString() + "\n" +
                        "Current Artifact Power Slot: " + (ThisPlayerManagerPrefab.playerArtifactPower).ToString() + "/5";
            ItemDescriptionText_Tooltip.text += "\n\nUnequipping Successful!";
        }
    }

    public int ArtifactPowerCalculation(Items EquippedArtifact)
    {
        // Maps tier to power: E and D cost 1, C costs 2, B 3, A 4 and S 5. Any other tier value
        // costs 0 and so always fits the budget.
        if (EquippedArtifact.ArtifactTier == ArtifactTier.E || EquippedArtifact.ArtifactTier == ArtifactTier.D)
        {
            return 1;
        }
        else if (EquippedArtifact.ArtifactTier == ArtifactTier.C)
        {
            return 2;
        }
        else if (EquippedArtifact.ArtifactTier == ArtifactTier.B)
        {
            return 3;
        }
        else if (EquippedArtifact.ArtifactTier == ArtifactTier.A)
        {
            return 4;
        }
        else if (EquippedArtifact.ArtifactTier == ArtifactTier.S)
        {
            return 5;
        }
        else
        {
            return 0;
        }
    }

    private bool CheckNBMonCondition(int SelectedNBMonIndex, Items UsedItemData)
    {
        // Works out whether the item would change anything. The percentage parts use integer
        // division before FloorToInt. For example, maxHp 135 at 20 percent gives 2700 / 100 = 27,
        // and 133 at 15 percent gives 1995 / 100 = 19.
        int FlatHPRecovery = UsedItemData.HPRecovery;
        int PercentageHPRecover = UsedItemData.HPRecovery_Percentage;
        int FlatEnergyRecovery = UsedItemData.EnergyRecover;
        int PercentageEnergyRecover = UsedItemData.EnergyRecover_Percentage;

        NBMonDataSave NBMonInTeam = ThisPlayerTeamManager.teamList[SelectedNBMonIndex];

        int HPRecoveryPercentage = Mathf.FloorToInt(NBMonInTeam.maxHp * PercentageHPRecover / 100);
        int EnergyRecoveryPercentage = Mathf.FloorToInt(NBMonInTeam.maxEnergy * PercentageEnergyRecover / 100);

        int OverallHPRecoveryValue = FlatHPRecovery + HPRecoveryPercentage;
        int OverallEnergyRecoveryValue = FlatEnergyRecovery + EnergyRecoveryPercentage;

        //logic whether the monster is able to be recovered or not
        if (OverallHPRecoveryValue > 0 && OverallEnergyRecoveryValue == 0)//when there is only a heal but there is no energy recovery
        {
            // An HP-only item is refused at full HP and an energy-only item at full energy. An
            // item with both is refused only when both are full.
            if (NBMonInTeam.hp == NBMonInTeam.maxHp)
            {
                return false;
            }
        }

        if (OverallHPRecoveryValue == 0 && OverallEnergyRecoveryValue > 0)//when there is only an energy recovery but there is no heal
        {
            if (NBMonInTeam.energy == NBMonInTeam.maxEnergy)
            {
                return false;
            }
        }

        if (OverallHPRecoveryValue > 0 && OverallEnergyRecoveryValue > 0)//when there are both a heal and an energy recovery
        {
            if (NBMonInTeam.hp == NBMonInTeam.maxHp)
            {
                if (NBMonInTeam.energy == NBMonInTeam.maxEnergy)
                {
                    return false;
                }
            }
        }

        // An item whose two recovery totals are both zero, including one that only lists status
        // effects to remove, passes every check and is always accepted.
        return true;
    }

    private void RecoverNBMonWithPotion(int SelectedNBMonIndex, Items UsedItemData)
    {
        // Repeats the totals that CheckNBMonCondition computes and applies them through
        // StatsValueChange, then removes the item's listed status effects. The two calculations
        // have to stay identical, or the check and the effect will disagree.
        int FlatHPRecovery = UsedItemData.HPRecovery;
        int PercentageHPRecover = UsedItemData.HPRecovery_Percentage;
        int FlatEnergyRecovery = UsedItemData.EnergyRecover;
        int PercentageEnergyRecover = UsedItemData.EnergyRecover_Percentage;

        NBMonDataSave NBMonInTeam = ThisPlayerTeamManager.teamList[SelectedNBMonIndex];

        int HPRecoveryPercentage = Mathf.FloorToInt(NBMonInTeam.maxHp * PercentageHPRecover / 100);
        int EnergyRecoveryPercentage = Mathf.FloorToInt(NBMonInTeam.maxEnergy * PercentageEnergyRecover / 100);

        int OverallHPRecoveryValue = FlatHPRecovery + HPRecoveryPercentage;
        int OverallEnergyRecoveryValue = FlatEnergyRecovery + EnergyRecoveryPercentage;

        NBMonInTeam.StatsValueChange(NBMonProperties.StatsType.Hp, OverallHPRecoveryValue);
        NBMonInTeam.StatsValueChange(NBMonProperties.StatsType.Energy, OverallEnergyRecoveryValue);
        RemoveStatusEffect(NBMonInTeam, UsedItemData.RemovesStatusEffects);
    }

    public void RemoveStatusEffect(NBMonDataSave ThisMonster, List<NBMonProperties.StatusEffectInfo> statusEffectInfoList)
    {
        // Each listed effect removes all matching entries, duplicates included. The inner loop
        // runs backwards so that RemoveAt never shifts an unchecked entry into an index already
        // passed.
        foreach (NBMonProperties.StatusEffectInfo RemovedStatusEffect in statusEffectInfoList)
        {
            for (int i = ThisMonster.statusEffectList.Count - 1; i >= 0; i--)
            {
                if (RemovedStatusEffect.statusEffect == ThisMonster.statusEffectList[i].statusEffect)
                {
                    ThisMonster.statusEffectList.RemoveAt(i);
                }
            }
        }
        // RefreshStatusEffectList runs once, after all removals.
        ThisMonster.RefreshStatusEffectList();
    }
    #endregion

    #region Page 5: Stella's PC

    public void StellaPCMenuButton(string Type)
    {
        // Uses the same name matching as ItemTypeButtons; an unknown string falls back to
        // TeamManage.
        Page5CurrentMenu menuType = Page5CurrentMenu.TeamManage;

        if (Type == Page5CurrentMenu.TeamManage.ToString())
        {
            menuType = Page5CurrentMenu.TeamManage;
        }
        if (Type == Page5CurrentMenu.NBMonLog.ToString())
        {
            menuType = Page5CurrentMenu.NBMonLog;
        }

        CurrentMenu = menuType;
        GenerateStellaNBMonSlots(CurrentMenu);
    }

    public void GenerateStellaNBMonSlots()
    {
        // Always rebuilds in team-manage mode, whatever CurrentMenu holds.
        GenerateStellaNBMonSlots(Page5CurrentMenu.TeamManage);
    }

    public void SwitchStellaPC(int CurrentTeam)
    {
        // 0 selects the local stored list and 1 the blockchain stored list, following the enum
        // order. The current menu mode is kept.
        CurrentLookingTeam = (Page5CurrentTeam)CurrentTeam;
        GenerateStellaNBMonSlots(CurrentMenu);
    }

    private void GenerateStellaNBMonSlots(Page5CurrentMenu MenuType)
    {
        // Team-manage mode destroys the old slots and creates one per member of the list that
        // CurrentLookingTeam names.
        if (MenuType == Page5CurrentMenu.TeamManage)
        {
            foreach (var StellaNBMonSlot in Stella_NBMonSlots)
            {
                Destroy(StellaNBMonSlot);
            }

            if (CurrentLookingTeam == Page5CurrentTeam.StellaTeam)
            {
                foreach (var NBMonInPossession in ThisPlayerStellaPCTeamManager.teamList)
                {
                    // Each slot's sprite comes from the species record of that stored member.
                    Sprite NBMonSprite = NBMonDatabase.FindMonster(NBMonInPossession.monsterId).monsterSprite;
                    GameObject NBMonSlotGenerated = Instantiate(Stella_NBMonSlot_Prefab, Stella_NBMonSlot_Parent);

                    NBMonSlotGenerated.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().InsertNBMonData(this, NBMonSprite, NBMonInPossession);
                    Stella_NBMonSlots.Add(NBMonSlotGenerated);
                }
            }

            if (CurrentLookingTeam == Page5CurrentTeam.BlockchainTeam)
            {
                foreach (var NBMonInOnlinePossession in ThisPlayerBlockChainPCTeamManager.teamList)
                {
                    Sprite NBMonSprite = NBMonDatabase.FindMonster(NBMonInOnlinePossession.monsterId).monsterSprite;
                    GameObject NBMonSlotGenerated = Instantiate(Stella_NBMonSlot_Prefab, Stella_NBMonSlot_Parent);

                    NBMonSlotGenerated.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().InsertNBMonData(this, NBMonSprite, NBMonInOnlinePossession);
                    Stella_NBMonSlots.Add(NBMonSlotGenerated);
                }
            }
        }

        // The log mode only destroys the existing slots and builds none.
        if (MenuType == Page5CurrentMenu.NBMonLog)
        {
            foreach (var StellaNBMonSlot in Stella_NBMonSlots)
            {
                Destroy(StellaNBMonSlot);
            }
        }
    }

    public void RemoveNBMonFromTeam(int NBMonIndexLocation)
    {
        // The member is routed by uniqueId: ids containing Demo or Wild go to the local stored
        // list, and all others go to the blockchain list. It is added there before it is removed
        // from the active team. Then the labels, the page-5 slots and every mode are refreshed.
        var NBMonRemoved = ThisPlayerTeamManager.teamList[NBMonIndexLocation];

        if (NBMonRemoved.uniqueId.Contains("Demo") || NBMonRemoved.uniqueId.Contains("Wild"))
        {
            ThisPlayerStellaPCTeamManager.teamList.Add(NBMonRemoved); // it will be added to the local storage
        }
        else
        {
            ThisPlayerBlockChainPCTeamManager.teamList.Add(NBMonRemoved); // it will be added to the Blockchain storage
        }
        ThisPlayerTeamManager.teamList.Remove(NBMonRemoved);


        UpdateMonsterLabels();
        GenerateStellaNBMonSlots();
        ResetStuffs();
    }
    #endregion

    #region Open and Close Functions

    /// <summary>
    /// Open NBMon Canvas
    /// </summary>
    public void OpenNBMonUICanvas_Object()
    {
        // The refresh order matters. The canvas is activated and index 0 selected before pages 1
        // to 3 read teamList[0]. Then the items and page 5 are built, all modes are reset and the
        // cursor is freed, and time is paused last.
        NBMonUICanvas_Object.gameObject.SetActive(true);
        SelectedNBMon = 0;
        UpdateMonsterLabels();
        OpenFirstPage();
        MonsterOverview(SelectedNBMon);
        MonsterStatsUI(SelectedNBMon);
        UpdateSkillPageUI(SelectedNBMon);
        GenerateItem();
        GenerateStellaNBMonSlots(Page5CurrentMenu.TeamManage);
        ResetStuffs();
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        // With the time scale at 0, the model's animator relies on unscaled time; CloseCanvas sets
        // the scale back to 1.
        Time.timeScale = 0;
    }

    #region Pages and Buttons
    public void OpenPage(int PageNumber)
    {
        // Records the page in currentPage for keyboard navigation, shows only that page and parks
        // FocusTab under the matching page button. The ResetStuffs call at the end cancels any
        // pending swap, item target or release.
        currentPage = (page)PageNumber;
        for (int i = 0; i < Pages.Count; i++)
        {
            if (i == PageNumber)
            {
                Pages[i].gameObject.SetActive(true);
                if (FocusTab != null)
                {
                    // Assigning transform.parent keeps the world position, so the local x and z
                    // are zeroed afterwards. This centres the tab on the new button while keeping
                    // its local y.
                    FocusTab.transform.parent = PageButtons[i].transform;
                    FocusTab.transform.localPosition = new Vector3(0, FocusTab.transform.localPosition.y, 0);
                }
            }
            else
            {
                Pages[i].gameObject.SetActive(false);
            }
        }

        ResetStuffs();
    }

    public void OpenFirstPage()
    {
        // Shows page 0 only. Unlike OpenPage, it neither updates currentPage nor moves FocusTab.
        int PageNumber = 0;
        for (int i = 0; i < Pages.Count; i++)
        {
            if (i == PageNumber)
            {
                Pages[i].gameObject.SetActive(true);
            }
            else
            {
                Pages[i].gameObject.SetActive(false);
            }
        }

        ResetStuffs();
    }

    #endregion


    public void ResetStuffs()
    {
        // Cancels swap mode, item-target mode and the release panel, and recomputes the
        // remove-from-team buttons. It is called on open, on every page change and after each move
        // or release.
        ResetSwitchButton();
        ResetItemButton();
        ResetNBMonTransferToStellaTeamManager();
        ResetReleasedNBMonFunction();
    }

    public void ReleaseNBMon()
    {

        // The pending member is removed before ResetStuffs, because the reset sets
        // ReleasedNBMonData to null. The page-5 slots are then rebuilt in team-manage mode.
        ThisPlayerStellaPCTeamManager.teamList.Remove(ReleasedNBMonData);
        ResetStuffs();
        GenerateStellaNBMonSlots();
    }

    private void ResetReleasedNBMonFunction()
    {
        Page_5_NBMonReleaseObject.gameObject.SetActive(false);
        ReleasedNBMonData = null;
        Page_5_Tips.gameObject.SetActive(true);
    }
    #endregion

    #region TempTeam

    public void UpdateStatsUI(int SelectedNBMon)
    {
        // Writes three seven-row columns in this order: max HP, max energy, speed, attack, special
        // attack, defense, special defense. The base column shows max HP, not current HP.
        NBMonDataSave NBMonInTeam = ThisPlayerTeamManager.teamList[SelectedNBMon];

        int TransferFinalHPValue = NBMonInTeam.maxHp;
        int TransferFinalEnergyValue = NBMonInTeam.maxEnergy;
        int TransferFinalSpeedValue = NBMonInTeam.speed;
        int TransferFinalAttackValue = NBMonInTeam.attack;
        int TransferFinalSpecialAttackValue = NBMonInTeam.specialAttack;
        int TransferFinalDefenseValue = NBMonInTeam.defense;
        int TransferFinalSpecialDefenseValue = NBMonInTeam.specialDefense;

        int MaxHpPotential = NBMonInTeam.maxHpPotential;
        int MaxEnergyPotential = NBMonInTeam.maxEnergyPotential;
        int SpeedPotential = NBMonInTeam.speedPotential;
        int AttackPotential = NBMonInTeam.attackPotential;
        int SpecialAttackPotential = NBMonInTeam.specialAttackPotential;
        int DefensePotential = NBMonInTeam.defensePotential;
        int SpecialDefensePotential = NBMonInTeam.specialDefensePotential;

        int MaxHpEffort = NBMonInTeam.maxHpEffort;
        int MaxEnergyEffort = NBMonInTeam.maxEnergyEffort;
        int SpeedEffort = NBMonInTeam.speedEffort;
        int AttackEffort = NBMonInTeam.attackEffort;
        int SpecialAttackEffort = NBMonInTeam.specialAttackEffort;
        int DefenseEffort = NBMonInTeam.defenseEffort;
        int SpecialDefenseEffort = NBMonInTeam.specialDefenseEffort;

        MonsterNameText.text = NBMonInTeam.nickName + "'s Stats";
        BaseStats.text = TransferFinalHPValue + "\n" + TransferFinalEnergyValue + "\n" + TransferFinalSpeedValue + "\n" + TransferFinalAttackValue + "\n" + TransferFinalSpecialAttackValue + "\n" + TransferFinalDefenseValue +
            "\n" + TransferFinalSpecialDefenseValue;

        PotentialStats.text = MaxHpPotential + "\n" + MaxEnergyPotential + "\n" + SpeedPotential + "\n" + AttackPotential + "\n" + SpecialAttackPotential + "\n" +
                DefensePotential + "\n" + SpecialDefensePotential;
        EffortStats.text = MaxHpEffort + "\n" + MaxEnergyEffort + "\n" + SpeedEffort + "\n" + AttackEffort + "\n" + SpecialAttackEffort + "\n" +
                DefenseEffort + "\n" + SpecialDefenseEffort;
    }

    public Sprite GetElementalImage(NBMonDatabase.MonsterInfo MonsterDataBase, int SelectedElement)
    {
        // Maps element slot SelectedElement of the species to its icon. An index outside elements
        // throws, and unmapped element values fall back to the Null icon.
        switch (MonsterDataBase.elements[SelectedElement])
        {
            case ElementDatabase.Elements.Normal:
                return ElementSpritesDatabase.Normal;
            case ElementDatabase.Elements.Water:
                return ElementSpritesDatabase.Water;
            case ElementDatabase.Elements.Fire:
                return ElementSpritesDatabase.Fire;
            case ElementDatabase.Elements.Nature:
                return ElementSpritesDatabase.Nature;
            case ElementDatabase.Elements.Brawler:
                return ElementSpritesDatabase.Brawler;
            case ElementDatabase.Elements.Wind:
                return ElementSpritesDatabase.Wind;
            case ElementDatabase.Elements.Electric:
                return ElementSpritesDatabase.Electric;
            case ElementDatabase.Elements.Toxic:
                return ElementSpritesDatabase.Toxic;
            case ElementDatabase.Elements.Psychic:
                return ElementSpritesDatabase.Psychic;
            case ElementDatabase.Elements.Reptile:
                return ElementSpritesDatabase.Reptile;
            case ElementDatabase.Elements.Magic:
                return ElementSpritesDatabase.Magic;
            case ElementDatabase.Elements.Earth:
                return ElementSpritesDatabase.Earth;
            case ElementDatabase.Elements.Crystal:
                return ElementSpritesDatabase.Crystal;
            case ElementDatabase.Elements.Null:
                return ElementSpritesDatabase.Null;
            case ElementDatabase.Elements.Spirit:
                return ElementSpritesDatabase.Spirit;
            default:
                return ElementSpritesDatabase.Null;
        }
    }

    public Sprite GetElementalImageFromSkill(ElementDatabase.Elements SkillElement)
    {
        // Uses the same mapping as GetElementalImage but takes the element directly.
        switch (SkillElement)
        {
            case ElementDatabase.Elements.Normal:
                return ElementSpritesDatabase.Normal;
            case ElementDatabase.Elements.Water:
                return ElementSpritesDatabase.Water;
            case ElementDatabase.Elements.Fire:
                return ElementSpritesDatabase.Fire;
            case ElementDatabase.Elements.Nature:
                return ElementSpritesDatabase.Nature;
            case ElementDatabase.Elements.Brawler:
                return ElementSpritesDatabase.Brawler;
            case ElementDatabase.Elements.Wind:
                return ElementSpritesDatabase.Wind;
            case ElementDatabase.Elements.Electric:
                return ElementSpritesDatabase.Electric;
            case ElementDatabase.Elements.Toxic:
                return ElementSpritesDatabase.Toxic;
            case ElementDatabase.Elements.Psychic:
                return ElementSpritesDatabase.Psychic;
            case ElementDatabase.Elements.Reptile:
                return ElementSpritesDatabase.Reptile;
            case ElementDatabase.Elements.Magic:
                return ElementSpritesDatabase.Magic;
            case ElementDatabase.Elements.Earth:
                return ElementSpritesDatabase.Earth;
            case ElementDatabase.Elements.Crystal:
                return ElementSpritesDatabase.Crystal;
            case ElementDatabase.Elements.Null:
                return ElementSpritesDatabase.Null;
            case ElementDatabase.Elements.Spirit:
                return ElementSpritesDatabase.Spirit;
            default:
                return ElementSpritesDatabase.Null;
        }
    }
    #endregion


    #region Keyboard Nav

    /// <summary>
    /// Update calls this once per frame. The branch is chosen by the tag of selectedButton:
    /// PageButton, NBMonLabel, SkillButton, ItemButton or NBMonSlot. Each branch handles at most
    /// one key and returns, so focus moves by at most one step per frame.
    /// </summary>
    public void KeyBoardNavigation()
    {
        //no button selected --> select the first page button
        if (selectedButton == null)
        {
            // Any of the four movement keys starts navigation on the first page button.
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
            {
                buttonsCurrentSection = PageButtons;
                selectedButton = PageButtons[0];
                visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                visualIndicationSelectedButton.SetActive(true);
            }
            return;
        }

        //someplace in the page buttons
        if (selectedButton.CompareTag("PageButton"))
        {
            if (Input.GetKeyDown(KeyCode.A)) //Left input, go to previous button, or enter the monster label section
            {
                if (PageButtons.IndexOf(selectedButton) == 0) //First in the tab: Enter other button section
                {
                    // Steps into the first monster label. If the label list is empty, the section
                    // is put back and focus stays where it was.
                    buttonsCurrentSection = MonsterLabels;
                    if (buttonsCurrentSection.Count == 0)
                    {
                        buttonsCurrentSection = PageButtons;
                        return;
                    }
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                }
                else //Not first in tab: go to previous button
                {
                    int oldButton = PageButtons.IndexOf(selectedButton);

                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 1];
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.D)) //Right input, go to the next button, or loop to the first button
            {
                // Index 4 is the last of the five page buttons, matching the page enum, so D from
                // there wraps to the first button.
                if (PageButtons.IndexOf(selectedButton) == 4) //Last in the tab: go back to the first button
                {
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
                else //Not last in tab: go to next button
                {
                    int oldButton = PageButtons.IndexOf(selectedButton);

                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton + 1];
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.S)) //down input, go to the lower button section
            {
                // S enters the section below the current page: equipped skills on the skills page,
                // item slots on the items page and PC slots on the PC page. Other pages have
                // nothing below, so S does nothing there.
                if (currentPage == page.Skills)
                {
                    buttonsCurrentSection = EquippedSkills;
                    if (buttonsCurrentSection.Count == 0)
                    {
                        buttonsCurrentSection = PageButtons;
                        return;
                    }
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    // Skill buttons use a Highlight object under their Frame child as the focus
                    // marker, and the slot is told through SelectedByKeyboard.
                    visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                    return;
                }

                if (currentPage == page.Items)
                {
                    buttonsCurrentSection = ItemSlots;
                    if (buttonsCurrentSection.Count == 0)
                    {
                        buttonsCurrentSection = PageButtons;
                        return;
                    }
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];

                    // Item and PC slots also play their MMFeedbacks selected animation and store
                    // the deselected one for the next move.
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }

                if (currentPage == page.ProtablePC)
                {
                    // This is the same list object as Stella_NBMonSlots, so the pruning below
                    // edits that field too.
                    buttonsCurrentSection = Stella_NBMonSlots;

                    //Stella_NBMonSlots may have destroyed stuff inside, which is good idea to prevent bodging issues, so must refresh the list
                    for (int i = 0; i < buttonsCurrentSection.Count; i++)
                    {
                        // Decrementing i after RemoveAt re-checks the entry that shifted into the
                        // freed index. With [X, destroyed, destroyed, Y], both destroyed entries
                        // are removed and Y lands at index 1.
                        if (buttonsCurrentSection[i] == null || buttonsCurrentSection[i].activeSelf == false)
                        {
                            buttonsCurrentSection.RemoveAt(i);
                            i--;
                        }
                    }

                    if (buttonsCurrentSection.Count == 0)
                    {
                        buttonsCurrentSection = PageButtons;
                        return;
                    }

                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];

                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                // The page button's index becomes currentPage before the click, so a later S
                // already knows which section lies below.
                int pagenbr = buttonsCurrentSection.IndexOf(selectedButton);
                currentPage = (page)pagenbr;
                selectedButton.GetComponent<Button>().onClick.Invoke();
            }

            return;
        }


        //you are moving in the monsters section
        if (selectedButton.CompareTag("NBMonLabel"))
        {
            //Monsters might have died and be deactivated causing offsets!
            int buttonscount_NOTHARDCODED = 0;
            // Counts the visible labels. Hidden labels are always the trailing ones, so this count
            // is also one past the last visible index.
            foreach (GameObject nbMonLabel in buttonsCurrentSection)
            {
                if (nbMonLabel.activeSelf)
                {
                    buttonscount_NOTHARDCODED += 1;
                }
            }

            if (Input.GetKeyDown(KeyCode.A)) //Left input, go to previous monster, or loop to the last one
            {
                if (buttonsCurrentSection.IndexOf(selectedButton) == 0) //First in the label list: Loop to last
                {
                    visualIndicationSelectedButton.SetActive(false);
                    // Wraps to the last visible label, found from the active count rather than the
                    // list length, so hidden trailing labels are skipped.
                    selectedButton = buttonsCurrentSection[buttonscount_NOTHARDCODED - 1];
                    visualIndicationSelectedButton = selectedButton.transform.GetChild(0).Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
                else //Not first in label list: go to previous label
                {
                    int oldButton = buttonsCurrentSection.IndexOf(selectedButton);

                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 1];
                    visualIndicationSelectedButton = selectedButton.transform.GetChild(0).Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.D)) //Right input, go to the next label, or enter the page button section
            {
                // D on the last visible label leaves the grid for the first page button.
                if (buttonsCurrentSection.IndexOf(selectedButton) == buttonscount_NOTHARDCODED - 1)  //Last in the label list: Swap to the button section
                {
                    //Exit the label buttons
                    buttonsCurrentSection = PageButtons;
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
                else //Not last in label list: go to next label
                {
                    int oldButton = buttonsCurrentSection.IndexOf(selectedButton);

                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton + 1];
                    visualIndicationSelectedButton = selectedButton.transform.GetChild(0).Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.S)) //Down input, go to the lower monster
            {
                // The labels form two columns, so S adds 2 and wraps to the top of the same
                // column. With 5 visible labels, index 3 gives 5, which is out of range, so it
                // becomes 5 % 2 = 1.
                int newButton_NOTHARDCODED = buttonsCurrentSection.IndexOf(selectedButton);
                visualIndicationSelectedButton.SetActive(false);

                newButton_NOTHARDCODED += 2;
                if (newButton_NOTHARDCODED >= buttonscount_NOTHARDCODED)
                {
                    newButton_NOTHARDCODED = newButton_NOTHARDCODED % 2;
                }

                selectedButton = buttonsCurrentSection[newButton_NOTHARDCODED];
                visualIndicationSelectedButton = selectedButton.transform.GetChild(0).Find("SelectionVisualIndication").gameObject;
                visualIndicationSelectedButton.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.W)) //up input, go to the upper monster
            {
                int newButton_NOTHARDCODED = buttonsCurrentSection.IndexOf(selectedButton);
                visualIndicationSelectedButton.SetActive(false);

                if (newButton_NOTHARDCODED < 2)
                {
                    // From the top row, wraps to the lowest visible label in the same column.
                    newButton_NOTHARDCODED += (buttonscount_NOTHARDCODED - 1 - newButton_NOTHARDCODED) / 2 * 2;
                    // With 5 visible labels, index 0 moves by (5 - 1 - 0) / 2 * 2 = 4 to index 4.
                    // Index 1 moves by (5 - 1 - 1) / 2 * 2 = 2 to index 3.
                    if (newButton_NOTHARDCODED >= buttonscount_NOTHARDCODED)
                    {
                        newButton_NOTHARDCODED = newButton_NOTHARDCODED % 2;
                    }
                }
                else
                {
                    newButton_NOTHARDCODED -= 2;
                }

                selectedButton = buttonsCurrentSection[newButton_NOTHARDCODED];
                visualIndicationSelectedButton = selectedButton.transform.GetChild(0).Find("SelectionVisualIndication").gameObject;
                visualIndicationSelectedButton.SetActive(true);
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                selectedButton.GetComponent<Button>().onClick.Invoke();
            }
            return;
        }

        //You are moving around in the skill lists
        if (selectedButton.CompareTag("SkillButton"))
        {
            // Counts the skill buttons that are active and have an active Frame child, so empty
            // frames are not counted as stops.
            int buttonscount_NOTHARDCODED = 0;
            foreach (GameObject skillButton in buttonsCurrentSection)
            {
                if (skillButton.activeSelf && skillButton.transform.Find("Frame").gameObject.activeSelf) //only count buttons in currently active skill section (doesnt have enough empty frames)
                {
                    buttonscount_NOTHARDCODED += 1;
                }
            }

            //currently moving equipped skills
            if (EquippedSkills.Contains(selectedButton))
            {
                // Equipped slots form a vertical list. S wraps from the last counted slot to the
                // first, W on the first slot leaves for the first page button, and D jumps to the
                // first available skill.
                int oldButton = EquippedSkills.IndexOf(selectedButton);

                if (Input.GetKeyDown(KeyCode.S)) //Down button, go to next skill
                {
                    visualIndicationSelectedButton.SetActive(false);
                    if (oldButton == buttonscount_NOTHARDCODED - 1)
                    {
                        //last in equipped -> first in equipped
                        selectedButton = buttonsCurrentSection[0];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("Highlight").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                        return;
                    }
                    else
                    {
                        //not last, go to next
                        selectedButton = buttonsCurrentSection[oldButton + 1];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("Highlight").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                        return;
                    }
                }
                else if (Input.GetKeyDown(KeyCode.W)) //Up button, go to previous skill or exit to page buttons
                {
                    visualIndicationSelectedButton.SetActive(false);
                    if (oldButton == 0)
                    {
                        //first in equipped -> exit to the page buttons
                        buttonsCurrentSection = PageButtons;
                        selectedButton = buttonsCurrentSection[0];
                        visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        return;
                    }
                    else
                    {
                        //not first, go to previous
                        selectedButton = buttonsCurrentSection[oldButton - 1];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("Highlight").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                        return;
                    }
                }
                else if (Input.GetKeyDown(KeyCode.Space)) //Space, swap with bottom
                {
                    selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().OnSpaceDown();
                }
                else if (Input.GetKeyDown(KeyCode.D)) //right button, go to learnable skills, but just the first
                {
                    // Uses allAvailableSkills as it was last built, which can still include hidden
                    // slots until the available-list branch rebuilds it.
                    buttonsCurrentSection = allAvailableSkills;
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = allAvailableSkills[0];

                    visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("HighlightKeyboardSelection").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                }
            }
            else
            {
                //in the freely learnable skill list
                //hidden skills must be taken out of the list
                allAvailableSkills = new List<GameObject>(AvailableSkills);
                allAvailableSkills.AddRange(AvailableSkills_InheritedOne);
                // When entry j is hidden, it is removed and both i (the length) and j step back,
                // so the next pass reads the entry that shifted into j.
                for (int i = allAvailableSkills.Count, j = 0; j < i; j++)
                {
                    if (allAvailableSkills[j].activeSelf == false)
                    {
                        allAvailableSkills.RemoveAt(j);
                        i -= 1;
                        j -= 1;
                        continue;
                    }
                }

                buttonscount_NOTHARDCODED = allAvailableSkills.Count;

                // The focused button is looked up in the filtered list, so indexes here count
                // visible slots only. S and D move forward and W moves backward, wrapping at both
                // ends.
                int oldButton = allAvailableSkills.IndexOf(selectedButton);
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D))
                {
                    if (oldButton == buttonscount_NOTHARDCODED - 1)
                    {
                        //last in learnable skill list -> loop to start
                        visualIndicationSelectedButton.SetActive(false);
                        selectedButton = allAvailableSkills[0];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("HighlightKeyboardSelection").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();

                        return;
                    }
                    else
                    {
                        //not (last in learnable skill list) -> next
                        visualIndicationSelectedButton.SetActive(false);
                        selectedButton = allAvailableSkills[oldButton + 1];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("HighlightKeyboardSelection").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();

                        return;
                    }
                }
                else if (Input.GetKeyDown(KeyCode.W))
                {
                    if (oldButton == 0)
                    {
                        //first in learnable skill list -> loop to end
                        visualIndicationSelectedButton.SetActive(false);
                        selectedButton = allAvailableSkills[buttonscount_NOTHARDCODED - 1];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("HighlightKeyboardSelection").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                        return;
                    }
                    else
                    {
                        //not (first in learnable skill list) -> previous
                        visualIndicationSelectedButton.SetActive(false);
                        selectedButton = allAvailableSkills[oldButton - 1];
                        visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("HighlightKeyboardSelection").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                        return;
                    }
                }
                else if (Input.GetKeyDown(KeyCode.A)) // go to equip list
                {
                    buttonsCurrentSection = EquippedSkills;
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    visualIndicationSelectedButton = selectedButton.transform.Find("Frame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().SelectedByKeyboard();
                }
                else if (Input.GetKeyDown(KeyCode.Space))
                {
                    selectedButton.GetComponent<NBMonUI_Canvas_SkillSlots>().OnSpaceDown();
                }
            }
            return;
        }



        //You are moving around in the item frames
        if (selectedButton.CompareTag("ItemButton"))
        {
            // Item slots form a grid five wide. D steps forward and wraps, while A steps back and
            // stops at the first slot. S and W move a whole row of 5.
            int buttonscount_NOTHARDCODED = 0;
            foreach (GameObject skillButton in buttonsCurrentSection)
            {
                if (skillButton.activeSelf) //only count buttons in currently active item frame section (doesnt have enough empty frames)
                {
                    buttonscount_NOTHARDCODED += 1;
                }
            }

            int oldButton = buttonsCurrentSection.IndexOf(selectedButton);
            if (Input.GetKeyDown(KeyCode.D))
            {
                if (oldButton == buttonscount_NOTHARDCODED - 1)
                {
                    //last item -> loop to start
                    deselectedFeedback.PlayFeedbacks();
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }
                else
                {
                    //not last item -> next
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton + 1];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }

            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                if (oldButton == 0)
                {
                    // If A and W both go down in the same frame on the first slot, focus leaves
                    // the grid for the first page button.
                    if (Input.GetKeyDown(KeyCode.W))
                    {//also pressing up: exit the item section
                        deselectedFeedback.PlayFeedbacks();
                        buttonsCurrentSection = PageButtons;
                        visualIndicationSelectedButton.SetActive(false);
                        selectedButton = buttonsCurrentSection[0];
                        visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                        visualIndicationSelectedButton.SetActive(true);
                        return;
                    }

                    //first item -> stay on the first item
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }
                else
                {
                    //not first item -> previous
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 1];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                // S moves only when a slot exists five places further on. With 12 slots, index 6
                // moves to 11, but index 7 would need index 12 and stays put.
                if (oldButton + 5 < buttonscount_NOTHARDCODED)
                {
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton + 5];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                // Any slot in the first row (index below 5) leaves for the first page button;
                // lower rows move up by 5.
                if (oldButton < 5)
                {//exit the item section
                    buttonsCurrentSection = PageButtons;
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    deselectedFeedback.PlayFeedbacks();
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    return;
                }
                else
                {
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 5];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_ItemSlotUI>().OnKeyboardEnter();
                    return;
                }
            }
            return;
        }

        //you are moving around in the nbmon slots
        if (selectedButton.CompareTag("NBMonSlot"))
        {
            // PC slots use the same five-wide grid as item slots, but here both A and D wrap at
            // the ends.
            int buttonscount_NOTHARDCODED = 0;
            foreach (var buttons in buttonsCurrentSection)
            {
                if (buttons.activeSelf)
                {
                    buttonscount_NOTHARDCODED += 1;
                }
            }

            int oldButton = buttonsCurrentSection.IndexOf(selectedButton);
            if (Input.GetKeyDown(KeyCode.D))
            {
                if (oldButton == buttonscount_NOTHARDCODED - 1)
                {//last slot -> loop to start
                    visualIndicationSelectedButton.SetActive(false);
                    deselectedFeedback.PlayFeedbacks();
                    selectedButton = buttonsCurrentSection[0];
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
                else
                {//not last slot -> next
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton + 1];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {
                if (oldButton == 0)
                {
                    //first slot -> loop to end
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[buttonscount_NOTHARDCODED - 1];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
                else
                {
                    //not first slot -> previous
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 1];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }

            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                int newButton = oldButton + 5;
                if (newButton < buttonscount_NOTHARDCODED)
                {
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[newButton];
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                if (oldButton < 5)
                {//exit the nbmon slot section
                    buttonsCurrentSection = PageButtons;
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[0];
                    deselectedFeedback.PlayFeedbacks();
                    visualIndicationSelectedButton = selectedButton.transform.Find("SelectionVisualIndication").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    return;
                }
                else
                {
                    visualIndicationSelectedButton.SetActive(false);
                    selectedButton = buttonsCurrentSection[oldButton - 5];
                    deselectedFeedback.PlayFeedbacks();
                    selectedFeedback = selectedButton.transform.Find("Feedbacks").Find("selected").GetComponent<MMFeedbacks>();
                    selectedFeedback.PlayFeedbacks();
                    deselectedFeedback = selectedButton.transform.Find("Feedbacks").Find("deselected").GetComponent<MMFeedbacks>();
                    visualIndicationSelectedButton = selectedButton.transform.Find("MonsterFrame").Find("Highlight").gameObject;
                    visualIndicationSelectedButton.SetActive(true);
                    selectedButton.GetComponent<NBMonUI_Canvas_StellaNBMonSlot>().OnKeyboardEnter();
                    return;
                }
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                // Space clicks the focused slot's Button, the same way a mouse click would.
                selectedButton.GetComponent<Button>().onClick.Invoke();
            }
            return;
        }
    }
    #endregion
}
