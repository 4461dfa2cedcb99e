/*
 * Pans and zooms the world-map camera with the mouse. Left-drag pans within a box around the start
 * position, the scroll wheel changes the orthographic size through the slider, and right-click
 * resets both. The pan limits widen as the view zooms in.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapCamera : MonoBehaviour
{
    [Header("This Camera Component")]
    public Camera CameraObject;

    [Header("World Map Slider")]
    public Slider worldMapSlider;

    [Header("Drag Camera")]
    public float dragSpeed;
    public Vector3 dragPosition;

    [Header("Zoom Camera")]
    public float zoomSpeed;

    Vector3 defaultPos;
    float defaultZoom;

    private void Start()
    {
        defaultPos = transform.position;
        // The reset zoom is the slider's maximum, which is the widest view.
        defaultZoom = worldMapSlider.maxValue;
    }

    void LateUpdate()
    {
        MapDrag();
        ZoomMap();
    }

    void MapDrag()
    {
        // While the slider is held, dragging is ignored so that moving the slider does not also
        // pan the map.
        if (WorldMapSlider.instance.sliderUsed == true)
        {
            return;
        }

        // Drag Map
        if (Input.GetMouseButtonDown(0))
        {
            dragPosition = Input.mousePosition;
        }

        if (Input.GetMouseButton(0))
        {
            // Drag Map
            var pos = dragPosition - Input.mousePosition;

            // Moving the mouse right gives a negative offset, which moves the camera the other way
            // so the map follows the cursor; no deltaTime is used, so panning still works while
            // time is scaled to 0.
            transform.Translate(pos * dragSpeed);
            dragPosition = Input.mousePosition;

            // Clamp
            clampCamera();
        }

        if (Input.GetMouseButtonDown(1))
        {
            resetPosition();
        }
    }

    void ZoomMap()
    {
        float zoom = worldMapSlider.value;

        // Scrolling up gives a positive axis value, which lowers the size and zooms in.
        zoom = zoom + Input.GetAxis("Mouse ScrollWheel") * -zoomSpeed;

        // The slider clamps the value to its range, and the camera reads it back, so the size
        // stays within that range.
        worldMapSlider.value = zoom;
        CameraObject.orthographicSize = worldMapSlider.value;

        if (Input.GetAxis("Mouse ScrollWheel") > 0 || Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            // Camera Clamping when Zooming map
            ScaleClamping();
        }
    }

    void resetPosition()
    {
        transform.position = defaultPos;
        worldMapSlider.value = defaultZoom;
    }

    void clampCamera()
    {
        // Limits x and z to clampX and clampZ around the start position; y is left unchanged.
        Vector3 pos = transform.position;

        pos.x = Mathf.Clamp(pos.x, defaultPos.x - clampX, defaultPos.x + clampX);
        pos.z = Mathf.Clamp(pos.z, defaultPos.z - clampZ, defaultPos.z + clampZ);

        transform.position = pos;
    }

    float clampX = 200;
    float clampZ = 200;
    void ScaleClamping()
    {
        // Only sizes between 200 and 400 change the limits: with a slider maximum of 400 and a
        // size of 300, each limit becomes 200 + 50 = 250. Outside that range the previous limits
        // stay.
        if (CameraObject.orthographicSize > 200 && CameraObject.orthographicSize < 400)
        {
            float currentMaxSlider = worldMapSlider.maxValue - CameraObject.orthographicSize;
            clampX = 200 + (currentMaxSlider / 2);
            clampZ = 200 + (currentMaxSlider / 2);

            clampCamera();
        }

    }
}
