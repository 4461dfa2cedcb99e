/*
 * Ties one team-panel slot to a saved monster's data and controls the slot's switch-in button and
 * visibility. ToggleSwitchInButton shows or hides the button and plays its feedback if there is
 * one. It then calls CheckSwitchButton, which hides the button again when the monster is already
 * on the field for team 1 or has fainted. The two alpha methods fade the whole slot in or out and
 * set its interactivity to match.
 */
using UnityEngine;

public class CPMonsterTeamBridge : MonoBehaviour
{
    public string teamId = "Team 1";
    public string monsterId;
    public string uniqueId;

    public int indexLocationCanvas;

    public bool haveContent;

    public NBMonDataSave ThisMonsterData;

    [SerializeField] GameObject switchInButton;

    public OnScreenMonsterLabel onScreenMonsterLabel;
    public OnScreenStatusEffect onScreenStatusEffect;

    public CanvasGroup canvasGroup;

    public CPMonsterTeamBridge ReturnIndexLocationCanvas()
    {
        return this;
    }

    public void ToggleSwitchInButton(bool value)
    {
        switchInButton.SetActive(value);
        // The feedback is searched for on the button and its children, so a button without one is
        // only toggled.
        if (switchInButton.GetComponentInChildren<MoreMountains.Feedbacks.MMFeedbacks>())
            switchInButton.GetComponentInChildren<MoreMountains.Feedbacks.MMFeedbacks>().PlayFeedbacks();
        CheckSwitchButton();
    }

    public void CheckSwitchButton()
    {
        // The checks run only while the button is visible. A uniqueId match with any monster in
        // allMonsterTeam1 hides the button. The fainted test sits inside the loop, so it only
        // applies when that list has at least one entry.
        if(switchInButton.activeInHierarchy)
        {
            foreach(NBMonOnScreen monsterOnScreen in BattleManager.instances.allMonsterTeam1)
            {
                if(uniqueId == monsterOnScreen.gameObject.GetComponent<NBMonOnScreen>().monsterBridge.ThisMonsterData().uniqueId)
                {
                    switchInButton.SetActive(false);
                }
                if(ThisMonsterData.fainted)
                    switchInButton.SetActive(false);
            }
        }
    }

    public void CanvasGroupAlpha1()
    {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
    }

    public void CanvasGroupAlpha0()
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
    }
}
