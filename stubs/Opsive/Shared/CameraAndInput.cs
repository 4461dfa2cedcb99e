// Stand-in for Opsive's camera and input glue: Opsive.Shared.Camera.CameraUtility,
// Opsive.UltimateCharacterController.Camera.CameraController (which character a camera follows)
// and Opsive.Shared.Input.UnityInput (the cursor settings the character-creation tool copies).
using UnityEngine;
using Opsive.Shared.StateSystem;

namespace Opsive.Shared.Camera
{
    public static class CameraUtility
    {
        /// <summary>The camera whose CameraController follows the character; for null, the first
        /// camera with a CameraController, else the main camera.</summary>
        public static UnityEngine.Camera FindCamera(GameObject character)
        {
            foreach (var controller in Object.FindObjectsOfType<UltimateCharacterController.Camera.CameraController>())
                if (character == null || controller.Character == character) return controller.GetComponent<UnityEngine.Camera>();
            return character == null ? UnityEngine.Camera.main : null;
        }
    }
}

namespace Opsive.UltimateCharacterController.Camera
{
    public class CameraController : MonoBehaviour
    {
        public GameObject Character;
    }
}

namespace Opsive.Shared.Input
{
    public class UnityInput : StateBehavior
    {
        public bool DisableCursor = true;
        public bool EnableCursorWithEscape = true;
        public bool PreventLookMovementWithEscape = true;
    }
}
