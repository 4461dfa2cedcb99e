using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Image = UnityEngine.UI.Image;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set on enable, so the last enabled manager is the one that is referenced; dialogue Lua calls
    /// DisplayATutorial on it.
    /// </summary>
    public static TutorialManager instances;

    //Reference in codes
    [SerializeField] private List<DisplayTutorial> tutorialObject;
    public DisplayTutorial currentTutorialObject;
    public GameObject spawnLocation;

    void OnEnable()
    {
        instances = this;
        Lua.RegisterFunction("DisplayATutorial", this, SymbolExtensions.GetMethodInfo(() => DisplayATutorial(string.Empty)));
    }
    
    //Call different tutorial function
    public void DisplayATutorial(string tutorialName)
    {
        // Name matching is exact. If names repeat, the last match wins, and an unknown name leaves
        // the current selection unchanged.
        foreach (DisplayTutorial tutorial in tutorialObject)
        {
            if(tutorialName == tutorial.name)
            {
                currentTutorialObject = tutorial;
                // The tutorial's prefab is shown under spawnLocation.
                Instantiate(currentTutorialObject.prefab, spawnLocation.transform);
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
