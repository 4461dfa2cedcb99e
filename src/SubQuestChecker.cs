/*
 * Switches all minimap waypoints of a multi-location quest on or off together. QuestActivated
 * records the last switch, so each method acts only on a change and repeated calls leave the
 * waypoints untouched. QuestManager also hides single waypoints by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubQuestChecker : MonoBehaviour
{
    public List<GameObject> MultipleQuestWayPointsInMiniMap;
    public bool QuestActivated;
    public void EnableAllMultipleQuestWayPointsOnMiniMap()
    {
        if (QuestActivated == false)
        {
            QuestActivated = true;
            foreach (GameObject WayPoint in MultipleQuestWayPointsInMiniMap)
            {
                WayPoint.SetActive(true);
            }
        }
    }
    
    public void DisableAllMultipleQuestWayPointsOnMiniMap()
    {
        if (QuestActivated == true)
        {
            QuestActivated = false;
            foreach (GameObject WayPoint in MultipleQuestWayPointsInMiniMap)
            {
                WayPoint.SetActive(false);
            }
        }
    }
}
