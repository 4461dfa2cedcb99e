using UnityEngine;

public class CFX_AutoRotate : MonoBehaviour
{
	public Space space = Space.Self;
	public Vector3 rotation;

	// Update is called once per frame
	void Update()
	{
		// rotation is in degrees per second per axis, in the chosen space.
		transform.Rotate(rotation * Time.deltaTime, space);
	}
}
