/*
 * Hides a text label by setting its font size to 0 whenever the player is at least radius away
 * from target, comparing squared distance (radius 3 means 9) to avoid a square root.
 */
using Opsive.UltimateCharacterController.Character;
using TMPro;
using UnityEngine;

public class PlayerDistanceDisabler : MonoBehaviour
{
    public GameObject target;
    public int radius = 3;
    public int fontSize = 24;

    TMP_Text textRenderer;
    public GameObject player;

    void Start()
    {
        textRenderer = GetComponent<TMP_Text>();
    }

    void Update()
    {
        if ((player.transform.position - target.transform.position).sqrMagnitude < radius * radius)
        {
            textRenderer.fontSize = fontSize;
        }
        else
        {
            textRenderer.fontSize = 0;
        }
    }
}
