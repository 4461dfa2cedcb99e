// Stand-in for MoreMountains.Tools' MMSoundManager and the events the scripts send it. Like the
// real one it is a persistent singleton (kept across scene loads; a second one destroys its own
// object) that listens to the events while enabled. A sound plays through an AudioSource on a child
// object the manager creates, reused once the sound is freed (the child is then deactivated); the
// source's volume is its track's volume times the sound's own. A sound that does not loop is freed
// when its clip's length has passed in real time; a stopped sound is freed at once. Track fades
// run on unscaled time. A test sees a sound through those child AudioSources (clip, volume,
// isPlaying).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MoreMountains.Tools
{
    public class MMSoundManager : MonoBehaviour
    {
        public enum MMSoundManagerTracks { Sfx, Music, UI }

        sealed class Sound
        {
            public AudioSource source;
            public MMSoundManagerTracks track;
            public int id;
            public float volume;
            public float endsAt;
        }

        static MMSoundManager instance;
        readonly List<Sound> sounds = new List<Sound>();
        readonly List<AudioSource> pool = new List<AudioSource>();
        readonly Dictionary<MMSoundManagerTracks, float> trackVolumes = new Dictionary<MMSoundManagerTracks, float>();
        readonly Dictionary<MMSoundManagerTracks, Coroutine> trackFades = new Dictionary<MMSoundManagerTracks, Coroutine>();

        void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        void OnEnable()
        {
            MMSoundManagerSoundPlayEvent.OnEvent += PlaySound;
            MMSoundManagerSoundControlEvent.OnEvent += OnSoundControl;
            MMSoundManagerAllSoundsControlEvent.OnEvent += OnAllSoundsControl;
            MMSoundManagerTrackFadeEvent.OnEvent += FadeTrack;
        }

        void OnDisable()
        {
            MMSoundManagerSoundPlayEvent.OnEvent -= PlaySound;
            MMSoundManagerSoundControlEvent.OnEvent -= OnSoundControl;
            MMSoundManagerAllSoundsControlEvent.OnEvent -= OnAllSoundsControl;
            MMSoundManagerTrackFadeEvent.OnEvent -= FadeTrack;
        }

        void Update()
        {
            foreach (var sound in sounds.ToArray())
                if (!sound.source.loop && Time.unscaledTime >= sound.endsAt) Free(sound);
        }

        public void SetVolumeMusic(float volume) => SetTrackVolume(MMSoundManagerTracks.Music, volume);
        public void SetVolumeSfx(float volume) => SetTrackVolume(MMSoundManagerTracks.Sfx, volume);
        public void SetVolumeUI(float volume) => SetTrackVolume(MMSoundManagerTracks.UI, volume);

        float TrackVolume(MMSoundManagerTracks track) => trackVolumes.TryGetValue(track, out float v) ? v : 1f;

        void SetTrackVolume(MMSoundManagerTracks track, float volume)
        {
            trackVolumes[track] = volume;
            foreach (var sound in sounds)
                if (sound.track == track) sound.source.volume = volume * sound.volume;
        }

        AudioSource PlaySound(AudioClip clip, MMSoundManagerPlayOptions options)
        {
            if (clip == null) return null;
            var source = pool.Find(s => s != null && !s.gameObject.activeSelf);
            if (source == null)
            {
                var child = new GameObject("MMAudioSourcePool_" + pool.Count);
                child.transform.SetParent(transform);
                source = child.AddComponent<AudioSource>();
                pool.Add(source);
            }
            source.gameObject.SetActive(true);
            source.transform.position = options.Location;
            source.clip = clip;
            source.loop = options.Loop;
            source.volume = TrackVolume(options.MmSoundManagerTrack) * options.Volume;
            source.Play();
            sounds.Add(new Sound
            {
                source = source, track = options.MmSoundManagerTrack, id = options.ID, volume = options.Volume,
                endsAt = Time.unscaledTime + clip.length
            });
            return source;
        }

        void Free(Sound sound)
        {
            sounds.Remove(sound);
            if (sound.source == null) return;
            sound.source.Stop();
            sound.source.gameObject.SetActive(false);
        }

        void OnSoundControl(MMSoundManagerSoundControlEventTypes type, int id, AudioSource source)
        {
            foreach (var sound in sounds.ToArray())
                if (source != null ? sound.source == source : sound.id == id) Free(sound);
        }

        void OnAllSoundsControl(MMSoundManagerAllSoundsControlEventTypes type)
        {
            foreach (var sound in sounds.ToArray()) Free(sound);
        }

        void FadeTrack(MMSoundManagerTracks track, float duration, float finalVolume, MMTweenType tween)
        {
            if (trackFades.TryGetValue(track, out var running)) StopCoroutine(running);
            trackFades[track] = StartCoroutine(FadeTrackRoutine(track, duration, TrackVolume(track), finalVolume, tween));
        }

        IEnumerator FadeTrackRoutine(MMSoundManagerTracks track, float duration, float from, float to, MMTweenType tween)
        {
            float startedAt = Time.unscaledTime;
            while (Time.unscaledTime - startedAt < duration)
            {
                float t = MMTween.Evaluate(tween.curve, (Time.unscaledTime - startedAt) / duration);
                SetTrackVolume(track, from + (to - from) * t);
                yield return null;
            }
            SetTrackVolume(track, to);
            trackFades.Remove(track);
        }
    }

    /// <summary>How a sound is played; a copy is handed to each play.</summary>
    [System.Serializable]
    public struct MMSoundManagerPlayOptions
    {
        public MMSoundManager.MMSoundManagerTracks MmSoundManagerTrack;
        public Vector3 Location;
        public bool Loop;
        public float Volume;
        public int ID;
    }

    public enum MMSoundManagerSoundControlEventTypes { Stop }

    public enum MMSoundManagerAllSoundsControlEventTypes { Stop }

    public static class MMSoundManagerSoundPlayEvent
    {
        internal static event System.Func<AudioClip, MMSoundManagerPlayOptions, AudioSource> OnEvent;
        public static AudioSource Trigger(AudioClip audioClip, MMSoundManagerPlayOptions options) => OnEvent?.Invoke(audioClip, options);
    }

    /// <summary>Acts on the sound played through targetSource, or when it is null on the sounds
    /// played with soundID.</summary>
    public static class MMSoundManagerSoundControlEvent
    {
        internal static event System.Action<MMSoundManagerSoundControlEventTypes, int, AudioSource> OnEvent;
        public static void Trigger(MMSoundManagerSoundControlEventTypes eventType, int soundID, AudioSource targetSource)
            => OnEvent?.Invoke(eventType, soundID, targetSource);
    }

    public static class MMSoundManagerAllSoundsControlEvent
    {
        internal static event System.Action<MMSoundManagerAllSoundsControlEventTypes> OnEvent;
        public static void Trigger(MMSoundManagerAllSoundsControlEventTypes eventType) => OnEvent?.Invoke(eventType);
    }

    public static class MMSoundManagerTrackFadeEvent
    {
        internal static event System.Action<MMSoundManager.MMSoundManagerTracks, float, float, MMTweenType> OnEvent;
        public static void Trigger(MMSoundManager.MMSoundManagerTracks track, float fadeDuration, float finalVolume, MMTweenType fadeTween)
            => OnEvent?.Invoke(track, fadeDuration, finalVolume, fadeTween);
    }
}
