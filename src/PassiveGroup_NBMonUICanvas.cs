/*
 * Shows and hides a passive skill tooltip for one UI entry. On pointer enter and exit it looks up
 * the passive named by the PassiveName label's current text and hands any match to the canvas
 * manager.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PassiveGroup_NBMonUICanvas : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private PassiveDatabase PassiveDatabase;
    [SerializeField] private NBMonUICanvas_Manager NBMonUICanvas_Manager_Passive_Tooltip;
    [Header("UI Components")]
    public TextMeshProUGUI PassiveName;
    public Image PassiveImage;

    public void OnPointerEnter(PointerEventData eventData)
    {
        // enable tooltip UI and insert data.
        PassiveDatabase.PassiveInfo PassiveReference = PassiveDatabase.FindPassiveSkill(PassiveName.text);
        // A name with no match in the database leaves the tooltip untouched.
        if (PassiveReference != null)
        {
            NBMonUICanvas_Manager_Passive_Tooltip.InsertPassiveSkillTooltip(PassiveReference);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit repeats the lookup from the label text, so text changed during the hover makes exit
        // use a different passive.
        PassiveDatabase.PassiveInfo PassiveReference = PassiveDatabase.FindPassiveSkill(PassiveName.text);
        if (PassiveReference != null)
        {
            NBMonUICanvas_Manager_Passive_Tooltip.OnExitPassiveSkill(PassiveReference);
        }
    }
}
