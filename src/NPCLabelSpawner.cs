using Calcatz.WorldSpaceCanvasUI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

// on Enable, this script will parse a list of NPC names and objects, it's job is to makje a label on their head with a visible text and
// make sure that said NPC can be foundable.

public class NPCLabelSpawner : MonoBehaviour
{
    [System.Serializable]
    public class NPC
    {
        public GameObject NPCGameObject;
        public string NPCName;
    }
    public List<NPC> NPCs;
    public GameObject spawnNamePrefab;

    /// <summary>
    /// Creates one name label per NPC entry. The label prefab must have TMP_Text,
    /// PlayerDistanceDisabler, WorldSpaceUIElement and a child named QuestWaypointPosition.
    /// </summary>
    void Start()
    {
        foreach (NPC npc in NPCs)
        {
            GameObject labelObject = Instantiate(spawnNamePrefab, this.transform.position, this.transform.rotation);
            labelObject.GetComponent<TMP_Text>().text = npc.NPCName;
            labelObject.GetComponent<PlayerDistanceDisabler>().target = npc.NPCGameObject;
            labelObject.GetComponent<WorldSpaceUIElement>().worldSpaceTargetObject = labelObject.transform.Find("QuestWaypointPosition").transform;
            // Labels are parented to this object's parent, so they do not depend on this spawner's
            // own transform.
            labelObject.transform.parent = this.gameObject.transform.parent;
            labelObject.GetComponent<PlayerDistanceDisabler>().player = GameObject.FindGameObjectWithTag("Player");
        }
    }

    void Update()
    {
    }
}
