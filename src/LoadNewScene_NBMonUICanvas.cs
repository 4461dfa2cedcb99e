/*
 * Runs the switch between the main game scene and a separate NBMon UI scene, with one copy of this
 * component in each scene. Opening pauses time, fades to black and starts loading the player's
 * team and inventory from PlayFab. It then records the current scene name and loads the UI scene.
 * Closing saves the team lists, fades to black and reloads the recorded scene, where Update
 * restores the hidden canvases, camera and music. The two copies coordinate only through flags
 * stored on ThisObjectAsPrefab. Teams are stored under the "CurrentPlayerTeam", "StellaPC" and
 * "StellaBlockChainPC" keys, and items are sorted into three category lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Opsive.UltimateCharacterController.Character.Abilities;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadNewScene_NBMonUICanvas : MonoBehaviour
{
    [Header("Main Scene Components")]
    public GameObject DummyUICanvas;
    public GameObject QuestObject;
    public CanvasGroup BlackScreenCanvasGrouMainScene;
    public GameObject LocationTextGroup;
    public GameObject RealmInformation;
    public List<GameObject> CanvasThatNeedsToBeTurnedOff;
    /// <summary>
    /// Selects the role: true on the main-scene copy (singleton registration, camera lookup, menu
    /// key), false on the UI-scene copy (lobby music, time-scale reset).
    /// </summary>
    public bool ShouldFindMainCamera = false;
    public GameObject PlayerCamera;
    public LastMusicNamePrefab LastMusicNamePrefab;
    [SerializeField] private MainMenuNavigationKeyboard mainMenuNavigationKeyboard;

    [Header("Main Scene Components Other UI")]
    public GameObject DialogueObject;
    public GameObject BattleTransitionBG;
    public GameObject OptionPanel;
    public GameObject CraftingSystemUI;

    [Header("NBMonUI Components")]
    public CanvasGroup BlackScreenCanvasGroupNBMonUIScene;

    [Header("As A Prefab Value")]
    public string UIName;
    public string LastSceneName;
    /// <summary>
    /// NBMonUIActive, LastSceneName and NBMonUISceneBlackScreen are read and written through this
    /// reference rather than on this instance, so copies in both scenes that point at the same
    /// object see the same values across scene loads.
    /// </summary>
    public LoadNewScene_NBMonUICanvas ThisObjectAsPrefab;
    public bool NBMonUIActive = false;
    public bool MainSceneBlackScreen = false;
    public bool NBMonUISceneBlackScreen = false;

    public PublicKeyboardBinding PublicKeyboardBinding;

    public TeamManager PlayerTeam;
    public TeamManager StellaPC;
    public TeamManager BlockChainPC;
    public PlayerInventoryData ThisPlayerInventory;

    [Header("Singleton Bool")]
    public static bool NBMonInventoryOpen = false;
    /// <summary>
    /// Subtracted from the black-screen alpha once per frame, not per second: at 0.05 a fully black
    /// screen clears in 20 frames.
    /// </summary>
    public float AppearDisappearRate = 0.05f;

    public static LoadNewScene_NBMonUICanvas instance;
    private void Awake()
    {
        // Only the main-scene copy registers, so instance never points at the UI-scene copy.
        if (ShouldFindMainCamera == true && instance != this)
        {
            instance = this;
        }
    }

    private void Start()
    {
        if(ShouldFindMainCamera == true)
        {
            if(PlayerCamera == null)
            {
                PlayerCamera = GameObject.FindGameObjectWithTag("MainCamera");
            }

            // The Contains check stops this canvas from being listed twice when it was already
            // assigned in the inspector.
            var Canvases = GameObject.Find("Canvas & System");

            if(Canvases != null)
            {
                if (CanvasThatNeedsToBeTurnedOff.Contains(Canvases))
                {
                    Debug.Log(Canvases + " already assigned!");
                }
                else
                {
                    CanvasThatNeedsToBeTurnedOff.Add(Canvases);
                }
            }
        }

        if (ShouldFindMainCamera == false)
        {
            NBMonUI_Canvas_MusicManager.instance.ThisMusicManager.PlayMusic("NBMonUICanvasLobby");
            // Opening set timeScale to 0; restoring it here lets scaled waits, such as the one in
            // CloseThisScene, progress in the UI scene.
            if(Time.timeScale != 1)
            {
                Time.timeScale = 1;
            }
        }
    }

    private void Update()
    {
        if(ShouldFindMainCamera == true)
        {
            // Picked up lazily each frame until the dialogue singleton exists.
            if(DialogueObject == null && DialoguePanelInstance.instance != null)
            {
                DialogueObject = DialoguePanelInstance.instance.Panel;
            }

            if (Input.GetKeyDown(PublicKeyboardBinding.NBMonMenuKey))
            {
                mainMenuNavigationKeyboard.TurnHightsOff();
                mainMenuNavigationKeyboard.hasButtonSelected = false;
                OpenNBMonUICanvasInOtherScene();
            }

            // A visible dummy canvas while the shared NBMonUIActive flag is false means the UI was
            // closed (CloseThisScene clears it), so the main scene restores its canvases, camera
            // and music.
            if (DummyUICanvas.activeInHierarchy && ThisObjectAsPrefab.NBMonUIActive == false)
            {
                RevertBackIntoNormalInMainScene();
            }
        }

        // While the shared flag is false the UI-scene black screen fades out; closing sets it
        // true, which stops this fade so DOFade can take the screen back to black.
        if(BlackScreenCanvasGroupNBMonUIScene != null && ThisObjectAsPrefab.NBMonUISceneBlackScreen == false)
        {
            if (BlackScreenCanvasGroupNBMonUIScene.alpha != 0)
            {
                BlackScreenCanvasGroupNBMonUIScene.alpha -= AppearDisappearRate;
            }

            // Clamp, because subtraction can overshoot, e.g. an alpha of 0.03 minus 0.05 gives
            // -0.02.
            if (BlackScreenCanvasGroupNBMonUIScene.alpha < 0)
            {
                BlackScreenCanvasGroupNBMonUIScene.alpha = 0;
            }
        }
    }

    /// <summary>
    /// True when another overlay is showing: dialogue, options, battle transition, crafting, world
    /// map, any opening cutscene, or quests. Each manager is null-checked, so a scene without one
    /// does not block opening.
    /// </summary>
    public bool CheckOtherUICanvas()
    {
        if(DialoguePanelInstance.instance!= null)
        {
            if (DialoguePanelInstance.instance.Panel.activeInHierarchy == true)
            {
                return true;
            }
        }
        
       if(OptionSettingIcon.instance != null)
        {
            if (OptionSettingIcon.instance.OptionPanel.activeInHierarchy == true)
            {
                return true;
            }
        }

        if(CanvasUtilityManager.instances != null)
        {
            if (CanvasUtilityManager.instances.BattleTransitionCanvas.activeInHierarchy == true)
            {
                return true;
            }
        }

        if(CraftingManager.instance != null)
        {
            if (CraftingManager.instance.CraftingSystem.activeInHierarchy == true)
            {
                return true;
            }
        }

        if(WorldmapManager.instance != null)
        {
            if (WorldmapManager.instance.WorldMapCanvas.activeInHierarchy == true)
            {
                return true;
            }

            foreach (GameObject Cutscenes in WorldmapManager.instance.OpeningCutscenes)
            {
                if (Cutscenes.activeInHierarchy == true)
                {
                    return true;
                }
            }
        }

        if(QuestManager.instance != null)
        {
            if (QuestManager.instance.QuestCanvas.activeInHierarchy == true)
            {
                return true;
            }
        }

        return false;
    }

    public void OpenNBMonUICanvasInOtherScene()
    {
        // Checks for Other UI Canvas.
        if (CheckOtherUICanvas() == true)
        {
            return;
        }

        // Is Player on the Move? if yes then no effect, this is to prevent NBMonUICanvas opened in the middle of transition will cause errors.
        if (OpsivePlayerConditionReader.instance.ThisPlayerController.GetAbility<CheckNotMoving>().IsActive == false) // CheckNotMoving
        {
            return;
        }

        PlayerMainMenuButton.instance.ForceCloseThisMenu();
        PlayerMainMenuButton.instance.CloseLocationTextAndRealmInformation();
        PostProcessingManager.instances.ToggleBlur(false);

        // If the dummy canvas is already up, repeated key presses only close the menu and turn off
        // the blur.
        if (DummyUICanvas.activeInHierarchy == false)
        {
            DummyUICanvas.SetActive(true);
            ThisObjectAsPrefab.NBMonUIActive = true;
            // SetUpdate(true) runs the fade on unscaled time, which is needed because timeScale
            // drops to 0 just below.
            BlackScreenCanvasGrouMainScene.DOFade(1, 0.5f).SetUpdate(true);
            if (Time.timeScale != 0)
            {
                Time.timeScale = 0;
            }
            NBMonInventoryOpen = true;
            
            // Both loads are asynchronous PlayFab requests; their callbacks fill the team and
            // inventory objects whenever responses arrive, separately from the scene change.
            LoadPlayerTeamData();

            LoadPlayerItemData();
            MusicManager.instances.PlaySFX("UIOpen", PlayerCamera.transform.position);
            StartCoroutine(ChangeSceneIntoNBMonUICanvas());
        }
    }

    public void CloseNBMonUIButtonLogic()
    {
        // The flag also acts as a guard: the first press sets it, so later presses before the
        // scene changes are ignored.
        if (ThisObjectAsPrefab.NBMonUISceneBlackScreen == false)
        {
            ThisObjectAsPrefab.NBMonUISceneBlackScreen = true;
            GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().PlaySFX("UIClose", Vector3.zero);
            // The save request is not awaited; the scene change goes ahead whether or not it
            // succeeds.
            UpdatePlayerTeamData();
            StartCoroutine(CloseThisScene());
        }
    }

    public void RevertBackIntoNormalInMainScene()
    {
        foreach (var component in CanvasThatNeedsToBeTurnedOff)
        {
            if(component != null)
            {
                component.SetActive(true);
            }
        }

        DummyUICanvas.SetActive(false);
        // Re-enables the camera that ChangeSceneIntoNBMonUICanvas turned off.
        PlayerCamera.gameObject.SetActive(true);
        GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>().PlayMusic(this.LastMusicNamePrefab.CurrentMusicName);
    }

    public IEnumerator ChangeSceneIntoNBMonUICanvas()
    {
        if(LocationTextGroup != null)
        {
            LocationTextGroup.GetComponent<CanvasGroup>().alpha = 0;
            RealmInformation.GetComponent<CanvasGroup>().alpha = 0;
        }

        // Realtime wait because timeScale is 0 here, so a scaled WaitForSeconds would never
        // finish; one second also outlasts the 0.5 s fade to black.
        yield return new WaitForSecondsRealtime(1.0f);
        PlayerCamera.gameObject.SetActive(false);
        
        // Cleared before loading so the UI-scene copy's Update fades its black screen out on
        // arrival.
        ThisObjectAsPrefab.NBMonUISceneBlackScreen = false;
        foreach (var component in CanvasThatNeedsToBeTurnedOff)
        {
            if (component != null)
            {
                component.SetActive(false);
            }
        }
        PlayerManagerScene.instances.RecordSceneInformation(PlayerManagerScene.instances.currentPlayer);
        // Stored on the shared object so CloseThisScene in the UI scene can load it back.
        ThisObjectAsPrefab.LastSceneName = SceneManager.GetActiveScene().name;
        SceneManager.LoadSceneAsync(UIName);
    }

    public IEnumerator CloseThisScene()
    {
        BlackScreenCanvasGroupNBMonUIScene.DOFade(1, 0.5f);
        NBMonInventoryOpen = false;
        // Scaled wait, which progresses because the UI scene's Start reset timeScale to 1.
        yield return new WaitForSeconds(1.0f);
        
        ThisObjectAsPrefab.NBMonUIActive = false;
        ThisObjectAsPrefab.MainSceneBlackScreen = false;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
        PlayerManagerScene.instances.spawnedAfterBattle = true;

        SceneManager.LoadSceneAsync(ThisObjectAsPrefab.LastSceneName);
    }

    public void LoadPlayerTeamData()
    {
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(),
        result =>
        {
            // Each key is applied only when present; a missing key leaves that list as it was.
            if (result.Data.ContainsKey("CurrentPlayerTeam")) PlayerTeam.teamList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["CurrentPlayerTeam"].Value);
            if (result.Data.ContainsKey("StellaPC")) StellaPC.teamList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["StellaPC"].Value);
            if (result.Data.ContainsKey("StellaBlockChainPC")) BlockChainPC.teamList = Newtonsoft.Json.JsonConvert.DeserializeObject<List<NBMonDataSave>>(result.Data["StellaBlockChainPC"].Value);
            Debug.Log("Getting Player Team and Stella PC done!");
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    /// <summary>
    /// Consumes one use of the given instance. On success it reloads the inventory and regenerates
    /// the manager's slots for its current ShownItemType; on failure it only logs.
    /// </summary>
    public void UseItemOnline(string PlayFabItemInstanceID, NBMonUICanvas_Manager NBMonUICanvas_Manager)
    {
        PlayFabClientAPI.ConsumeItem(new ConsumeItemRequest()
        {
            ConsumeCount = 1,
            ItemInstanceId = PlayFabItemInstanceID,
        },
        result =>
        {
            LoadPlayerItemData(NBMonUICanvas_Manager);
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    public void LoadPlayerItemData(NBMonUICanvas_Manager NBMonUICanvas_Manager = null)
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(),
        result =>
        {
            AssignIntoInventory(result);
            Debug.Log("Successfully obtaining or refresh Player's Inventory.");

            // Null when called while opening, in which case only the inventory data is refreshed.
            if (NBMonUICanvas_Manager != null)
            {
                NBMonUICanvas_Manager.GenerateItemSlots(NBMonUICanvas_Manager.ShownItemType);
            }
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }

    private void AssignIntoInventory(GetUserInventoryResult Result)
    {
        // The lists are rebuilt from scratch on each load, so after consuming an item the counts
        // match what the server returns.
        ThisPlayerInventory.ItemSlots.Clear();
        ThisPlayerInventory.CaptureItemSlots.Clear();
        ThisPlayerInventory.KeyItemSlots.Clear();

        foreach (var component in Result.Inventory)
        {
            PlayerItemSlotsData Data = new PlayerItemSlotsData();
            Data.ItemName = component.DisplayName;
            // An item that has no RemainingUses (one that is not used up, e.g. a key item) counts
            // as one.
            Data.Quantity = component.RemainingUses ?? 1;
            Data.PlayFabInstance = component;

            // Classification compares ItemClass with the enum names, e.g. "Capture" goes to
            // CaptureItemSlots; items of any other class end up in none of the lists.
            if (component.ItemClass == ItemCategory.Usable.ToString())
            {
                ThisPlayerInventory.ItemSlots.Add(Data);
            }

            else if (component.ItemClass == ItemCategory.Capture.ToString())
            {
                ThisPlayerInventory.CaptureItemSlots.Add(Data);
            }

            else if (component.ItemClass == ItemCategory.Key.ToString())
            {
                ThisPlayerInventory.KeyItemSlots.Add(Data);
            }
        }

        // Sorting by ItemId groups instances of the same item; OrderBy is stable, so ties keep the
        // server's order. Each list is replaced by a new sorted list.
        ThisPlayerInventory.ItemSlots = ThisPlayerInventory.ItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        ThisPlayerInventory.CaptureItemSlots = ThisPlayerInventory.CaptureItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
        ThisPlayerInventory.KeyItemSlots = ThisPlayerInventory.KeyItemSlots.OrderBy(f => f.PlayFabInstance.ItemId).ToList();
    }

    public void UpdatePlayerTeamData()
    {
        // Writes all three keys in one request, under the names LoadPlayerTeamData reads, so a
        // later load returns these lists.
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest()
        {
            Data = new Dictionary<string, string>()
            {
                {"CurrentPlayerTeam",Newtonsoft.Json.JsonConvert.SerializeObject(PlayerTeam.teamList)},
                {"StellaPC",Newtonsoft.Json.JsonConvert.SerializeObject(StellaPC.teamList)},
                {"StellaBlockChainPC",Newtonsoft.Json.JsonConvert.SerializeObject(BlockChainPC.teamList)},
            },
        },
        result =>
        {
            Debug.Log("Updating Player Team and Stella PC done!");
        },
        error =>
        {
            Debug.LogError(error.GenerateErrorReport());
        });
    }
}
