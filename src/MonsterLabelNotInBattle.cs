/*
 * Shows a saved team member's stats on a label outside battle and marks that member's team button.
 * The team comes from the TeamManager on ThisPlayerInformation. At Start the first member is
 * shown, one button per member is enabled, and the selected button is tinted green while the
 * others are white. RefreshUIButton switches to the member at a button's index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterLabelNotInBattle : MonoBehaviour
{
    public OnScreenMonsterLabel MonsterLabel;
    public GameObject ThisPlayerInformation;

    public static MonsterLabelNotInBattle instance;

    public List<Button> NBMonTeamButtons;

    /// <summary>
    /// Index of the green button; starts at 0 to match the first member shown.
    /// </summary>
    int SelectedNBmon = 0;

    private void OnEnable()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        RefreshUI();
    }

    public void RefreshButton()
    {
        int buttonIndex = 0;

        // Enables buttons from index 0, one per member; more members than buttons throws, and
        // buttons past the team size keep their state.
        foreach (NBMonDataSave teamMember in ThisPlayerInformation.GetComponent<TeamManager>().teamList)
        {

            NBMonTeamButtons[buttonIndex].interactable = true;
            buttonIndex++;
        }
    }

    void CheckButton()
    {
        for (int i = 0; i < NBMonTeamButtons.Count; i++)
        {
            if (SelectedNBmon == i)
            {
                NBMonTeamButtons[i].gameObject.GetComponent<Image>().color = Color.green;
            }
            else
            {
                NBMonTeamButtons[i].gameObject.GetComponent<Image>().color = Color.white;
            }
        }
    }

    public void RefreshUI()
    {
        NBMonDataSave refreshedNBMon = ThisPlayerInformation.GetComponent<TeamManager>().teamList[0];

        MonsterLabel.UpdateMonsterStatsCanvasBasedOnData(refreshedNBMon);

        RefreshButton();
        CheckButton();
    }

    public void RefreshUIButton(int ButtonNumber)
    {
        // The button index doubles as the team slot, so it must be below the team size.
        NBMonDataSave refreshedNBMon = ThisPlayerInformation.GetComponent<TeamManager>().teamList[ButtonNumber];

        MonsterLabel.UpdateMonsterStatsCanvasBasedOnData(refreshedNBMon);
        SelectedNBmon = ButtonNumber;

        CheckButton();
    }
}
