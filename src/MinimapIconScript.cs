/*
 * Each frame after movement, the icon's rotation is cleared and its height is pinned to yPos, so
 * it stays flat above the scene.
 */
using UnityEngine;

public class MinimapIconScript : MonoBehaviour
{
    public float yPos = 100f;

    void LateUpdate()
    {
        transform.rotation = Quaternion.identity;

        transform.position = new Vector3(transform.position.x, yPos, transform.position.z);
    }
}
