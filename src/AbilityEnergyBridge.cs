/*
 * Shows the player's Energy attribute on a world-space progress bar and enforces a full-recharge
 * rule. Each LateUpdate picks the bar sprite: water while swimming, recharging while locked out,
 * and simple otherwise. It also handles empty energy by forcing the player out of swimming into
 * Drown and turning on the Recharging state, which it clears only when energy is full again. The
 * bar fades in after firstTimeDelayTime while energy is below full, and fades out unshowDelayTime
 * after energy reaches full. firstDelayShowDone and unshowScheduled link CheckIfUICanDisplay,
 * UpdateProgressBar and the two coroutines, and Start must resolve the attribute before LateUpdate
 * reads it.
 */
using DG.Tweening;
using Opsive.Shared.StateSystem;
using Opsive.UltimateCharacterController.AddOns.Swimming;
using Opsive.UltimateCharacterController.Character;
using Opsive.UltimateCharacterController.Character.Abilities;
using Opsive.UltimateCharacterController.Traits;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Calcatz.WorldSpaceCanvasUI;
using Calcatz.WorldSpaceCanvasUI.Templates;

public class AbilityEnergyBridge : MonoBehaviour
{
    public GameObject player;
    public static AbilityEnergyBridge instances;
    public Image barPlacement;
    public Sprite simpleSprite;
    public Sprite rechargingSprite;
    public Sprite waterSprite;
    [SerializeField]
    float firstTimeDelayTime = 0.5f;
    [SerializeField]
    float unshowDelayTime = 0.5f;
    [SerializeField]
    float alphaLerpTime = 0.5f;
    [SerializeField]
    bool firstDelayShowDone = false;
    [SerializeField]
    [FormerlySerializedAs("memoryVariable")]
    bool unshowScheduled = false;

    Attribute energyAttribute;
    EnergyConsumption energyConsumptionAbility;
    public ProgressBar displayUI;

    public PlayerManagerPrefab PlayerManagerPrefab;
    [SerializeField]
    bool DebugMode = false;
    public string m_PresetName;
    public Preset m_Preset;
    /// <summary>
    /// Set when energy hits 0 and cleared only at exactly MaxValue; while it is set, the simple
    /// sprite is not restored.
    /// </summary>
    bool needsToFullyRecharge = false;

    private IEnumerator ShowUICoroutine;
    private IEnumerator UnshowUICoroutine;
    private void OnEnable()
    {
        instances = this;
    }
    // Start is called before the first frame update
    public void Start()
    {
        // DebugMode reads the serialized PlayerManagerPrefab reference; otherwise the static
        // instances is used.
        if (DebugMode == true)
        {
            if (energyAttribute == null)
            {
                energyAttribute = PlayerManagerPrefab.characterController.gameObject.GetComponent<AttributeManager>().GetAttribute("Energy");
            }
            if (energyConsumptionAbility == null)
            {
                energyConsumptionAbility = PlayerManagerPrefab.characterController.GetComponent<UltimateCharacterLocomotion>().GetAbility<EnergyConsumption>();
            }
        }
        else
        {
            if (energyAttribute == null)
            {
                energyAttribute = PlayerManagerPrefab.instances.characterController.gameObject.GetComponent<AttributeManager>().GetAttribute("Energy");
            }
            if (energyConsumptionAbility == null)
            {
                energyConsumptionAbility = PlayerManagerPrefab.instances.characterController.GetComponent<UltimateCharacterLocomotion>().GetAbility<EnergyConsumption>();
            }
        }
        // StopCoroutine works only on the started object, so each hide keeps its own in UnshowUICoroutine.
        ShowUICoroutine = ShowUI(firstTimeDelayTime);
        // Created here so UpdateProgressBar always has an object to pass to StopCoroutine, even
        // before any hide was started.
        UnshowUICoroutine = UnshowUI(unshowDelayTime);
    }

    public void LateUpdate()
    {
        // Sprite order matters: water or simple is set first, and the zero-energy branch below
        // overrides it with the recharging sprite in the same frame.
        if(player.GetComponent<UltimateCharacterLocomotion>().GetAbility<Swim>().IsActive == true)
        {
            barPlacement.sprite = waterSprite;
        }
        else if(needsToFullyRecharge == false)
        {
            barPlacement.sprite = simpleSprite;
        }
        // Exact comparison: only a value of exactly 0 starts the lockout.
        if (energyAttribute.Value == 0)
        {
            // if the player is swimming when their energy is capped at 0, a constant drowning state will emerge even while they are on the surface.
            // this is a quick code to make sure they will toggle off their swimming state when their energy is empty.
            if(player.GetComponent<UltimateCharacterLocomotion>().GetAbility<Swim>().IsActive == true)
            {
                player.GetComponent<UltimateCharacterLocomotion>().TryStopAbility(player.GetComponent<UltimateCharacterLocomotion>().GetAbility<Swim>());
                player.GetComponent<UltimateCharacterLocomotion>().TryStopAbility(player.GetComponent<UltimateCharacterLocomotion>().GetAbility<RunCustom>());
                StateManager.SetState(player, "Swim", false);
                StateManager.SetState(player, "Swim Slow", false);
                StateManager.SetState(player, "Fast Swim", false);
                player.GetComponent<UltimateCharacterLocomotion>().TryStartAbility(player.GetComponent<UltimateCharacterLocomotion>().GetAbility<Drown>());
            }
            needsToFullyRecharge = true;
            StateManager.SetState(player, "Recharging", true);
            barPlacement.sprite = rechargingSprite;
        }
        // Recharge ends only when Value equals MaxValue exactly; for example, with MaxValue 100 a
        // value of 99.9 keeps the Recharging state and sprite.
        if (needsToFullyRecharge == true && energyAttribute.Value == energyAttribute.MaxValue)
        {
            needsToFullyRecharge = false;
            StateManager.SetState(player, "Recharging", false);
            barPlacement.sprite = simpleSprite;
        }
        if (CheckIfUICanDisplay() == true)
        {
            UpdateProgressBar();
        }
    }
    public void ResetStateOnRespawn()
    {
        // Clears the same three swim states that the empty-energy branch clears, without touching
        // Recharging or any ability.
        StateManager.SetState(player, "Swim", false);
        StateManager.SetState(player, "Swim Slow", false);
        StateManager.SetState(player, "Fast Swim", false);
    }

    /// <summary>
    /// Returns true below full energy, and at full only while the bar is marked shown; otherwise it
    /// fades the canvas out, and LateUpdate skips UpdateProgressBar.
    /// </summary>
    bool CheckIfUICanDisplay()
    {
        float barValue = ReturnCurrentEnergyPercentage();
        if (barValue != 1)
        {
            return true;
        }
        else if (barValue == 1 && firstDelayShowDone == true)
        {
            return true;
        }
        else
        {
            if (displayUI.canvasGroup.alpha != 0)
            {
                displayUI.canvasGroup.DOFade(0f, alphaLerpTime);
            }
            return false;
        }
    }

    void UpdateProgressBar()
    {
        // While no ShowUI has finished, a delayed fade-in is started; ShowUI sets
        // firstDelayShowDone when it completes.
        if (firstDelayShowDone == false)
        {
            StartCoroutine(ShowUI(firstTimeDelayTime));
        }
        displayUI.value = ReturnCurrentEnergyPercentage();
        // At full energy the bar is hidden once, tracked by unshowScheduled. Any drop below full
        // cancels a pending hide.
        if (firstDelayShowDone == true && ReturnCurrentEnergyPercentage() == 1)
        {
            if (unshowScheduled == false)
            {
                unshowScheduled = true;
                // The new coroutine is stored so that a later drop below full stops this exact
                // instance.
                StartCoroutine(UnshowUICoroutine = UnshowUI(unshowDelayTime));
            }
        }
        else
        {
            unshowScheduled = false;
            StopCoroutine(UnshowUICoroutine);
        }
    }

    float ReturnCurrentEnergyPercentage()
    {
        if (energyAttribute != null)
        {
            // Fraction of max, for example 30 / 120 = 0.25; with no attribute it returns 0, which
            // CheckIfUICanDisplay treats as below full.
            return (energyAttribute.Value / energyAttribute.MaxValue);
        }
        return 0f;
    }

    public void DelayShow(float waitTime)
    {
        StartCoroutine(CanShow(waitTime));
    }
    IEnumerator CanShow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }
    // UI Transition Functions
    IEnumerator ShowUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Marks the bar as shown, which lets CheckIfUICanDisplay keep updating it at full energy
        // until UnshowUI runs.
        firstDelayShowDone = true;
        displayUI.canvasGroup.DOFade(1f, alphaLerpTime);
    }
    IEnumerator UnshowUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Clearing the flag at full energy makes CheckIfUICanDisplay return false, so updates stop
        // until energy drops and ShowUI runs again.
        firstDelayShowDone = false;
        displayUI.canvasGroup.DOFade(0f, alphaLerpTime);
    }
}
