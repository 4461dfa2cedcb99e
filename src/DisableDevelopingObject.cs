/*
 * On Start, deactivates every GameObject listed in DevObjectWantsToBeRemoved; Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableDevelopingObject : MonoBehaviour
{
    public List<GameObject> DevObjectWantsToBeRemoved;
    void Start()
    {
        foreach(GameObject devObject in DevObjectWantsToBeRemoved)
        {
            devObject.SetActive(false);
        }
    }

    private void Update()
    {
        
    }
}
