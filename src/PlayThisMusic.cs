using PixelCrushers.DialogueSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the music for a realm on Start, restoring the last area track stored in ThePrefab instead
/// of using musicName.
/// </summary>
public class PlayThisMusic : MonoBehaviour
{
    // This script is meant to be played on specific Realms, 
    //      which will dictate it should turn on a certain music theme.

    [SerializeField]
    private bool DebugPlayThisMusic = false;
    public LastMusicNamePrefab ThePrefab;
    public MusicManager thisMusicManager;
    [Header("Battle Scene Camera")]
    public Transform BattleCameraPosition;
    
    [SerializeField]
    private List<GameObject> requireFollowingObjectNotActive;

    [SerializeField]
    private bool canPlayOnStart = true;
    // this determines the Music name that will be played, and should be put in the MusicManager's musicDatas in the inspector.
    public string musicName;
    // whether or not this music script should not run on Start(). This svalue should be toggled by other scripts when battle manager is played.
    public bool BattleOnly;

    private void OnEnable()
    {
        UpdateDebugValue();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Battle-only instances skip Start entirely; other scripts play their music later.
        if (BattleOnly == true)
        {
            return;
        }

        if (thisMusicManager == null) { thisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>(); }
        // Any listed object that is active blocks the start music, and the block stays in place
        // for the life of this component.
        CheckCanPlayOnStart();

        if(canPlayOnStart)
        {
            PlayFirstMusic();
        }
        if (DebugPlayThisMusic == true) 
        { 
            Debug.Log("play music" + musicName); 
        }
    }
    public void PlayThisBGM(string Name)
    {
        if (thisMusicManager == null) { thisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>(); }
        thisMusicManager.PlayMusic(Name);
    }
    public void PlayThisSFX(string Name)
    {

        if (thisMusicManager == null) { thisMusicManager = GameObject.FindGameObjectWithTag("MusicManager").GetComponent<MusicManager>(); }
        // Battle sounds play at the battle camera, so BattleCameraPosition must be set.
        thisMusicManager.PlaySFX(Name, BattleCameraPosition.position);
    }

    void UpdateDebugValue()
    {
        if (GameObject.FindGameObjectWithTag("DebugOptions"))
        {
            DebugPlayThisMusic = DebugOptions.instances.DebugPlayThisMusic;
        }
    }

    void CheckCanPlayOnStart()
    {
        if(requireFollowingObjectNotActive != null)
        {
            foreach (GameObject item in requireFollowingObjectNotActive)
            {
                if(item.activeSelf == true)
                {
                    canPlayOnStart = false;
                }
            }
        }
    }

    /// <summary>
    /// Reads LastMusicName, which TriggerMusicOnEnter sets, so re-entering a realm resumes the last
    /// area track.
    /// </summary>
    public void PlayFirstMusic()
    {
        if(ThePrefab != null)
        {
            // Uses thisMusicManager as cached in Start; calling this before Start with no manager
            // assigned throws.
            thisMusicManager.PlayMusic(ThePrefab.LastMusicName);
        }    
    }
}
