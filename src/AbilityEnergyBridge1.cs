/*
 * Floats an energy canvas beside the player character and moves it between six preset offsets,
 * depending on which way the camera is turned. Each Update reads the y component of the camera's
 * rotation quaternion and tests it against three positive and three negative ranges. A match
 * tweens followAdjusterValue toward that location object's localPosition and records the object's
 * name. LateUpdate runs after every Update, detaches the container and eases it toward the
 * character's position plus the current followAdjusterValue, so the follow uses the offset chosen
 * this frame.
 */
using UnityEngine;
using DG.Tweening;
using System;
using Opsive.Shared.Camera;
using UnityEngine.Serialization;

public class AbilityEnergyBridge1 : MonoBehaviour
{
    /// <summary>
    /// Set in OnEnable, so it points at whichever copy was enabled last.
    /// </summary>
    public static AbilityEnergyBridge1 instances;

    [SerializeField]
    private GameObject energyCanvasContainer;
    [FormerlySerializedAs("currentValue")]
    public string currentLocationName;

    [SerializeField]
    private GameObject locationNormal1;
    [SerializeField]
    private GameObject locationNormal2;
    [SerializeField]
    private GameObject locationNormal3;

    [SerializeField]
    private GameObject locationNormal1Neg;
    [SerializeField]
    private GameObject locationNormal2Neg;
    [SerializeField]
    private GameObject locationNormal3Neg;

    [SerializeField]
    private float transitionSpeed = 0.1f;
    [SerializeField]
    private float tweenSpeed = 0.3f;

    [SerializeField]
    private Vector3 followAdjusterValue = new Vector3(1.3f,2.4f,0f);

    [SerializeField]
    private Vector2 normal1Range = new Vector2(0, 0.7f);
    [SerializeField]
    private Vector2 normal2Range = new Vector2(0.7f, 0.85f);
    [SerializeField]
    private Vector2 normal3Range = new Vector2(0.85f, 1);

    [SerializeField]
    private Vector2 normal1RangeNeg = new Vector2(-0.01f, -0.7f);
    [SerializeField]
    private Vector2 normal2RangeNeg = new Vector2(-0.7f, -0.85f);
    [SerializeField]
    private Vector2 normal3RangeNeg = new Vector2(-0.85f, 1f);

    private Camera cameraController;

    private float cameraRotationY;

    private void OnEnable()
    {
        instances = this;
    }

    void Update()
    {
        //Update current rotation value.
        UpdateCameraValue();

        //Change transform locaiton according to current rotation value.
        UpdateTransformLocation();

    }

    public void LateUpdate()
    {
        //Change transform location.
        ChangeContainerTransform();
    }

    private void ChangeContainerTransform()
    {
        //Release itself from character.
        if (energyCanvasContainer.transform.parent != null)
        {
            energyCanvasContainer.transform.parent = null;
        }

        //Transform follow range.
        Vector3 currentPosition = PlayerManagerPrefab.instances.characterController.transform.position;
        Vector3 targetPosition = new Vector3(currentPosition.x + followAdjusterValue.x, currentPosition.y + followAdjusterValue.y, currentPosition.z + followAdjusterValue.z);
        // Moves the container a fraction Time.deltaTime * transitionSpeed of the remaining
        // distance each frame; at 60 frames per second and 0.1 that is about 0.0017, so it trails
        // the character slowly instead of snapping to it.
        energyCanvasContainer.transform.position = Vector3.Lerp(energyCanvasContainer.transform.position, targetPosition, Time.deltaTime * transitionSpeed);
    }

    private void UpdateTransformLocation()
    {
        //Normal Range
        ChangeTransformLocationNormalMode(normal1Range, locationNormal1, "positive");        
        // The calls run in this order each frame; a value on a shared bound such as 0.7 matches
        // both the first and second range, and currentLocationName ends as the later one.
        ChangeTransformLocationNormalMode(normal2Range, locationNormal2, "positive");       
        ChangeTransformLocationNormalMode(normal3Range, locationNormal3, "positive");

        //Negative Range
        ChangeTransformLocationNormalMode(normal1RangeNeg, locationNormal1Neg, "negative");       
        ChangeTransformLocationNormalMode(normal2RangeNeg, locationNormal2Neg, "negative");       
        ChangeTransformLocationNormalMode(normal3RangeNeg, locationNormal3Neg, "negative");
    }

    private void ChangeTransformLocationNormalMode(Vector2 onThisRange, GameObject toNewLocation,string positiveType)
    {                
        if (RangeChecker(cameraRotationY, onThisRange.x, onThisRange.y,positiveType))
        {
            currentLocationName = toNewLocation.transform.gameObject.name;
            // A new tween toward the location's local position starts on every frame the value
            // stays inside the range.
            DOTween.To(() => followAdjusterValue, x => followAdjusterValue = x, toNewLocation.transform.localPosition, tweenSpeed);
        }
    }

    private bool RangeChecker(float numberToCheck, float bottom, float top,string positiveType)
    {
        if (positiveType == "negative")
        {
            // Negative ranges are stored with bottom above top, so the comparison is flipped: for
            // normal1RangeNeg, -0.3 passes because -0.3 <= -0.01 and -0.3 >= -0.7.
            return numberToCheck <= bottom && numberToCheck >= top;
        }
        else
        {
            return numberToCheck >= bottom && numberToCheck <= top;
        }
        
    }

    private void UpdateCameraValue()
    {
        // The camera is looked up only while none is cached.
        if (cameraController == null)
        {
            cameraController = CameraUtility.FindCamera(null);
        }
        // This is the quaternion's y component, not an angle in degrees, so it lies between -1 and
        // 1, the scale the ranges use.
        cameraRotationY = cameraController.transform.rotation.y;
        Debug.Log(cameraRotationY);
    }
}
