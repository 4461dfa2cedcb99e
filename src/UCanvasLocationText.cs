/*
 * Shows a location label each time LocationTextCanvasTrigger is called, by fading its canvas group
 * in, holding it and fading it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MoreMountains.Feedbacks;
using DG.Tweening;

public class UCanvasLocationText : MonoBehaviour
{
    public CanvasGroup ThisCanvasGroup;

    public MMFeedbacks mmUCanvasTrigger;

    public float timer = 0.5f;

    public void LocationTextCanvasTrigger()
    {
        StartCoroutine(PlayCanvasAnimation());
    }

    IEnumerator PlayCanvasAnimation()
    {
        ThisCanvasGroup.DOFade(1, timer);
        // The wait counts from the start of the fade-in in scaled time, so with timer 0.5 the
        // label is fully visible from 0.5 to 2 seconds and gone at 2.5; while Time.timeScale is
        // zero it stays on screen.
        yield return new WaitForSeconds(2f);
        ThisCanvasGroup.DOFade(0, timer);
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
