/*
 * Stores two public strings named for player and enemy team JSON; it has no behaviour of its own.
 */
using UnityEngine;

public class PlayFabTeamManager : MonoBehaviour
{
    public string PlayerTeamJsonString;
    public string EnemyTeamJsonString;
}
