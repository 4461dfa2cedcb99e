// Stand-in for Sickscore Games' HUD Navigation System: the system holds the player transform the
// HUD follows.
using UnityEngine;

namespace SickscoreGames.HUDNavigationSystem
{
    public class HUDNavigationSystem : MonoBehaviour
    {
        public Transform PlayerController;
    }
}
