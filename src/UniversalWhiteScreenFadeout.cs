/*
 * Sets the white screen fully opaque on Start, then fades its alpha to 0 over Timer seconds (0.2
 * by default).
 */
using DG.Tweening;
using UnityEngine;

public class UniversalWhiteScreenFadeout : MonoBehaviour
{
    public CanvasGroup WhiteScreenCanvasGroup;
    public float Timer = 0.2f;
    public void Start()
    {
        WhiteScreenCanvasGroup.alpha = 1;
        WhiteScreenCanvasGroup.DOFade(0, Timer);
    }


}
