/*
 * Turns a model on the NBMon panel around the world up axis. A left-button press on this UI
 * element starts mouse-driven turning with the cursor hidden and locked; releasing it brings back
 * a slow constant spin with the cursor shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NBMonUI_Canvas_RotateMeshNBMon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Header("NBMonUICanvas_Manager")]
    public NBMonUICanvas_Manager Manager;
    public Transform MeshToBeRotated;
    public float RotationSpeed = 5f;

    [UnityEngine.Serialization.FormerlySerializedAs("Check")] public bool IsDragging;


    public Quaternion StartingRotation;

    
    void Start()
    {
        StartingRotation = MeshToBeRotated.transform.rotation;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            IsDragging = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            IsDragging = false;
        }
    }
    void Update()
    {
        if (IsDragging == true)
        {
            float RotationMouseX = Input.GetAxis("Mouse X") * RotationSpeed;
            // Mouse X times RotationSpeed is this frame's angle in degrees, applied with its sign
            // flipped relative to the mouse movement.
            MeshToBeRotated.transform.Rotate(Vector3.up, -RotationMouseX);
            // The cursor state is set on every frame of each branch, so code elsewhere that
            // changes it is overridden on the next frame.
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            // The angle is per frame and not scaled by deltaTime; with RotationSpeed 5 it is 5 ×
            // 0.01745 × 2 ≈ 0.175 degrees each frame.
            MeshToBeRotated.transform.Rotate(Vector3.up, RotationSpeed * Mathf.Deg2Rad * 2);
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
    }
}
