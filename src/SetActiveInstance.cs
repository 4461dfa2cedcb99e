/*
 * SetActiveObject turns on every non-null object in the first list, then turns off every non-null
 * object in the second. An object in both lists ends up inactive, because deactivation runs
 * second. Null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetActiveInstance : MonoBehaviour
{
    public List<GameObject> SetActiveTrueObjects;
    public List<GameObject> SetActiveFalseObjects;

    public void SetActiveObject()
    {
        foreach (GameObject objectToActivate in SetActiveTrueObjects)
        {
            if (objectToActivate != null)
            {
                objectToActivate.SetActive(true);
            }
        }

        foreach (GameObject objectToDeactivate in SetActiveFalseObjects)
        {
            if (objectToDeactivate != null)
            {
                objectToDeactivate.SetActive(false);
            }
        }
    }
}
