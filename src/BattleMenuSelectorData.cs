/*
 * Drives one entry of the battle base menu and keeps BattleCanvasManager.currentSelectedMenu in
 * step with mouse hover. Hovering sets the shared selection and plays MMFeedbacks animations. An
 * unselect request waits until any running select animation finishes, which Update checks each
 * frame. Keyboard navigation calls the same PlaySelectedFeedback and PlayUnselectedFeedback.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Feedbacks;
using UnityEngine.EventSystems;

public class BattleMenuSelectorData : MonoBehaviour, IPointerEnterHandler
{
    [SerializeField]private BattleCanvasManager.SelectorInputType selectorInputType;

    [SerializeField]private MMFeedbacks onSelectedFeedback;
    [SerializeField]private MMFeedbacks onUnSelectedFeedback;

    private bool shouldUnselectSpecialCondition;

    public Image SelectorIcon;
    public Image SelectorBG;
    public string SFXName = "Button 1";

    public void OnHoverBattleMenu()
    {
        // Only a change of selection animates, so hovering the entry that is already current does
        // nothing.
        if(BattleCanvasManager.instances.currentSelectedMenu != selectorInputType)
        {
            if(BattleCanvasManager.instances.currentSelectedMenu != BattleCanvasManager.SelectorInputType.None)
            {
                BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
            }
            SelectThisState();

            // Looked up after SelectThisState, so it refers to the selection just set.
            BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlaySelectedFeedback();
        }
    }

    /// <summary>
    /// Setting the selection to None means keyboard navigation skips its unselect animation until
    /// something is selected again.
    /// </summary>
    public void OnHoverExit()    
    {
        BattleCanvasManager.instances.ReturnCurrentMenuButton().GetComponent<BattleMenuSelectorData>().PlayUnselectedFeedback();
        UnselectedState();
    }

    public void ResetsColor()
    {
        SelectorIcon.color = Color.white;
        SelectorBG.color = Color.black;
    }

    public void PlaySelectedFeedback()
    {
        // Cancels any pending deferred unselect, so it can't play after a fresh select.
        shouldUnselectSpecialCondition = false;
        onSelectedFeedback?.PlayFeedbacks();
    }

    public void PlayUnselectedFeedback()
    {
        // If the select animation is still running, the unselect is deferred to Update instead of
        // cutting that animation off.
        if(onSelectedFeedback.IsPlaying)
        {
            shouldUnselectSpecialCondition = true;
        }
        else
        {
            onUnSelectedFeedback?.PlayFeedbacks();
        }
    }

    private void Update()
    {
        if(shouldUnselectSpecialCondition)
        {
            if(!onSelectedFeedback.IsPlaying)
            {
                shouldUnselectSpecialCondition = false;
                onUnSelectedFeedback?.PlayFeedbacks();
            }
        }
    }

    private void UnselectedState()
    {
        BattleCanvasManager.instances.currentSelectedMenu = BattleCanvasManager.SelectorInputType.None;
    }

    private void SelectThisState()
    {
        BattleCanvasManager.instances.currentSelectedMenu = selectorInputType;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Plays the hover sound only. Selection changes come from OnHoverBattleMenu.
        BattleManager.instances.ThisMusic.PlayThisSFX(SFXName);
    }
}
