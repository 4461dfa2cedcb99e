/*
 * Steps RealmManager's current index left or right, kept within 0 and ReturnMaxIndex, then
 * refreshes the current realm, its UI and the arrow buttons. Both arrows are visible and usable
 * except at an end of the list, where that side is hidden.
 */
using UnityEngine;

public class RealmNavigator : MonoBehaviour
{
    [SerializeField] private GameObject leftButton;
    [SerializeField] private GameObject rightButton;
    
    void Start()
    {
        UpdateButtonUIObject();
    }

   
    void Update()
    {
        
    }

    public void ChangeIndex(string leftOrRight)
    {
        Debug.Log("Pressed");
        // Any string other than the two handled leaves the index as it is but still refreshes
        // everything.
        if(leftOrRight == "Left")
        {
            if (RealmManager.instances.currentRealmIndex > 0)
            {
                RealmManager.instances.currentRealmIndex--;
            }
        }
        else if(leftOrRight == "Right")
        {
            if(RealmManager.instances.currentRealmIndex < RealmManager.instances.ReturnMaxIndex())
            {
                RealmManager.instances.currentRealmIndex++;
            }
        }
        

        // The index must change before these calls, because the realm, UI text and counter are all
        // read from it.
        RealmManager.instances.UpdateCurrentRealmWithIndex();
        RealmManager.instances.UpdateRealmUI();
        UpdateButtonUIObject();
    }

    void UpdateButtonUIObject()
    {
        CanvasGroup leftUI = leftButton.GetComponent<CanvasGroup>();
        CanvasGroup rightUI = rightButton.GetComponent<CanvasGroup>();

        // Both arrows are turned on first, so only the end check below decides what is hidden.
        ToggleCanvasGroup(true, leftUI);
        ToggleCanvasGroup(true, rightUI);

        if (RealmManager.instances.currentRealmIndex == 0)
        {
            ToggleCanvasGroup(false, leftUI);
        }

        else if (RealmManager.instances.currentRealmIndex == RealmManager.instances.ReturnMaxIndex())
        {
            ToggleCanvasGroup(false, rightUI);
        }
        
    }

    void ToggleCanvasGroup(bool turnOn, CanvasGroup canvasGroup)
    {
        // Alpha is fully visible or fully transparent, and interactable follows the same flag.
        int alphaValue = 0;

        if(turnOn == true)
        {
            alphaValue = 1;
        }

        canvasGroup.alpha = alphaValue;
        canvasGroup.interactable = turnOn;
    }
}
