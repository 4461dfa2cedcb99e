using UnityEngine;
using TMPro;
using MoreMountains.Tools;

public class PlayMusicTest : MonoBehaviour
{
    public MusicManager MusicManager;

    public void PlayMusicManager(string MusicName)
    {
        MusicManager.PlayMusic(MusicName);
    }

    public void FadeOutCurrentMusic()
    {
        // Nothing to fade when no music is playing.
        if(MusicManager.currentMusic == null)
        {
            return;
        }

        // Fades the music track to volume 0 over 2 seconds with an ease-in cubic curve.
        MMSoundManagerTrackFadeEvent.Trigger(MoreMountains.Tools.MMSoundManager.MMSoundManagerTracks.Music, 2.0f, 0.0f, new MMTweenType(MMTween.MMTweenCurve.EaseInCubic));
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
