/*
 * Central audio player built on MMSoundManager events. PlayMusic, PlaySFX and the two voice
 * methods look up a clip by name in their inspector lists and trigger a play event, and on enable
 * all four are registered as Lua functions for the Dialogue System. Music changes go through the
 * FadeInMusic coroutine, which fades the Music track out, swaps the clip and fades it back in.
 * Each frame, Update moves Volume toward a lowered target while sneakIsOn or
 * IsPlayerOpeningMainMenu is set, or back toward the saved BGM volume otherwise, and applies it
 * through DampingBGM. currentMusic is the shared state that decides whether a play request changes
 * anything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using MoreMountains.Tools;
using UnityEngine.Serialization;

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour
{
    [SerializeField]
    private bool DebugMusicManager = false;
    public static MusicManager instances;

    public GameObject MMSoundManagerObject;
    public MMSoundManager MMSoundManager;
    public MMSoundManagerChildHandler ThisMMSoundChildHandler;
    public BGMSFXVolumeData BGMSFXVolumeData;

    [Header("Debugging Mode Only")]
    public bool MuteMusic;

    [Header("Bools")]
    public bool sneakIsOn = false;
    public bool IsPlayerOpeningMainMenu = false;

    [Tooltip("Typically leave unticked so temporary Dialogue Managers don't unregister your functions.")]
    [SerializeField] private bool unregisterOnDisable = false;

    [System.Serializable]
    public class MusicData
    {
        public string audioName;
        public AudioClip MusicClip;
        public int id;
    }

    public List<MusicData> musicDatas;
    public List<MusicData> sfxDatas;
    public List<MusicData> nbmonVoiceDatas;
    public List<MusicData> npcVoiceDatas;

    public MusicData currentMusic;
    public MusicData currentSFX;
    [SerializeField]
    private MMSoundManagerPlayOptions defaultMusicOption ;
    [SerializeField]
    [FormerlySerializedAs("defaulSFXOption")]
    private MMSoundManagerPlayOptions defaultSFXOption;
    [SerializeField]
    private MMSoundManagerPlayOptions defaultNBMonVoiceOption;
    [SerializeField]
    private MMSoundManagerPlayOptions defaultNPCVoiceOption;
    Vector3 emptyVector = new Vector3(0, 1f, 0);
    [Header("Sneaking Volumes")]
    public float VolumeOnSneak = 0.4f;
    [Header("Volume Changes Rate")]
    public float VolumeRate = 5.0f;
    public float Volume = 1f;
    public float FadeoutTimer = 1.0f;
    public float FadeinTimer = 1.0f;
    private void OnEnable()
    {
        if (instances == null)
        {
            // Only the first enabled instance becomes the static reference; later ones still run
            // but are not reachable through instances.
            instances = this;
        }
        UpdateDebugValue();
        OnEnableDialog();
        if (MMSoundManagerObject == null)
        {
            MMSoundManagerObject = GameObject.Find("MMSoundManager");
            if (MMSoundManagerObject != null)
            {
                MMSoundManager = MMSoundManagerObject.GetComponent<MMSoundManager>();
            }
        }
        // Volume starts at the saved BGM level, so Update only moves it once sneaking or the menu
        // flag changes.
        Volume = BGMSFXVolumeData.BGMVolumeData;
    }
    public void Update()
    {
        // Update Volume if IsPlayerOpeningMainMenu
        if (IsPlayerOpeningMainMenu==true || sneakIsOn==true)
        {
            // The target is VolumeOnSneak times the saved level, for example 0.4 × 1 = 0.4. At
            // VolumeRate 5 with 0.02 s unscaled frames, Volume drops 0.1 per frame and reaches 0.4
            // from 1 in six frames, with the clamp stopping any overshoot.
            if (Volume > VolumeOnSneak*BGMSFXVolumeData.BGMVolumeData)
            {
                // Unscaled time keeps the fade running even when timeScale is 0.
                Volume -= Time.unscaledDeltaTime * VolumeRate;
                if (Volume < VolumeOnSneak*BGMSFXVolumeData.BGMVolumeData)
                {
                    Volume = VolumeOnSneak*BGMSFXVolumeData.BGMVolumeData;
                }
                DampingBGM(Volume);
            }
        }
        // Restores toward the saved level at the same rate, clamped so it never passes that level.
        if (sneakIsOn == false && IsPlayerOpeningMainMenu == false && Volume < BGMSFXVolumeData.BGMVolumeData)
        {
            Volume += Time.unscaledDeltaTime * VolumeRate;
            if (Volume > BGMSFXVolumeData.BGMVolumeData)
            {
                Volume = BGMSFXVolumeData.BGMVolumeData;
            }
            DampingBGM(Volume);
        }
    }
    private void Start()
    {
        // The UI track uses the SFX volume value rather than a separate one.
        ThisMMSoundChildHandler.GetComponent<MMSoundManager>().SetVolumeMusic(BGMSFXVolumeData.BGMVolumeData);
        ThisMMSoundChildHandler.GetComponent<MMSoundManager>().SetVolumeSfx(BGMSFXVolumeData.SFXVolumeData);
        ThisMMSoundChildHandler.GetComponent<MMSoundManager>().SetVolumeUI(BGMSFXVolumeData.SFXVolumeData);
    }

    #region Adio Control Functions
    public void PlayMusic(string musicName)
    {   
        // Do not play music if the music is Muted
        if(MuteMusic == true)
        {
            return;
        }

        // A null currentMusic or the same name does nothing, so a request for the playing track
        // does not restart it. StopCurrentMusic leaves a non-null empty entry, so a later request
        // still passes this check.
        if (currentMusic != null && currentMusic.audioName != musicName)
        {
            StartCoroutine(FadeInMusic(musicName));
        }
    }
    
    /// <summary>
    /// Fades the Music track out over FadeoutTimer real seconds, swaps in the named clip, and fades
    /// back in over half a second to the working volume (lowered while sneaking or in a menu).
    /// </summary>
    public IEnumerator FadeInMusic(string musicName)
    {
        // Captured before the wait because currentMusic may change while this coroutine is
        // suspended.
        MusicData OldCurrentMusic = currentMusic;
        if (OldCurrentMusic != null && OldCurrentMusic.audioName != musicName)
        {
            MMSoundManagerTrackFadeEvent.Trigger(MMSoundManager.MMSoundManagerTracks.Music, FadeoutTimer, 0.0f, new MMTweenType(MMTween.MMTweenCurve.EaseInCubic));
        }
        yield return new WaitForSecondsRealtime(FadeoutTimer);
        foreach (MusicData BGM in musicDatas)
        {
            // The name is compared against currentMusic again after the wait, so a swap done
            // meanwhile by another call is not repeated. If no entry matches, the loop ends
            // without playing anything and the Music track stays faded.
            if (BGM.audioName == musicName && musicName != currentMusic.audioName)
            {
                if (currentMusic == BGM) break;
                if (OldCurrentMusic != null)
                {
                    // Stops by the outgoing entry's id, so the stop reaches that track only if it
                    // was played under that ID.
                    MMSoundManagerSoundControlEvent.Trigger(MMSoundManagerSoundControlEventTypes.Stop, currentMusic.id, null);
                }
                currentMusic = BGM;
                MMSoundManagerSoundPlayEvent.Trigger(currentMusic.MusicClip, defaultMusicOption);
                if (OldCurrentMusic != null)
                {
                    // Fades back to the current Volume, which already reflects any sneak or menu
                    // lowering.
                    MMSoundManagerTrackFadeEvent.Trigger(MMSoundManager.MMSoundManagerTracks.Music, 0.5f, Volume, new MMTweenType(MMTween.MMTweenCurve.EaseInCubic));
                }
                ThisMMSoundChildHandler.FindChild();
                break;
            }
        }
    }

    public void PlaySFX(string sfxName, Vector3 location = default)
    {
        foreach (MusicData SFX in sfxDatas)
        {
            if (SFX.audioName == sfxName)
            {
                // Location defaults to Vector3.zero when omitted, and the first entry with a
                // matching name wins.
                MMSoundManagerPlayOptions tempOption = defaultSFXOption;
                tempOption.Location = location;
                currentSFX = SFX;
                MMSoundManagerSoundPlayEvent.Trigger(SFX.MusicClip, tempOption);
                ThisMMSoundChildHandler.FindChild(); ;
                return;
            }
        }
    }

    /// <summary>
    /// This single-parameter overload is the one OnEnableDialog registers for Lua, placing the
    /// sound at the origin.
    /// </summary>
    public void PlaySFX(string sfxName) => PlaySFX(sfxName, Vector3.zero);

    public void PlayNPCVoice(string voiceName)
    {
        foreach (MusicData npcvoice in npcVoiceDatas)
        {
            if (npcvoice.audioName == voiceName)
            {
                MMSoundManagerPlayOptions tempOption = defaultNBMonVoiceOption;
                MMSoundManagerSoundPlayEvent.Trigger(npcvoice.MusicClip, defaultNPCVoiceOption);
                ThisMMSoundChildHandler.FindChild(); ;
                return;
            }
        }
    }

    public void PlayNBMonVoice(string voiceName)
    {
        foreach (MusicData nbmonvoice in nbmonVoiceDatas)
        {
            MMSoundManagerPlayOptions tempOption = defaultNBMonVoiceOption;
            if (nbmonvoice.audioName == voiceName)
            {
                MMSoundManagerSoundPlayEvent.Trigger(nbmonvoice.MusicClip, tempOption);
                ThisMMSoundChildHandler.FindChild();
                return;
            }
        }
    }

    public void StopCurrentMusic()
    {
        // Stops every MMSoundManager sound, not only music. The empty MusicData has a null
        // audioName, so any later PlayMusic name differs from it and takes the fade path.
        MMSoundManagerAllSoundsControlEvent.Trigger(MMSoundManagerAllSoundsControlEventTypes.Stop);
        currentMusic = new MusicData();
    }
    #endregion
    
    void UpdateDebugValue()
    {
        // The debug flag is copied only when an object tagged DebugOptions exists.
        if(GameObject.FindGameObjectWithTag("DebugOptions"))
        {
            DebugMusicManager = DebugOptions.instances.DebugMusicManager;
        }
    }

    #region Code Implementation in Dialog Lua
    void OnEnableDialog()
    {
        // Register the PlayMusic function so it can be used in Lua code:
        Lua.RegisterFunction("PlayMusic", this, SymbolExtensions.GetMethodInfo(() => PlayMusic(string.Empty)));
        // Register the PlaySFX function so it can be used in Lua code:
        Lua.RegisterFunction("PlaySFX", this, SymbolExtensions.GetMethodInfo(() => PlaySFX(string.Empty)));
        // The lambdas only identify the target method for GetMethodInfo; string.Empty is never
        // passed when Lua calls them.
        Lua.RegisterFunction("PlayNPCVoice", this, SymbolExtensions.GetMethodInfo(() => PlayNPCVoice(string.Empty)));
        Lua.RegisterFunction("PlayNBMonVoice", this, SymbolExtensions.GetMethodInfo(() => PlayNBMonVoice(string.Empty)));
    }

    void OnDisable()
    {
        // Unregister the function so it doesn't get used:
        // Perform validation to make sure the script can be played without Dialog
        if (unregisterOnDisable)
        {
            // Unregistering is opt-in, so by default the functions stay registered after this
            // component is disabled.
            Lua.UnregisterFunction("PlaySFX");
            Lua.UnregisterFunction("PlayMusic");
            Lua.UnregisterFunction("PlayNPCVoice");
            Lua.UnregisterFunction("PlayNBMonVoice");
        }
    }
    #endregion

    public void DampingBGM(float Volume)
    {
        // Prefers the cached component and otherwise looks it up on the object at each call; with
        // neither set, the volume change is dropped.
        if (MMSoundManager != null)
        {
            MMSoundManager.SetVolumeMusic(Volume);
        }
        else if (MMSoundManagerObject != null)
        {
            MMSoundManagerObject.GetComponent<MMSoundManager>().SetVolumeMusic(Volume);
        }
    }
}
