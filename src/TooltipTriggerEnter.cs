using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

//Attach this script to anything that is attached an EventTrigger with a PointerEnterCode
public class TooltipTriggerEnter : MonoBehaviour, IPointerEnterHandler
{
    //These variables were pasted from the manager, allow on different variation, eg. spawn below this location or marginal from the border
    public bool spawnOnTopOfThisObject = true;
    
    /// <summary>
    /// Chooses which tooltip canvas opens and which component is read from dataLocation.
    /// </summary>
    public TooltipCanvasManager.CanvasType passCanvasType;
    public float borderMarginValue = 100f;
    /// <summary>
    /// This object must carry the component that matches passCanvasType.
    /// </summary>
    public GameObject dataLocation;
    public float adjustY, adjustX;
    public float timerCountdown = 1f;
    public bool useTimer;

    /// <summary>
    /// Turning this off stops this object from opening a tooltip on hover.
    /// </summary>
    [Header("Debug Mode")]
    public bool DoWeNeedThisFunction = true;

    //Allow pointer event data on hover and activate tooltip
    public void OnPointerEnter(PointerEventData eventData)
    {
        if(DoWeNeedThisFunction)
        {
            TriggerTooltipCanvasManager(eventData);
        }
    }

    private void TriggerTooltipCanvasManager(PointerEventData eventData)
    {
        // The timer must be set before AllowCanvas, because Update may show the canvas as soon as
        // allowVisible is true.
        TooltipCanvasManager.instances.UseTimer(useTimer, timerCountdown);

        //Reference the pointerEventData from this object
        TooltipCanvasManager.instances.AllowCanvas(passCanvasType, eventData, gameObject, dataLocation);
        TooltipCanvasManager.instances.RepositionCanvasBasedOnLocal(this.gameObject, spawnOnTopOfThisObject, adjustY, adjustX, borderMarginValue);
        // Runs last, because it reads the canvas and data that AllowCanvas set.
        TooltipCanvasManager.instances.DisplayDataLogic();
    }
}
