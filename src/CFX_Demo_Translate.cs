using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public Space space = Space.Self;
	public Vector3 translation;

	// Update is called once per frame
	void Update()
	{
		// translation is in units per second per axis, in the chosen space; CFX_AutoStopLoopedEffect
		// disables this script to stop the movement.
		transform.Translate(translation * Time.deltaTime, space);
	}
}
