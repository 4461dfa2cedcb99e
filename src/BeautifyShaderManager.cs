/*
 * Runs a timed post-processing effect for special attacks on the assigned URP Volume profile.
 * SpecialAttackCastingShader looks up the Vignette and WhiteBalance overrides and, for each one
 * the profile has, starts a coroutine. Each coroutine tweens its value up over one second, waits,
 * then tweens it back over one second. Start runs only the vignette pass once, holding for
 * BattleManager's timeToWaitForCanvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using DG.Tweening;
public class BeautifyShaderManager : MonoBehaviour
{
    public Volume Volume;
    public float DefaultIntensityValue;


    public void SpecialAttackCastingShader(float timer)
    {
        // TryGet returns false when the profile has no such override, so a missing Vignette or
        // WhiteBalance just skips that effect.
        if (Volume.profile.TryGet(out Vignette Vignette))
        {
            StartCoroutine(SpecialAttackVignetteModification(Vignette, timer));
        }

        if (Volume.profile.TryGet(out WhiteBalance WhiteBalance))
        {
            StartCoroutine(SpecialAttackWhiteBalanceModification(WhiteBalance, timer));
        }

    }

    IEnumerator SpecialAttackVignetteModification(Vignette Vignette, float timer)
    {
        // The getter lambda assigns DefaultIntensityValue before returning it, so the tween always
        // starts from the default (e.g. from the default to 0.32) rather than from the current
        // intensity.
        DOTween.To(() => Vignette.intensity.value = DefaultIntensityValue, // reading the value
        x => Vignette.intensity.value = x,                                  // changing the value
        0.32f, 1f);                                        // tweened value, duration

        // The wait starts as soon as the tween starts, so timer counts from the start of the
        // one-second rise, not from its end.
        yield return new WaitForSeconds(timer);


        DOTween.To(() => Vignette.intensity.value = 0.32f, // reading the value
        x => Vignette.intensity.value = x,                                  // changing the value
        DefaultIntensityValue, 1f);             //Reset it back to normal
    }

    IEnumerator SpecialAttackWhiteBalanceModification(WhiteBalance WhiteBalance, float timer)
    {
        // Temperature is forced to 0 by the getter, then tweened to 50 over one second; the second
        // tween forces 50 and returns to 0.
        DOTween.To(() => WhiteBalance.temperature.value = 0f, // reading the value
        x => WhiteBalance.temperature.value = x,                                  // changing the value
        50f, 1f);                                        // tweened value, duration

        yield return new WaitForSeconds(timer);


        DOTween.To(() => WhiteBalance.temperature.value = 50f, // reading the value
        x => WhiteBalance.temperature.value = x,                                  // changing the value
        0f, 1f);             //Reset it back to normal
    }


    void Start()
    {
        if (Volume.profile.TryGet(out Vignette Vignette))
        {
            StartCoroutine(SpecialAttackVignetteModification(Vignette, BattleManager.instances.timeToWaitForCanvas));
        }
    }

    void Update()
    {
    }
}
