using UnityEngine;

public class TrafficCar : MonoBehaviour 
{
	public int i_CarPos;		//Lane it was spawned in
	public GameObject g_Overtake1;
	public GameObject g_Overtake2;
	public float fl_Speed;

	// Drive ahead at a steady speed
	void FixedUpdate () 
	{
		rigidbody.velocity = transform.forward * fl_Speed;
	}
}
