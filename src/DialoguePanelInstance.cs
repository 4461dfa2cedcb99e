using UnityEngine;



/// <summary>
/// Tracks whether the dialogue panel is open in a static flag other scripts can read.
/// </summary>
public class DialoguePanelInstance : MonoBehaviour
{
    public static DialoguePanelInstance instance;
    public GameObject Panel;

    public static bool DialoguePanelIsOpen;

    // Update is called once per frame
    void Update()
    {
        //If the scene change then this particular script may get deleted, for that reason we wanna have a new one
        if(instance != this)
        {
            instance = this;
        }
        
        // Mirrors the panel's active state into the static flag, writing only when it changes.
        if(Panel.activeInHierarchy)
        {
            //This mean is open
            if(!DialoguePanelIsOpen)
            {
                //Update the staic data
                DialoguePanelIsOpen = true;
            }
        }
        else
        {
            //Dialogue Panel wasn't open in first place...
            if(DialoguePanelIsOpen)
            {
                DialoguePanelIsOpen = false;
            }
        }
    }
}
