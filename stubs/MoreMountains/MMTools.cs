// Stand-in for MoreMountains.Tools' floating text spawner and tween types. The spawner is only
// referenced by the scripts (the values shown are recorded on the MMFeedbacks that play them);
// MMTweenType carries the curve a sound manager track fade follows.
using UnityEngine;

namespace MoreMountains.Tools
{
    public class MMFloatingTextSpawner : MonoBehaviour { }

    public class MMTween
    {
        public enum MMTweenCurve { EaseInCubic }

        /// <summary>The curve's value at t (0..1).</summary>
        internal static float Evaluate(MMTweenCurve curve, float t) => t * t * t;
    }

    public class MMTweenType
    {
        internal readonly MMTween.MMTweenCurve curve;
        public MMTweenType(MMTween.MMTweenCurve curve) { this.curve = curve; }
    }
}
