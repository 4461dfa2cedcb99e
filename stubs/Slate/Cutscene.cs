// Stand-in for Slate's Cutscene component. Its tracks (camera shots, animations) are not rebuilt:
// playing it runs its clock over frames on scaled time for its length, then it stops, or starts
// over when playingWrapMode is Loop. A test sees it through isActive and currentTime.
using UnityEngine;

namespace Slate
{
    public class Cutscene : MonoBehaviour
    {
        public enum WrapMode { Once, Loop }

        public WrapMode playingWrapMode { get; set; }
        public float length { get; set; } = 20f;
        public bool isActive { get; private set; }
        public float currentTime { get; private set; }

        public void Play()
        {
            if (isActive)
            {
                Debug.LogWarning("Cutscene '" + name + "' is already playing");
                return;
            }
            isActive = true;
            currentTime = 0f;
        }

        public void Stop()
        {
            isActive = false;
            currentTime = 0f;
        }

        void Update()
        {
            if (!isActive) return;
            currentTime += Time.deltaTime;
            if (currentTime < length) return;
            if (playingWrapMode == WrapMode.Loop) currentTime -= length;
            else Stop();
        }
    }
}
