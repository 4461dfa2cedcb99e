// Stand-in for Calcatz World Space Canvas UI: an element holds the world object it follows, a
// progress bar holds its value and the canvas group the scripts fade.
using UnityEngine;

namespace Calcatz.WorldSpaceCanvasUI
{
    public class WorldSpaceUIElement : MonoBehaviour
    {
        public Transform worldSpaceTargetObject;
    }
}

namespace Calcatz.WorldSpaceCanvasUI.Templates
{
    public class ProgressBar : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public float value;
    }
}
