using System.Collections.Generic;
using UnityEngine;

public class SetActiveInstance : MonoBehaviour
{
    public List<GameObject> SetActiveTrueObjects;
    public List<GameObject> SetActiveFalseObjects;

    /// <summary>
    /// The true list is processed before the false list, so an object in both lists ends up
    /// inactive. Null entries are skipped.
    /// </summary>
    public void SetActiveObject()
    {
        foreach (GameObject obj in SetActiveTrueObjects)
        {
            if (obj != null)
            {
                obj.SetActive(true);
            }
        }

        foreach (GameObject obj in SetActiveFalseObjects)
        {
            if (obj != null)
            {
                obj.SetActive(false);
            }
        }
    }
}
