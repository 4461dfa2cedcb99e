/*
 * Controls global Beautify effects through BeautifySettings: ToggleSneaking picks a vignette-blink
 * target and raises a flag that Update turns into a tween, ToggleBlur sets blur intensity
 * directly, and ResetAllPostProcessing restores the blink value. That reset runs on every scene
 * load, through the sceneLoaded handler added in Awake, and again on quit. The last instance to
 * wake is stored in the static instances field for other code to call.
 */
using ADVMobileControls;
using Beautify.Universal;
using BehaviorDesigner.Runtime;
using PlayFab;
using UnityEngine;
using DG.Tweening;
using PlayFab.CloudScriptModels;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using TMPro;

public class PostProcessingManager : MonoBehaviour
{
    //instances
    public static PostProcessingManager instances;

    //Ref in codes
    public PostProcessingLowHp ppLowHP;
    public Volume DemoVolume;
    
    //vignett stuffs
    float targetValue;
    float elapsedTime;
    private bool shouldUpdateVignetting;
    
    //to adjust
    [SerializeField] private float lerpSpeed = 5f;
    [SerializeField] private float vignettingBlinkReset;
    private float desiredDurationLerp = 2f;
    [SerializeField] private float vignettingBlinkTarget = 0.2f;
    
    private void Awake()
    {
        instances = this;
        SceneManager.sceneLoaded += OnSceneLoaded;
        if (ppLowHP != null)
        {
            ppLowHP.enabled = true;
        }
    }
    
    void Update()
    {
        LerpVignetting();
    }

    private void LerpVignetting()
    {
        if (shouldUpdateVignetting)
        {
            // SetUpdate(true) makes the tween run on unscaled time, so it still moves while
            // Time.timeScale is zero, for example during a pause.
            DOTween.To(x => BeautifySettings.settings.vignettingBlink .value = x,
                BeautifySettings.settings.vignettingBlink .value, targetValue, 1.2f)
                .SetUpdate(true);
            if (BeautifySettings.settings.vignettingBlink.value != targetValue)
            {
                shouldUpdateVignetting = false;
            }
        }
    }

    void Start()
    {
        //find volume prefab
        if (DemoVolume != null && BeautifySettings._beautifyVolume != DemoVolume)
        {
            BeautifySettings. _beautifyVolume = DemoVolume;
        }
    }

    //To toggle sneaking and which post process variables required
    public void ToggleSneaking(bool enableSneakingEffect)
    {
        ResetSoftVariable();
        
        
        if (enableSneakingEffect)
        {
            targetValue = vignettingBlinkTarget;
        }
        else
        {
            targetValue = vignettingBlinkReset;
        }

        // When the blink value already equals the target, no tween is requested; for example,
        // calling ToggleSneaking(false) right after a reset leaves the flag off, since both hold
        // vignettingBlinkReset.
        if (BeautifySettings.settings.vignettingBlink.value != targetValue)
        {
            shouldUpdateVignetting = true;
        }
    }
    
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        ResetAllPostProcessing();
    }

    private void OnApplicationQuit()
    {
        ResetAllPostProcessing();
    }

    //To reset vignetting
    public void ResetAllPostProcessing()
    {
        // The value is written directly and the request flag is cleared, so Update starts no
        // further tweens after a scene change or quit.
        BeautifySettings.settings.vignettingBlink .value = vignettingBlinkReset;
        shouldUpdateVignetting = false;
        targetValue = 0;

        ResetSoftVariable();
    }

    //For boss fight
    public void ToggleBlur(bool enableBlur)
    {
        if (enableBlur)
        {
            BeautifySettings.settings.blurIntensity .value = 2;
        }
        else
        {
            BeautifySettings.settings.blurIntensity .value = 0;
        }
    }

    private void ResetSoftVariable()
    {
        elapsedTime = 0;
    }
}
