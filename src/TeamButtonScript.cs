/*
 * Makes the team button pressable unless SwitchedThisTurn is set, and exposes the last enabled
 * copy through the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamButtonScript : MonoBehaviour
{
    public Button TeamButton;
    public bool SwitchedThisTurn;

    public static TeamButtonScript instance;

    void Update()
    {
        
    }

    public void SwitchedThisTurnFunction()
    {
        if(SwitchedThisTurn)
        {
            TeamButton.interactable = false;
        }
        else
        {
            TeamButton.interactable = true;
        }
    }

    void OnEnable()
    {
        instance = this;
    }
}
