/*
 * Fades a popup's canvas group in and out with DOTween, on unscaled time so it still plays while
 * the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class NewQuestPopup : MonoBehaviour
{
    public TextMeshProUGUI QuestTitleText;
    public CanvasGroup ThisCanvasGroup;
    public Animation ThisAnimation;
    public float Timer;

    public void PlayAnimation()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(PopUpAnimation());
        }
    }

    IEnumerator PopUpAnimation()
    {
        ThisCanvasGroup.DOFade(1, Timer / 2).SetUpdate(true);
        // Example: a Timer of 2 fades in over 1 second, stays fully shown for 1 more, then fades
        // out over 1.
        yield return new WaitForSecondsRealtime(Timer);
        ThisCanvasGroup.DOFade(0, Timer / 2).SetUpdate(true);
    }
}
