/*
 * Only stores a target Transform assigned in the Inspector.
 */
using UnityEngine;

public class CameraLook : MonoBehaviour {

	public Transform target;
	
}
