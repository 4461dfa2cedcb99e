// Stand-in for DOTween's shortcuts (DG.Tweening.ShortcutExtensions, DOTweenModuleUI): tweens of a
// Transform's position and rotation and of a CanvasGroup's alpha, started from the current value.
// Rotations in RotateMode.Fast take the shortest way on each Euler axis, never beyond 360 degrees.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Start(target, duration, () =>
            {
                Vector3 from = target.position;
                return e => target.position = DOTween.Lerp(from, endValue, e);
            });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => DOTween.Start(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return e => target.localPosition = DOTween.Lerp(from, endValue, e);
            });

        /// <summary>Moves only the local x; y and z keep whatever they are meanwhile.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => DOTween.Start(target, duration, () =>
            {
                float from = target.localPosition.x;
                return e =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(DOTween.Lerp(from, endValue, e), p.y, p.z);
                };
            });

        /// <summary>
        /// The mode argument is never read, unlike DOTween, which picks the rotation path from it;
        /// every call here rotates the Fast way, which RotateFast applies.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => DOTween.Start(target, duration, () => RotateFast(target.eulerAngles, endValue, r => target.rotation = r));

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => DOTween.Start(target, duration, () => RotateFast(target.localEulerAngles, endValue, r => target.localRotation = r));

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
            => DOTween.Start(target, duration, () =>
            {
                Quaternion from = target.rotation;
                return e => target.rotation = e >= 1f ? endValue : Quaternion.Slerp(from, endValue, e);
            });

        static Action<float> RotateFast(Vector3 from, Vector3 to, Action<Quaternion> set)
        {
            var change = new Vector3(ShortestAngle(from.x, to.x), ShortestAngle(from.y, to.y), ShortestAngle(from.z, to.z));
            return e => set(Quaternion.Euler(from + change * e));
        }

        static float ShortestAngle(float from, float to)
        {
            float d = Mathf.Repeat(to - from, 360f);
            return d > 180f ? d - 360f : d;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => DOTween.Start(target, duration, () =>
            {
                float from = target.alpha;
                return e => target.alpha = DOTween.Lerp(from, endValue, e);
            });
    }
}
