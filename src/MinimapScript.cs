using UnityEngine;

public class MinimapScript : MonoBehaviour
{
    public Transform playerPosition;

    // Start is called before the first frame update
    void Start()
    {
        if (playerPosition == null)
        {
            // Only looked up when no player was assigned; throws if nothing has the Player tag.
            playerPosition = GameObject.FindGameObjectWithTag("Player").transform;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // LateUpdate runs after the player has moved this frame.
        Vector3 UpdatePosition = playerPosition.position;

        // Keeps the camera's own height and follows the player on x and z only.
        UpdatePosition.y = this.transform.position.y;

        this.transform.position = UpdatePosition;
    }
}
