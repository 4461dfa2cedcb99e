/*
 * Lists named music entries, each pairing a name with an AudioSource, plus a current entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicDatabase : MonoBehaviour
{
    /// <summary>
    /// Serializable, so the entries can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class MusicData
    {
        public string audioName;
        public AudioSource audioSources;
    }

    public List<MusicData> musicDatas;

    public MusicData currentMusic;
}
