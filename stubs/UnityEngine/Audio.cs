// Stand-in for Unity's audio: an AudioSource records the clip it plays, its volume and mute;
// nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public static AudioClip Create(string name, float length) => new AudioClip { name = name, length = length };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }

        public void Play()
        {
            isPlaying = clip != null;
            time = 0f;
        }

        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }
}
