/*
 * Keeps the latest enabled instance in a static field and, on request, points the sibling HUD
 * navigation component at the current player's transform.
 */
using UnityEngine;
using DG.Tweening;
using SickscoreGames.HUDNavigationSystem;

public class HUDPlayerFinder : MonoBehaviour
{
    public static HUDPlayerFinder instances;

    void OnEnable()
    {
        instances = this;
    }

    public void AllocatePlayerController()
    {
        this.gameObject.GetComponent<HUDNavigationSystem>().PlayerController = PlayerManagerScene.instances.currentPlayer.transform;
    }

    void Update()
    {
        
    }
}
