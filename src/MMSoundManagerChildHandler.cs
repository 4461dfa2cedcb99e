/*
 * Keeps a list of this object's direct children and unmutes the AudioSource of any child that is
 * inactive in the hierarchy. FindChild rebuilds the list when the child count has changed and then
 * always runs the unmute pass. Start and Update are empty, so both methods run only when something
 * calls them.
 */
using System.Collections.Generic;
using UnityEngine;

public class MMSoundManagerChildHandler : MonoBehaviour
{
    

    public List<GameObject> MMSoundManagerChilds;
    int CurrentChildCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FindChild()
    {
        // The list is rebuilt only when the count differs, so a change that keeps the same count
        // keeps the old list.
        if (CurrentChildCount != transform.childCount)
        {
            MMSoundManagerChilds.Clear();
            
            CurrentChildCount = transform.childCount;

            for (int i = 0; i < CurrentChildCount; i++)
            {
                MMSoundManagerChilds.Add(transform.GetChild(i).gameObject);
            }
        }
        
        CheckIfChildMuted();
    }

    public void CheckIfChildMuted()
    {
        foreach (GameObject Child in MMSoundManagerChilds)
        {
            if (!Child.gameObject.activeInHierarchy && !Child.gameObject.activeInHierarchy)
            {
                // Each child needs an AudioSource here, because GetComponent's result is used
                // without a null check.
                if (Child.GetComponent<AudioSource>().mute)
                    Child.GetComponent<AudioSource>().mute = false;
          
            }

        }
    }
    
}
