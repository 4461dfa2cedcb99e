/*
 * Orbits this transform around rotationCenter about the world up axis.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	/// <summary>
	/// Static, so this one flag pauses or resumes every instance.
	/// </summary>
	public static bool rotating = true;
	public Transform rotationCenter;
    /// <summary>
    /// Degrees per second; at 30, one full orbit takes 12 seconds.
    /// </summary>
    public float speed = 30;

// Update is called once per frame
	void Update()
	{
		if (rotating)
			transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
