// Stand-in for DOTween's easing (DG.Tweening.Core.Easing). The scripts never choose an ease, so every
// tween uses DOTween's default one, OutQuad.
namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>OutQuad at time (seconds) of duration: 0 at the start, 1 at the end, fast first
        /// and slowing down. A tween of no duration is at its end at once.</summary>
        public static float Evaluate(float time, float duration)
        {
            if (time >= duration) return 1f;
            float p = time / duration;
            return -p * (p - 2f);
        }
    }
}
