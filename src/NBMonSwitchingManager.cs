/*
 * Lets the player reorder the team in Team1Information's TeamManager by picking one member, then
 * the member it trades places with. The picked member is parked at index 0 of this object's own
 * TeamManager list. A non-empty NBMonThatWantToSwitch_Text marks a pending switch, and the refresh
 * methods read that text to decide which buttons show. Every action reruns the three refresh
 * methods in this order, because the second hides all place-with buttons and the third shows them
 * again.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NBMonSwitchingManager : MonoBehaviour
{
    [SerializeField][Header("Main Component!")] GameObject Team1Information;

    [SerializeField]
    [Header("Testing Component")]
    List<TextMeshProUGUI> NBMonName_Text;

    [SerializeField]
    TextMeshProUGUI NBMonThatWantToSwitch_Text;


    //====================================
    [SerializeField]
    [Header("Buttons for Switching Function")]
    List<Button> NBMon_Switch_Button;

    [SerializeField]
    List<Button> NBMon_SwitchPlaceWith_Button;

    [SerializeField]
    Button CancelSwitchButton;


    /// <summary>
    /// Team slot chosen by SwitchButton, and read by SwitchWithButton to know where the parked
    /// member came from.
    /// </summary>
    int SlotThatWantToSwitch;

    public void Start()
    {
        RefreshNBMonText();
        RefreshNBMonButton();
        RefreshNBMonToSwitchWithButton();
    }

    public void RefreshNBMonText()
    {
        // Writes label i for each team entry and assumes there are at least as many labels as
        // entries; labels past the team's end keep their earlier text.
        for(int i = 0; i < Team1Information.GetComponent<TeamManager>().teamList.Count; i++)
        {
            NBMonName_Text[i].text = Team1Information.GetComponent<TeamManager>().teamList[i].nickName;
        }
    }

    public void RefreshNBMonButton()
    {
        for(int i = 0; i < NBMonName_Text.Count; i++)
        {
            NBMon_SwitchPlaceWith_Button[i].gameObject.SetActive(false);
            if (NBMonName_Text[i].text != string.Empty)
            {
                NBMon_Switch_Button[i].gameObject.SetActive(true);
            }
            else
            {
                NBMon_Switch_Button[i].gameObject.SetActive(false);
            }

            // While a switch is pending every switch button is hidden, so a second member can't be
            // picked until the first is placed or cancelled.
            if (NBMonThatWantToSwitch_Text.text != string.Empty)
            {
                NBMon_Switch_Button[i].gameObject.SetActive(false);
            }
        }
    }

    public void RefreshNBMonToSwitchWithButton()
    {
        for (int i = 0; i < NBMonName_Text.Count; i++)
        {
            if (NBMonName_Text[i].text != string.Empty)
            {
                NBMon_SwitchPlaceWith_Button[i].gameObject.SetActive(true);
            }
            else
            {
                NBMon_SwitchPlaceWith_Button[i].gameObject.SetActive(false);
            }

            if(NBMonThatWantToSwitch_Text.text != string.Empty)
            {
                CancelSwitchButton.gameObject.SetActive(true);
            }
            else
            {
                // With nothing pending, the place-with buttons and the cancel button are hidden
                // even for filled slots.
                NBMon_SwitchPlaceWith_Button[i].gameObject.SetActive(false);
                CancelSwitchButton.gameObject.SetActive(false);
            }
        }
    }

    public void SwitchButton(int NBMonThatWantToSwitch)
    {
        SwitchFunction(NBMonThatWantToSwitch);

        RefreshNBMonText();
        RefreshNBMonButton();
        RefreshNBMonToSwitchWithButton();

        // The picked slot's own place-with button is hidden so that it can't be swapped with
        // itself.
        NBMon_SwitchPlaceWith_Button[NBMonThatWantToSwitch].gameObject.SetActive(false);
    }

    void SwitchFunction(int NBMonThatWantToSwitch)
    {
        // Appends an entry so that index 0 exists, then parks the picked member there.
        this.gameObject.GetComponent<TeamManager>().teamList.Add(null);
        this.gameObject.GetComponent<TeamManager>().teamList[0] = Team1Information.GetComponent<TeamManager>().teamList[NBMonThatWantToSwitch];

        NBMonThatWantToSwitch_Text.text = this.gameObject.GetComponent<TeamManager>().teamList[0].nickName;

        SlotThatWantToSwitch = NBMonThatWantToSwitch;
    }

    public void SwitchWithButton(int NBMonThatWantToBeSwitched)
    {
        SwitchWithFunction(SlotThatWantToSwitch, NBMonThatWantToBeSwitched);
    }

    public void SwitchWithFunction(int NBMonThatWantToSwitch, int NBMonThatWantToBeSwitched)
    {
        // Three-step swap through the parked copy: with team [A, B, C], picking 0 parks A, then
        // picking 2 writes C into slot 0 and A into slot 2, giving [C, B, A].
        Team1Information.GetComponent<TeamManager>().teamList[NBMonThatWantToSwitch] = Team1Information.GetComponent<TeamManager>().teamList[NBMonThatWantToBeSwitched];
        Team1Information.GetComponent<TeamManager>().teamList[NBMonThatWantToBeSwitched] = this.gameObject.GetComponent<TeamManager>().teamList[0];

        this.gameObject.GetComponent<TeamManager>().teamList.RemoveAt(0);

        NBMonThatWantToSwitch_Text.text = string.Empty;

        RefreshNBMonText();
        RefreshNBMonButton();
        RefreshNBMonToSwitchWithButton();
    }

    public void CancelSwitch()
    {
        // Drops the parked member; the team itself is only written by SwitchWithFunction, so it
        // stays as it was.
        this.gameObject.GetComponent<TeamManager>().teamList.RemoveAt(0);

        NBMonThatWantToSwitch_Text.text = string.Empty;

        RefreshNBMonText();
        RefreshNBMonButton();
        RefreshNBMonToSwitchWithButton();
    }


}
