/*
 * Writes one realm into the realm panel: video clip, texts, entry cost rows, the open or closed
 * box with its button, and a position counter. The counter is 1-based and read from RealmManager,
 * so index 2 of 5 realms shows "3/5"; the index must be updated before this runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class RealmUI : MonoBehaviour
{
    [SerializeField] private VideoPlayer videoPlayer;
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private TextMeshProUGUI reward;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] TextMeshProUGUI status;
    [SerializeField] TextMeshProUGUI realmType;
    [SerializeField] TextMeshProUGUI gateRank;

    //Enter Cost Properties
    [SerializeField] private GameObject enterEnergyObject;
    [SerializeField] private TextMeshProUGUI enterEnergyCost;
    [SerializeField] private GameObject enterRESObject;
    [SerializeField] private TextMeshProUGUI enterRESCost;
    [SerializeField] private GameObject enterRECObject;
    [SerializeField] private TextMeshProUGUI enterRECCost;

    //Portal Properties
    [SerializeField] private TextMeshProUGUI currentRealmPositionText;

    [SerializeField] private GameObject openRealmBox;
    [SerializeField] private GameObject closedRealmBox;
    [SerializeField] private Button clickButton;

    public void UpdateRealmUI(RealmData realmData)
    {
        videoPlayer.clip = realmData.videoClip;
        title.text = realmData.title;
        description.text = realmData.description;
        status.text = realmData.status;
        realmType.text = realmData.realmType;
        reward.text = realmData.rewardList;
        gateRank.text = realmData.gateRank;

        #region Enter Cost Text

        // A row shows for any nonzero cost, so a negative cost such as -3 is shown as "-3".
        if (realmData.enterEnergyCost != 0)
        {
            enterEnergyObject.SetActive(true);
            enterEnergyCost.text = realmData.enterEnergyCost.ToString();
        }
        else
        {
            enterEnergyObject.SetActive(false);
        }

        if (realmData.enterRESCost != 0)
        {
            enterRESObject.SetActive(true);
            enterRESCost.text = realmData.enterRESCost.ToString();
        }
        else
        {
            enterRESObject.SetActive(false);
        }

        if (realmData.enterRECCost != 0)
        {
            enterRECObject.SetActive(true);
            enterRECCost.text = realmData.enterRECCost.ToString();
        }
        else
        {
            enterRECObject.SetActive(false);
        }

        #endregion

        // Both boxes are hidden first, so exactly one is visible afterwards.
        openRealmBox.SetActive(false);
        closedRealmBox.SetActive(false);

        // Exact, case-sensitive match; any other status, including empty, shows the closed box and
        // hides the button.
        if(realmData.status == "Open")
        {
            openRealmBox.SetActive(true);
            clickButton.gameObject.SetActive(true);
        }
        else
        {
            closedRealmBox.SetActive(true);
            clickButton.gameObject.SetActive(false);
        }

        //Portal Text
        currentRealmPositionText.text = string.Format("{0}/{1}",(RealmManager.instances.currentRealmIndex+1),RealmManager.instances.ReturnMaxIndex()+1);
       
    }
}
