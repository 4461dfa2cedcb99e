/*
 * Each frame, reads raw axes, turns the heading relative to the camera's yaw, rotates the object
 * toward it and moves it forward at a fixed speed.
 */
using UnityEngine;

public class EightDirectionMovement : MonoBehaviour {

	public float velocity = 5.0f;
	public float turnSpeed = 10.0f;

	Vector2 input;
	float angle;
	Quaternion 	targetRotation;
	
	public Transform cam;

	FollowTarget followTarget;

	void Start(){			
		// FollowTarget is optional; without it, Rotate always uses the camera-relative slerp.
		if(cam.GetComponent<FollowTarget>()){
			followTarget = cam.GetComponent<FollowTarget>();
		}
	}

	void Update () {
		GetInput();
		
		// Movement only runs when an axis reaches full magnitude, so joystick input like (0.5,
		// 0.3) leaves the object idle.
		if (Mathf.Abs (input.x) < 1 && Mathf.Abs (input.y) < 1)
		{
			return;
		}
		
		CalculateDirection();
		Rotate();
		Move();
	}
	
	void GetInput () {
		input. x= Input.GetAxisRaw ("Horizontal");
		input.y = Input.GetAxisRaw ("Vertical");
	}

	void CalculateDirection () {
		// Atan2 with x first measures from forward (+z): (0,1) gives 0°, (1,0) gives 90°, (1,1)
		// gives 45°.
		angle = Mathf.Atan2 (input.x, input.y);
		angle = Mathf.Rad2Deg * angle;
		angle += cam.eulerAngles.y;
	}

	void Rotate()
	{
		if(followTarget != null && followTarget.camRotation){
			// Adds input.x*1.5 degrees of yaw per frame, not scaled by deltaTime.
			transform.rotation = Quaternion.Euler(0, input.x*1.5f, 0) * transform.rotation;
		}else{
			targetRotation = Quaternion.Euler (0, angle, 0);
			// Slerp covers turnSpeed*deltaTime of the remaining turn, e.g. 10*0.016 = 0.16 per
			// frame.
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
		}
	}

	void Move()
	{
 		 transform.position += transform.forward *velocity*Time.deltaTime;
	}



}
