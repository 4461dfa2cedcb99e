/*
 * Throws a spawned loot object upward and lets it fall back. It moves the Rigidbody by hand with
 * gravity off, using a random launch speed and sideways drift. Once the object drops back within
 * 0.5 of its start height it hands its velocity to physics, turns gravity on and disables itself.
 * One second later it freezes all position and rotation.
 */
using UnityEngine;

public class ChestLootEffect : MonoBehaviour
{
    Vector3 velocity = Vector3.up;
    Rigidbody rb;
    Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
        // Upward speed is picked between 6 and 8, and sideways drift between -1.5 and 1.5 on X and
        // Z.
        velocity *= Random.Range(6f, 8f);
        velocity += new Vector3(Random.Range(-1.5f, 1.5f), 0.0f, Random.Range(-1.5f, 1.5f));

        rb = gameObject.GetComponent<Rigidbody>();
        rb.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
        rb.useGravity = false;
    }

    // Update is called once per frame
    void Update()
    {
        rb.position = rb.position + velocity * Time.deltaTime;
        Quaternion deltaRotation = Quaternion.Euler(new Vector3(Random.Range(-150, 150), Random.Range(150, 250), Random.Range(-150, 150)) * Time.deltaTime * 2.0f);
        rb.MoveRotation(rb.rotation * deltaRotation);
        // Falling speed is capped at 4. Until then it loses 8 per second, so a launch at 7 reaches
        // its peak after about 0.875 s.
        if (velocity.y < -4.0f)
        {
            velocity.y = -4.0f;
        }
        else
        {
            velocity = velocity - Vector3.up * 8 * Time.deltaTime;
        }
        // The check on falling velocity keeps the first frame, still at the start height, from
        // ending the flight at once.
        if (Mathf.Abs(rb.position.y - startPosition.y) < 0.5f && velocity.y < 0.0f)
        {
            rb.velocity = velocity;
            rb.useGravity = true;
            enabled = false;
        }
    }

    private void OnDisable()
    {
        // Setting enabled to false above triggers this, so the freeze follows one second after the
        // object is handed to gravity.
        Invoke("DisableConstraint", 1.0f);
    }

    void DisableConstraint()
    {
        rb.constraints = 
            RigidbodyConstraints.FreezePositionX | 
            RigidbodyConstraints.FreezePositionY | 
            RigidbodyConstraints.FreezePositionZ
            |RigidbodyConstraints.FreezeRotationX
            |RigidbodyConstraints.FreezeRotationY
            |RigidbodyConstraints.FreezeRotationZ;
    }
}
