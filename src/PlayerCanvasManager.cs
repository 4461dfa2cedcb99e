/*
 * Holds the team canvas references and shows or hides the team canvas parent and its close button
 * together; the latest enabled instance is kept statically.
 */
using UnityEngine;

public class PlayerCanvasManager : MonoBehaviour
{
    public static PlayerCanvasManager instances;
    public Canvas ThisObjectCanvas;

    [Header("Components")]
    [SerializeField] public GameObject TeamCanvasParent;
    [SerializeField] public GameObject TeamCanvasCloseButton;
    [SerializeField] public GameObject NBMonMeshSpawnLocation;

    private void OnEnable()
    {
        instances = this;
    }
    public void ToggleTeamCanvasManagerParent(bool value)
    {
        TeamCanvasParent.SetActive(value);
        TeamCanvasCloseButton.SetActive(value);
    }

    
}
