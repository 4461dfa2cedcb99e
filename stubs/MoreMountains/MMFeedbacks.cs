// Stand-in for Feel's feedback player, MMFeedbacks (MoreMountains.Feedbacks). Its feedbacks (shakes,
// flashes, floating texts) are not rebuilt, so playing it only records that it played: it counts as
// playing for the rest of that frame, as a player whose feedbacks last no time. As in Feel, a player
// whose object is inactive does not play.
// Host-observable, not Feel API: PlayCount, LastPosition, and LastIntensity (the value a
// floating-text player passes as intensity, i.e. the number it would show).
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    public class MMFeedbacks : MonoBehaviour
    {
        int playedFrame = -1;

        public bool IsPlaying => playedFrame == Time.frameCount;
        public int PlayCount { get; private set; }
        public Vector3 LastPosition { get; private set; }
        public float LastIntensity { get; private set; }

        public void PlayFeedbacks() => PlayFeedbacks(transform.position);

        public void PlayFeedbacks(Vector3 position, float feedbacksIntensity = 1f, bool forceRevert = false)
        {
            if (!gameObject.activeInHierarchy) return;
            playedFrame = Time.frameCount;
            PlayCount++;
            LastPosition = position;
            LastIntensity = feedbacksIntensity;
        }
    }
}

// Stand-in for the namespace MoreMountains.FeedbacksForThirdParty: SoundOption imports it without
// using any of its types; this empty holder only makes the namespace exist.
namespace MoreMountains.FeedbacksForThirdParty
{
    static class NamespaceHolder { }
}
