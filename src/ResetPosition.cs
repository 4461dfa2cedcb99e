using UnityEngine;

public class ResetPosition : MonoBehaviour
{
    public float distanceToReset = 5f;
    private Vector3 startPosition;

    // Start is called before the first frame update
    void Start()
    {
        // Home is wherever the object stands at Start.
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame. Reaching distanceToReset, 5 by default, snaps it home.
        if (Vector3.Distance(startPosition, transform.position) >= distanceToReset)
        {
            transform.position = startPosition;
        }
    }
}
