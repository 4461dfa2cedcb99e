/*
 * Shows a description for one button on hover, with a sound, only while that button is
 * interactable.
 */
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MoreMountains.Feedbacks;

public class GeneralButtonBehavior : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject DescriptionObject;
    public TextMeshProUGUI DescriptionText;
    public string ThisButtonDescription;

    public Button ThisObjectButton;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(ThisObjectButton.interactable)
        {
            BattleManager.instances.ThisMusic.PlayThisSFX("Button 1");
            DescriptionObject.SetActive(true);
            DescriptionText.text = ThisButtonDescription;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit also checks interactable, so the panel is hidden only for a pressable button.
        if(ThisObjectButton.interactable)
        {
            DescriptionObject.SetActive(false);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
