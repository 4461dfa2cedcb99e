using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Image = UnityEngine.UI.Image;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set on enable, so the last enabled manager is the one that is referenced.
    /// </summary>
    public static TutorialManager instances;

    //Reference in codes
    [SerializeField] private List<DisplayTutorial> tutorialObject;
    public DisplayTutorial currentTutorialObject;
    public GameObject spawnLocation;

    void OnEnable()
    {
        instances = this;
    }
    
    //Call different tutorial function
    public void DisplayATutorial(string tutorialName)
    {
        // Name matching is exact. If names repeat, the last match wins, and an unknown name leaves
        // the current selection unchanged.
        foreach (DisplayTutorial el in tutorialObject)
        {
            if(tutorialName == el.name)
            {
                currentTutorialObject = el;
                // spawnLocation is replaced with the tutorial's prefab.
                spawnLocation = currentTutorialObject.prefab;
            }
        }
    }

    [System.Serializable]
    public class DisplayTutorial
    {
        public string name;
        public GameObject prefab;
        public bool currentlyShowing;

        public void Reset()
        {
        }   
    }
}
