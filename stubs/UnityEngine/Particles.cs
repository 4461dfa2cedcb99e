// Stand-in for Unity's ParticleSystem: it records whether it plays and whether it loops; a
// one-shot effect is alive for its duration after Play.
namespace UnityEngine
{
    public class ParticleSystem : MonoBehaviour
    {
        float playedAt = float.NegativeInfinity;
        public bool loop { get; set; }
        public float duration { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying => loop ? playedAt > float.NegativeInfinity : Time.time - playedAt < duration;

        void Awake() { if (playOnAwake) Play(); }
        public void Play() => playedAt = Time.time;
        public void Play(bool withChildren) => Play();
        public void Stop() => playedAt = float.NegativeInfinity;
        public void Stop(bool withChildren) { Stop(); if (withChildren) foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.Stop(); }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren)
        {
            if (IsAlive()) return true;
            if (withChildren) foreach (var ps in GetComponentsInChildren<ParticleSystem>()) if (ps != this && ps.IsAlive()) return true;
            return false;
        }
    }
}
