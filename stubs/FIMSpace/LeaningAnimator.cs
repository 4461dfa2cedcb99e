// Stand-in for FImpossible Creations' Leaning Animator (FIMSpace): the component holds the bones it
// leans; nothing is animated.
using System;
using UnityEngine;

namespace FIMSpace
{
    public class LeaningAnimator : MonoBehaviour
    {
        [Serializable]
        public class LeaningParameters
        {
            public Transform BaseTransform;
            public Transform SpineStart;
            public Transform SpineMiddle;
            public Transform Chest;
            public Transform Neck;
        }

        public LeaningParameters Parameters = new LeaningParameters();
    }
}
