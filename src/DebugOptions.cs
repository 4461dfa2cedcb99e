/*
 * Holds two music debug toggles and exposes the last enabled instance statically.
 */
using UnityEngine;

public class DebugOptions : MonoBehaviour
{
    public static DebugOptions instances;

    public bool DebugPlayThisMusic;
    public bool DebugMusicManager;

    void OnEnable()
    {
        instances = this;
    }
}
