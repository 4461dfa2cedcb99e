/*
 * Shows one hover tooltip at a time. A trigger calls UseTimer, AllowCanvas,
 * RepositionCanvasBasedOnLocal and DisplayDataLogic in that order: AllowCanvas picks the skill,
 * passive or status-effect canvas and the data object, DisplayDataLogic copies data from that
 * object into the tooltip, and Update, once any delay has run out, makes the canvas visible and
 * moves it to the mouse every frame. HideCanvas hides it and clears the delay and offsets. The
 * static instances field holds the last enabled instance.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Attach to the =mock 
public class TooltipCanvasManager : MonoBehaviour
{
    public static TooltipCanvasManager instances;
    
    public enum CanvasType { Skillcard, Passive, StatusEffect}
    private CanvasType currentCanvasType;

    //Slot 3: Determine which UI to show in this display
    public bool allowVisible;
    
    //Slot 4: Timer, because we have hold
    private bool timerBlocks;
    /// <summary>
    /// Seconds left before a timed tooltip may show; Update lowers it every frame and releases
    /// timerBlocks once it falls below zero.
    /// </summary>
    private float timerValueCountdown;

    //Slot 5: Action on mouse detection
    public PointerEventData eventData;

    //Slot 6: Adjust position - Misc
    private float positionX, positionY;
    private float adjustX;
    private float adjustY;
    private float borderMargin;

    //Slot 7: For internal use
    private GameObject useGameObject;
    private GameObject referenceParent;
    private GameObject referenceData;
    //Reference

    public GameObject skillCardCanvas;
    public GameObject passiveCardCanvas, statusEffectCanvas;
    private void OnEnable ()
    {
        instances = this;
    }

    void Update()
    {
        timerValueCountdown -= Time.deltaTime;
        if (timerValueCountdown < 0) { timerBlocks = false; }

        // With UseTimer(true, 1) the tooltip appears after about one second of hover; with
        // UseTimer(false, x) timerBlocks is already false, so it appears on the next frame.
        if (allowVisible && !timerBlocks)
        {
            ShowAndSetCanvas();
        }
    }

    public void DisplayDataLogic()
    {
        // Relies on AllowCanvas having set useGameObject and referenceData for the same canvas
        // type first.
        if (currentCanvasType == CanvasType.Skillcard)
        {
            TooltipSkill tooltipSkill = useGameObject.GetComponent<TooltipSkill>();
            OnScreenSkill onScreenSkill = referenceData.GetComponent<OnScreenSkill>();
            tooltipSkill.SetValue(onScreenSkill.skillInfo);
        }

        if (currentCanvasType == CanvasType.Passive)
        {
            TooltipStatusEffect tooltipStatusEffect = useGameObject.GetComponent<TooltipStatusEffect>();
            CCBoxStatusEffect statusEffectBox = referenceData.GetComponent<CCBoxStatusEffect>();
        }

        if (currentCanvasType == CanvasType.StatusEffect)
        {
            TooltipStatusEffect tooltipStatusEffect = useGameObject.GetComponent<TooltipStatusEffect>();
            CCBoxStatusEffect statusEffectBox = referenceData.GetComponent<CCBoxStatusEffect>();
            tooltipStatusEffect.SetValue(statusEffectBox.statusEffectCountGroup);
        }
    }

    public void AllowCanvas(CanvasType canvasType, PointerEventData thisEventData, GameObject inputReferenceParent, GameObject inputReferenceData)
    {
        eventData = thisEventData;
        currentCanvasType = canvasType;
        referenceParent = inputReferenceParent;
        referenceData = inputReferenceData;

        if(currentCanvasType == CanvasType.Skillcard)
        {
            useGameObject = skillCardCanvas;
        }
        else if(currentCanvasType == CanvasType.Passive)
        {
            useGameObject = passiveCardCanvas;
        }
        else if (currentCanvasType == CanvasType.StatusEffect)
        {
            useGameObject = statusEffectCanvas;
        }
        allowVisible = true;
    }

    public void UseTimer(bool inputUseTimer, float inputTimerValue)
    {
        timerBlocks = inputUseTimer;
        timerValueCountdown = inputTimerValue;
    }

    void ShowAndSetCanvas()
    {
        //Make pop-up visible
        useGameObject.GetComponent<CanvasGroup>().alpha = 1f;
        //Measure the pop-up dimension, stops it going off screen
        RectTransform useRectTransform = useGameObject.GetComponent<RectTransform>();
        Vector2 pos = useRectTransform.position;
        float x = pos.x;
        float y = pos.y;
        // Keeps the position at least its size plus borderMargin from each edge: with width 200,
        // margin 100 and a 1920-pixel screen, x is held between 300 and 1620, so a mouse at x 50
        // gives 300 before adjustX is added.
        x = Mathf.Clamp(Input.mousePosition.x, 0f + (useRectTransform.sizeDelta.x) + borderMargin, Screen.width - (useRectTransform.sizeDelta.x) - borderMargin);
        y = Mathf.Clamp((Input.mousePosition.y), 0f + (useRectTransform.sizeDelta.y) + borderMargin, Screen.height - (useRectTransform.sizeDelta.y) - borderMargin);
        positionX = x + adjustX;
        positionY = y + adjustY;
        useRectTransform.position = new Vector3(positionX, positionY);
    }

    public void HideCanvas()
    {
        // Clearing allowVisible stops Update from re-showing the tooltip, and the resets below
        // also clear timerBlocks, so the next AllowCanvas shows at once unless UseTimer sets a new
        // delay.
        allowVisible = false;
        if (useGameObject != null)
        {
            //hide
            useGameObject.GetComponent<CanvasGroup>().alpha = 0f; 
        }

        //Reset all variable related to that
        adjustX = 0f; adjustY = 0f; timerBlocks = false; timerValueCountdown = 0;
    }

    public void RepositionCanvasBasedOnLocal(GameObject initialObject, bool spawnOnTop, float inputAdjustY, float inputAdjustX, float newBorderMargin = 100f)
    {
        adjustY = inputAdjustY;
        //Instead of spawn above the object, spawn below
        if (!spawnOnTop) { adjustY = adjustY * -1; }
        borderMargin = newBorderMargin;
    }
}
