/*
 * Shows a health bar while the player character is hurt and fades it out once health is full
 * again. Each LateUpdate reads health as current over max from the character's Health attribute
 * and updates the fill while health is below full or the bar is in its shown period. The first
 * display waits firstTimeDelayTime before setting firstDelayShowDone and fading both canvas groups
 * in. Returning to full schedules one hide after unshowDelayTime, which clears that flag and fades
 * the groups out; losing health again cancels the pending hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Serialization;

public class HealthBridge : MonoBehaviour
{
    /// <summary>
    /// Points at whichever copy was enabled last.
    /// </summary>
    public static HealthBridge instances;

    [SerializeField]
    public Image displayUI;
    public CanvasGroup canvasGroup;
    [SerializeField]
    private float firstTimeDelayTime = 0.5f;
    [SerializeField]
    private float unshowDelayTime = 0.5f;
    [SerializeField]
    private float alphaLerpTime = 0.5f;

    [SerializeField]
    private bool firstDelayShowDone;

    [SerializeField]
    [FormerlySerializedAs("memoryVariable")]
    private bool unshowScheduled;

    public PlayerManagerPrefab PlayerManagerPrefab;

    [SerializeField]
    private bool DebugMode;

    //Isntance for courotine.
    IEnumerator ShowUICoroutine;
    IEnumerator UnshowUICoroutine;

    //Sub UI
    public GameObject subBar;
    public CanvasGroup subCanvasGroup;

    private void OnEnable()
    {
        instances = this;
    }

    public void Start()
    {
        subCanvasGroup = subBar.GetComponent<CanvasGroup>();

        // ShowUICoroutine is never started; UnshowUICoroutine is replaced by each hide that starts.
        ShowUICoroutine = ShowUI(firstTimeDelayTime);
        UnshowUICoroutine = UnshowUI(unshowDelayTime);
    }

    public void LateUpdate()
    {
        if(CheckIfUICanDisplay())
        {
            UpdateProgressBar();
        }        
    }

    private bool CheckIfUICanDisplay()
    {
        float currentHeartPercentage = ReturnCurrentHeartPercentage();

        // Exact comparison: only health exactly equal to max counts as full.
        if(currentHeartPercentage != 1)
        {
            return true;
        }
        else if(currentHeartPercentage == 1 && firstDelayShowDone)
        {
            return true;
        }

        // Reached only at full health while the bar is not shown; a fade is started again each
        // frame until alpha reaches zero.
        if(canvasGroup.alpha != 0)
        {
            DOTweenModuleUI.DOFade(canvasGroup, 0, alphaLerpTime);
        }

        if(subCanvasGroup.alpha != 0)
        {
            DOTweenModuleUI.DOFade(subCanvasGroup, 0, alphaLerpTime);
        }

        return false;        
    }

    private void UpdateProgressBar()
    {
        // Until a ShowUI finishes its wait, another ShowUI is started on each frame this runs.
        if(!firstDelayShowDone)
        {
            StartCoroutine(ShowUI(firstTimeDelayTime));
        }

        // The * 10 / 10 leaves the fraction unchanged; 30 of 120 health gives a fill of 0.25.
        displayUI.fillAmount = ReturnCurrentHeartPercentage() * 10 / 10;

        if (firstDelayShowDone && ReturnCurrentHeartPercentage() == 1)
        {
            // unshowScheduled makes sure the hide is scheduled only once for each return to full
            // health.
            if (unshowScheduled != true)
            {
                unshowScheduled = true;
                StartCoroutine(UnshowUICoroutine = UnshowUI(unshowDelayTime));
            }
        }
        else
        {
            unshowScheduled = false;
            // Stopping the stored hide keeps the bar up if health drops during the unshowDelayTime
            // wait; resetting the flag lets the next return to full schedule a new hide.
            StopCoroutine(UnshowUICoroutine);
        }
    }

    private float ReturnCurrentHeartPercentage()
    {
        // With no PlayerManagerPrefab assigned the result is 0, which counts as not full, so the
        // bar stays eligible to show with an empty fill.
        if (PlayerManagerPrefab != null)
        {
            float currentHealth = PlayerManagerPrefab.characterController.gameObject.GetComponent<Opsive.UltimateCharacterController.Traits.AttributeManager>().GetAttribute("Health").Value;
            float maxHealth = PlayerManagerPrefab.characterController.gameObject.GetComponent<Opsive.UltimateCharacterController.Traits.AttributeManager>().GetAttribute("Health").MaxValue;

            return currentHealth / maxHealth;
        }
        return 0;        
    }

    public void DelayShow(float waitTime)
    {
        StartCoroutine(CanShow(waitTime));
    }

    private IEnumerator CanShow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    private IEnumerator ShowUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        firstDelayShowDone = true;

        //Show UI
        DOTweenModuleUI.DOFade(canvasGroup, 1, alphaLerpTime);
        DOTweenModuleUI.DOFade(subCanvasGroup, 1, alphaLerpTime);
    }

    private IEnumerator UnshowUI(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // With the flag cleared, CheckIfUICanDisplay returns false at full health, so the bar
        // stays hidden until health drops again.
        firstDelayShowDone = false;

        //Hide UI
        DOTweenModuleUI.DOFade(canvasGroup, 0, alphaLerpTime);
        DOTweenModuleUI.DOFade(subCanvasGroup, 0, alphaLerpTime);
    }
}
