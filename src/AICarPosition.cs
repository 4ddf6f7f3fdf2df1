using UnityEngine;

/// <summary>
/// Lane marker that moves with a target car along z and records which car is currently inside it.
/// </summary>
public class AICarPosition : MonoBehaviour 
{
	public GameObject g_CarToFollow;
	public float offsetZ;
	public GameObject g_TrafficCar;

	public bool DoCheck;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		//Keep the x and y, but follow the target Car on the Z axis
		transform.position = new Vector3(transform.position.x, transform.position.y, g_CarToFollow.transform.position.z + offsetZ);
	}

	void OnTriggerEnter (Collider other)
	{
		//if this Car Position collides a traffic car or a player car
		if(other.gameObject.tag == "CarTraffic" || other.gameObject.tag == "Player")
		{
			//Record the car to this position AI
			g_TrafficCar = other.gameObject;

			//If this position is checked, let the AI car check its position
			if(DoCheck && CarAI._instance != null)
			{
				// Only the single registered CarAI is told, and it reacts only if this marker's
				// name equals its lane number.
				CarAI._instance.DoCheckPosition (gameObject);
			}
		}
	}

	/// <summary>
	/// Clears the slot whichever tagged car leaves.
	/// </summary>
	void OnTriggerExit (Collider other)
	{
		//if this Car Position collides a traffic car or a player car
		if(other.gameObject.tag == "CarTraffic" || other.gameObject.tag == "Player")
		{
			//If the car it is no longer there, remove it
			g_TrafficCar = null;
		}
		
	}
}
