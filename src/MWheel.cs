using UnityEngine;

/// <summary>
/// A wheel of the player's car. MCar calls CarUpdate at each physics step.
/// </summary>
public class MWheel : MonoBehaviour 
{
	public MCar car;
	public bool driven;
	public float speed;		//Speed the motor asks of a driven wheel
	public float fl_Traction = 0.1f;
	public float fl_Grip = 0.1f;
	public float fl_SkidSpeed = 8;
	public float fl_RayLength = 0.5f;

	public void CarUpdate()
	{
		//Spin the wheel with the car's speed
		transform.Rotate(car.forwardSpeed * Time.deltaTime * 60, 0, 0);
		if (!isGrounded()) 
		{
			return;
		}
		Vector3 forward = car.transform.forward;
		Vector3 side = car.transform.right;
		//A driven wheel pulls the car's speed along its forward toward the motor speed
		if (driven) 
		{
			float gap = speed - Vector3.Dot(car.rigidbody.velocity, forward);
			car.rigidbody.AddForce(forward * gap * fl_Traction, ForceMode.VelocityChange);
		}
		//Tyre grip takes away part of the sideways velocity
		float slide = Vector3.Dot(car.rigidbody.velocity, side);
		car.rigidbody.AddForce(-side * slide * fl_Grip, ForceMode.VelocityChange);
		if (Mathf.Abs(slide) > fl_SkidSpeed) 
		{
			car.shootSmoke(transform.position);
		}
	}

	public bool isGrounded()
	{
		return Physics.Raycast(transform.position, -car.transform.up, fl_RayLength);
	}
}
