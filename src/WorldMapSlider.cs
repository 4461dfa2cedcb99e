/*
 * Records whether the left mouse button is held down on this slider, and WorldMapCamera reads this
 * through the static instance. Because instance is set in Start, it stays null until this object's
 * Start has run.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMapSlider : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool sliderUsed;
    public static WorldMapSlider instance;

    void Start()
    {
        instance = this;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left)
        {
            sliderUsed = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            sliderUsed = false;
        }

    }
}
