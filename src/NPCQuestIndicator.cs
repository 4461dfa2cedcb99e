/*
 * Holds an NPC's quest indicator renderer, its object and quest count.
 */
using UnityEngine;

public class NPCQuestIndicator : MonoBehaviour
{
    public SpriteRenderer NPCQuestIndicatorSprite;
    public GameObject ThisGameObject;
    public int ThisNPCQuestCount;
}
