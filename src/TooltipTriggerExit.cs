using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

//Attach this script to anything that is attached an EventTrigger with a PointerExitCode
public class TooltipTriggerExit : MonoBehaviour, IPointerExitHandler
{
    public void OnPointerExit(PointerEventData eventData)
    {
        // Any exit hides whichever tooltip is open, not only the one this object opened.
        TooltipCanvasManager.instances.HideCanvas();
    }
}
