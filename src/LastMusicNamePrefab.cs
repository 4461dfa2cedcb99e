/*
 * Stores a previous and a current music name as plain public strings.
 */
using UnityEngine;

public class LastMusicNamePrefab : MonoBehaviour
{
    public string LastMusicName;
    public string CurrentMusicName;
}
