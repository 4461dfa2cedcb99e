/*
 * Marks a quest target on the minimap and on screen. While a target is set, the minimap marker
 * follows the target's x and z at its own height. Unless disabled, a screen icon is placed at the
 * target's projected point and kept inside the screen, shown only while the target is in front of
 * the player camera, with the distance beside it. Once the target is cleared, both markers are
 * hidden. Start finds the player and camera by tag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestWayPoint : MonoBehaviour
{
    [Header("Waypoint Components")]
    public Image WaypointImage;
    [Header("Minimap Waypoint Component")]
    public GameObject MinimapWaypoint;

    public TextMeshProUGUI DistanceText;

    public Transform target;
    public Transform PlayerObject;

    public Transform PlayerCamera;

    public bool DisableThisWayPoint = true;

    private void Start()
    {
        PlayerObject = GameObject.FindGameObjectWithTag("Player").transform;
        PlayerCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        WaypointImage.gameObject.SetActive(false);
    }

    void Update()
    {
        if (target != null)
        {
            // The marker keeps its own height, so it stays on the minimap's plane.
            MinimapWaypoint.transform.position = new Vector3 (target.position.x, MinimapWaypoint.transform.position.y, target.position.z);

            if (DisableThisWayPoint == true)
            {
                WaypointImage.gameObject.SetActive(false);
            }
            else
            {
                // Half the icon size is the margin that keeps the whole icon on screen. For
                // example, a 60-pixel-wide icon on a 1920 screen is clamped to x between 30 and
                // 1890.
                float minX = this.WaypointImage.GetPixelAdjustedRect().width / 2;
                float maxX = Screen.width - minX;

                float minY = this.WaypointImage.GetPixelAdjustedRect().height / 2;
                float maxY = Screen.height - minY;

                Vector2 targetPos = new Vector2();

                // The child named "QuestWaypointPosition" sets the icon's anchor. Without it, the
                // point 10 units above the target is used.
                Transform findWaypointPosition = target.Find("QuestWaypointPosition");
                if (findWaypointPosition != null)
                {
                    targetPos = Camera.main.WorldToScreenPoint(findWaypointPosition.transform.position);
                } else
                {
                    targetPos = Camera.main.WorldToScreenPoint(target.position + new Vector3 (0,10,0));
                }

                //Check to see if the target is in front of the camera.
                if (PlayerCamera.transform.InverseTransformPoint(target.position).z > 0)
                {
                    //Active the waypoint image game object.
                    if (!WaypointImage.gameObject.activeInHierarchy)
                    {
                        WaypointImage.gameObject.SetActive(true);
                    }

                    // Clamping applies only in front. Behind the camera the position is still
                    // written, but the icon is hidden.
                    targetPos.x = Mathf.Clamp(targetPos.x, minX, maxX);
                    targetPos.y = Mathf.Clamp(targetPos.y, minY, maxY);
                }
                else
                {
                    //Disable the waypoint image object.
                    if (WaypointImage.gameObject.activeInHierarchy)
                    {
                        WaypointImage.gameObject.SetActive(false);
                    }
                }
                WaypointImage.transform.position = targetPos;
                // Distance in world units with two decimals, for example "12.35 M".
                DistanceText.text = Vector3.Distance(target.position, PlayerObject.position).ToString("F2") + " M";
            }
        }
        else
        {
            // Hides both markers once, after the target is cleared; after that the check fails and
            // nothing runs.
            if (MinimapWaypoint.activeInHierarchy && target == null)
            {
                WaypointImage.gameObject.SetActive(false);
                MinimapWaypoint.SetActive(false);
            }    
        }
    }
}
