using MoreMountains.Feedbacks;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Skill or item button in the battle menu: hover sound, select and unselect feedbacks, and item
/// use.
/// </summary>
public class OnScreenSkill : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField] private MMFeedbacks onSelectedFeedback;   
    [SerializeField] private MMFeedbacks onUnSelectedFeedback;

    private bool shouldUnselectSpecialCondition;

    public SkillsDataBase.SkillInfo skillInfo;
    public NBMonBridge owner;

    public TextMeshProUGUI skillNameLabel;
    public TextMeshProUGUI skillEnergyLabel;

    public Image skillImageLabel;
    public Image bgColorImage;
    public Image elementIcon;

    public Button pressButton;

    // Font Colors
    public Color colorTextDark;
    public Color colorTextLight;

    #region SFX Stuff

    [Header("SFX Name")]
    public string OPEnter;
    public string Click;


    #endregion

    #region Item Related
    [Header("Item Related")]
    public Items ThisItemData;
    public PlayerItemSlotsData ThisPlayerItemSlot;

    /// <summary>
    /// When signed in, one item is consumed online and the backend function is called only after
    /// that succeeds. Offline, the item is applied locally straight away. A failed consume is only
    /// logged; a failed backend function gives the command menu back.
    /// </summary>
    public void UseItem()
    {
        TooltipCanvasManager.instances.HideCanvas();

        //Enable if not Local
        if (!string.IsNullOrEmpty(PlayFabSettings.staticPlayer.EntityId))
            PlayFabClientAPI.ConsumeItem(new ConsumeItemRequest
            {
                ConsumeCount = 1,
                ItemInstanceId = ThisPlayerItemSlot.PlayFabInstance.ItemInstanceId,
            }, result =>
            {
                CallUseItemAzureFunction();
            },

            error =>
            {
                Debug.LogError(error.GenerateErrorReport());
            });
        else
        {
            ItemBattleManager.instance.UseItem(ThisItemData.HPRecovery, ThisItemData.HPRecovery_Percentage, ThisItemData.EnergyRecover, ThisItemData.EnergyRecover_Percentage, ThisPlayerItemSlot, ThisItemData, false);
        }
    }

    /// <summary>
    /// Payload serialized to JSON and sent as the function parameter "UseItemInput".
    /// </summary>
    public class UseItemDataInput
    {
        public string MonsterUniqueID;
        public string ItemName;
    }

    /// <summary>
    /// The item targets the first monster in the current turn order.
    /// </summary>
    private void CallUseItemAzureFunction()
    {
        BattleManager.instances.SetupMovementDescriptionForBattle();
        BattleCanvasManager.instances.movementDescription.text = "Loading Connection ...";

        var TempItemData = new UseItemDataInput();

        TempItemData.MonsterUniqueID = BattleManager.instances.allMonsterOrder[0].monsterBridge.ThisMonsterData().uniqueId;
        TempItemData.ItemName = ThisItemData.Name;
        Debug.Log(ThisItemData.Name);

        string DataParse = JsonConvert.SerializeObject(TempItemData);

        PlayFabCloudScriptAPI.ExecuteFunction(new PlayFab.CloudScriptModels.ExecuteFunctionRequest()
        {
            Entity = new PlayFab.CloudScriptModels.EntityKey() //This is of a new class PlayFab.CloudScriptModels.EntityKey
            {
                Id = PlayFabSettings.staticPlayer.EntityId, //This is the data that was saved in login, it's static and globally around the game.
                Type = PlayFabSettings.staticPlayer.EntityType, //This is the data that was saved in login, it's static and globally around the game.
            },
            FunctionName = "UseItem", //This should be the same name as the Azure Function
            FunctionParameter = new Dictionary<string, object>() { { "UseItemInput", DataParse } },
            GeneratePlayStreamEvent = false, //To check on the Playfab PlayStream if any event was called by the function.

        }, (AzureResult) =>
        {
            //Success Code Goes Here
            Debug.LogError(string.Format("Use item Success! {0}, Time Taken: {1} ms", AzureResult.FunctionResult, AzureResult.ExecutionTimeMilliseconds));

            // The local effect is applied only after the backend succeeds, and then the inventory
            // is reloaded from the backend.
            ItemBattleManager.instance.UseItem(ThisItemData.HPRecovery, ThisItemData.HPRecovery_Percentage, ThisItemData.EnergyRecover, ThisItemData.EnergyRecover_Percentage, ThisPlayerItemSlot, ThisItemData, true);

            BattleManager.instances.PlayFabAccountManager.GetPlayerItemFromPlayFab(false);
        }, (AzureError) =>
        {
            //Error Code Goes Here.
            Debug.LogError(AzureError.GenerateErrorReport());
            // The item is already consumed: the bag is reloaded and the command menu comes back.
            BattleManager.instances.PlayFabAccountManager.GetPlayerItemFromPlayFab(false);
            BattleCanvasManager.instances.PrepareBattleMenu();
        });
    }
    #endregion
    public void OnPointerEnter(PointerEventData eventData)
    {
        BattleManager.instances.ThisMusic.PlayThisSFX(OPEnter);
    }

    public void OnSkillButtonPress()
    {
        BattleManager.instances.ThisMusic.PlayThisSFX(Click);

        BattleMenuInputSkillCanvas.instances.ChoosingTargetMode(true);

        BattleCanvasManager.instances.currentNavigationState = BattleCanvasManager.NavigationState.ChoosingSkill;
    }

    public void PlaySFX()
    {
        BattleManager.instances.ThisMusic.PlayThisSFX(Click);
    }

    public void UpdateUI(NBMonOnScreen nBMonOnScreen)
    {
        var eProperties = BattleManager.instances.elementDatabase.FindElementProperties(skillInfo.skillElement);
        elementIcon.sprite = eProperties.elementIcon;
        bgColorImage.color = eProperties.color;
        if (eProperties.fontColorDark)
            skillNameLabel.color = Color.black;
        skillNameLabel.text = skillInfo.skillName;
        skillEnergyLabel.text = skillInfo.energyRequired.ToString();

        // Skills costing more energy than the monster has are shown in red and made unclickable.
        // Nothing here turns them back on when energy is enough.
        if(skillInfo.energyRequired > nBMonOnScreen.monsterBridge.ThisMonsterData().energy)
        {
            skillEnergyLabel.color = Color.red;
            pressButton.interactable = false;
        }
    }

    /// <summary>
    /// Reads colours, name and energy text from the argument, not from the skillInfo field.
    /// </summary>
    public void UpdateUIInformationOnly(SkillsDataBase.SkillInfo useSkillInfo)
    {
        var eProperties = BattleManager.instances.elementDatabase.FindElementProperties(useSkillInfo.skillElement);
        elementIcon.sprite = eProperties.elementIcon;
        bgColorImage.color = eProperties.color;
        if (eProperties.fontColorDark)
            skillNameLabel.color = Color.black;
        skillNameLabel.text = useSkillInfo.skillName;
        skillEnergyLabel.text = useSkillInfo.energyRequired.ToString();
    }

    #region OnHover Code

    public void OnHover()
    {
        PlaySelectedFeedback();
    }

    public void OnHoverExit()
    {
        PlayUnselectedFeedback();
        BattleCanvasManager.instances.currentlySelectedSkill = -1;
    }

    public void PlaySelectedFeedback()
    {
        if (onSelectedFeedback != null)
        {
            onSelectedFeedback.PlayFeedbacks();
        }
    }

    /// <summary>
    /// If the select feedback is still running, the unselect is deferred and Update plays it once
    /// the select finishes.
    /// </summary>
    public void PlayUnselectedFeedback()
    {
        if(onSelectedFeedback.IsPlaying)
        {
            shouldUnselectSpecialCondition = true;
            return;
        }

        if (onUnSelectedFeedback != null)
        {
            onUnSelectedFeedback.PlayFeedbacks();
        }
    }

    #endregion

    /// <summary>
    /// Plays the deferred unselect feedback exactly once, after the select feedback stops.
    /// </summary>
    private void Update()
    {
        if (shouldUnselectSpecialCondition && onSelectedFeedback.IsPlaying == false)
        {
            shouldUnselectSpecialCondition = false;

            if (onUnSelectedFeedback != null)
            {
                onUnSelectedFeedback.PlayFeedbacks();
            }
        }
    }
}
