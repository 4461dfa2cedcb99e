/*
 * While hovered, shows this button's description and clears the keyboard highlight and selection,
 * so mouse and keyboard never both mark an entry.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerSubMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject ThisButtonDescription;
    [SerializeField]
    private MainMenuNavigationKeyboard MainMenuNavigationKeyboard;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log(gameObject.name + " Test.");
        MainMenuNavigationKeyboard.TurnHightsOff();
        // Clearing the flag makes the next W or S start again at Inventory.
        MainMenuNavigationKeyboard.hasButtonSelected = false;
        ThisButtonDescription.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ThisButtonDescription.gameObject.SetActive(false);
    }
}
