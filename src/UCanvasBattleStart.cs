/*
 * Drives the battle-start transition through feedback players, a bloom pulse on a post-processing
 * Volume and two canvas fades. BattleStartFeel starts all three together. The white flash, the
 * fade feedback and the loading fade-out run only when their own methods are called. Every tween
 * uses SetUpdate(true) and the coroutine waits in real time, so the sequence still plays when
 * Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using MoreMountains.Feedbacks;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Rendering.Universal;

public class UCanvasBattleStart : MonoBehaviour
{
    public MMFeedbacks mmBattleStart;
    public MMFeedbacks mmBattleStartFade;
    public MMFeedbacks mmBattleWhite;

    public Image WhiteBG;

    public float BloomIntensity = 5;
    public float BloomDuration = 2;

    public float ShowLoadingTextandElementalTimer = 2;
    public CanvasGroup TransitionBattleCanvasGroup;
    public CanvasGroup LoadingTextandElementCanvasGroup;

    public Volume DemoVolume;


    public void BattleStartFeel()
    {
        mmBattleStart.PlayFeedbacks();
        BattleTransitionVolume();
        StartCoroutine(TextAndElementalAnimation());
    }


    public void BattleTransitionVolume()
    {
        if (DemoVolume != null)
        {
            // Only a profile holding a Bloom override is animated; without one, or with no Volume
            // assigned, this step does nothing.
            if (DemoVolume.profile.TryGet(out Bloom bloom))
            {
                // The getter lambda sets the start value as it reads it, so intensity jumps to 0.2
                // and then climbs to BloomIntensity over BloomDuration seconds; scatter likewise
                // starts at 0.759 and falls to 0.
                DOTween.To(() => bloom.intensity.value = 0.2f, x => bloom.intensity.value = x, BloomIntensity,
                    BloomDuration).SetUpdate(true);
                DOTween.To(() => bloom.scatter.value = 0.759f, x => bloom.scatter.value = x, 0.0f,
                    BloomDuration).SetUpdate(true);
            }
        }
    }

    IEnumerator TextAndElementalAnimation()
    {
        // With the default timer of 2, the transition group fades in from 0.5 to 2.5 seconds and
        // the loading group from 2.5 to 4.5 seconds, counted in real time.
        yield return new WaitForSecondsRealtime(.5f);
        TransitionBattleCanvasGroup.DOFade(1, ShowLoadingTextandElementalTimer).SetUpdate(true);
        yield return new WaitForSecondsRealtime(ShowLoadingTextandElementalTimer);
        LoadingTextandElementCanvasGroup.DOFade(1, ShowLoadingTextandElementalTimer).SetUpdate(true);
    }

    public void TextAndElementalAnimationReverse()
    {
        // Only the loading group fades out; the transition group keeps its alpha.
        LoadingTextandElementCanvasGroup.DOFade(0, ShowLoadingTextandElementalTimer).SetUpdate(true);
    }

    public void BattleStartWhite()
    {
        mmBattleWhite.PlayFeedbacks();
    }

    public void BattleStartFade()
    {
        mmBattleStartFade.PlayFeedbacks();
    }
}
