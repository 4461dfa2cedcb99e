/*
 * Drives a low-health vignette: at Start it finds the Vignette override in the assigned volume
 * profile and the player's "Health" attribute, then every frame tweens the vignette intensity
 * toward maxIntensity when health is at or below lowHpThreshold and toward zero otherwise. On quit
 * it puts the vignette back to neutral values.
 */
using DG.Tweening;
using Opsive.UltimateCharacterController.Traits;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public class PostProcessingLowHp : MonoBehaviour
{
[Header("Unity Post Processing Component")]
    [SerializeField] private VolumeProfile volumeProfile;
    [SerializeField] private GameObject playerController;
    [SerializeField] private Color lowHpColor;
    [SerializeField] private float lowHpThreshold;
    [SerializeField] private float maxIntensity;
    
    private Vignette vignette;

    private Attribute hpAttribute;
    
    void Start()
    {
        // Falls back to the object tagged Player, which Start then needs to carry an
        // AttributeManager with a "Health" attribute.
        if (playerController == null)
        {
            playerController = GameObject.FindGameObjectWithTag("Player");
        }

        getVignetteComponent();

        hpAttribute = playerController.GetComponent<AttributeManager>().GetAttribute("Health");

        vignette.active = true;
        vignette.intensity.value =  0;
        vignette.color.value = lowHpColor;
    }

    private void Update()
    {
        if (playerController != null)
        {
            lowHpVignette();
        }
    }

    
    //Check hp then apply linear lowhp effect
    void lowHpVignette()
    {
        if (hpAttribute.Value <= lowHpThreshold)
        {
            // A new 1.2-second tween starts each frame from the current intensity, so the value
            // keeps easing toward the target for as long as the health state holds.
            DOTween.To(x => vignette.intensity.value = x, vignette.intensity.value, maxIntensity, 1.2f);
        }
        else
        {
            DOTween.To(x => vignette.intensity.value = x, vignette.intensity.value, 0, 1.2f);
        }
    }

    //Loop thru list to get vignette
    void getVignetteComponent()
    {
        for (int i = 0; i < volumeProfile.components.Count; i++)
        {
            // Every match is assigned, so if several components share that name the last one wins.
            if (volumeProfile.components[i].name == "Vignette")
            {
                vignette = (Vignette)volumeProfile.components[i];
            }
        }
    }

    private void OnApplicationQuit()
    {
        vignette.intensity.value = 0;
        vignette.color.value = Color.white;
        vignette.active = false;
    }
}
