using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarAI : MonoBehaviour
{
	public GameObject[] g_Wheels;

	//0 is left lane,			1 is the middle lane-ish, 2 is the right lane-ish, 3 is most right lane
	int i_DirectionToSteer = 1;
	/// <summary>
	/// Lane 0-3, set by the carPos0..carPos3 triggers. Also used to index list_CarsInFront, so
	/// element i must be lane i's marker.
	/// </summary>
	public int i_CarPosition = 1;
	GameObject g_CurrentPos;


	public List<GameObject> list_CarsInFront = new List <GameObject>();	//Keep a list of the cars infront of this car
	public List<GameObject> list_EmptyCarsInFront = new List <GameObject>();	//Keep a list of the empty positions infront of this car
	public GameObject g_ClosestDistance;	//To keep track of which car is closer
	public GameObject g_PlayerCar;	//reference to player car


	public float fl_Speed;
	public float fl_TempSpeed;
	public float distance;
	public float closestDistance;
	public static CarAI _instance;
	void Awake()
	{
		// Only the first CarAI registers. AICarPosition notifies only this one.
		if (!_instance)
			_instance = this;
		else
			return;

		// Runs for the first instance only. The others get the player speed from
		// CheckPlayerDistance.
		playerCarSpeed = g_PlayerCar.GetComponent<MCar> ().forwardSpeed;

	}
	
	// Use this for initialization
	void Start () 
	{
		//give each car a random skin from the texture array
		int i = Random.Range(0, texture_AI.Length);
		// The int Random.Range excludes its upper bound, so every index is valid. An empty array
		// throws.
		material_AI.mainTexture = texture_AI[i];
	
		fl_Speed = GameController.fl_CarAISpeed;
		// Overwritten by CheckPlayerDistance, which runs at time 0 and then every 2 s. When ahead
		// of the player, speed drops 5 per check; when behind, it becomes player speed + 15. E.g.
		// player 30: behind gives 45, ahead gives 40, 35, and so on down to 0.
		fl_TempSpeed = 10;	//This is the speed the car will be

		//Short pause at start
		StartCoroutine (AccelerateSpeed());

		//Call CheckPlayerDistance, start initially at 0 intervals, repeat every 2 seconds
		InvokeRepeating ("CheckPlayerDistance", 0, 2.0f);
	}

	//Function to see if the car AI is in front or behind the PLayer. Need to accelerate or slow down
	void CheckPlayerDistance()
	{
		//constantly keep checking the player's speed and update
		playerCarSpeed = g_PlayerCar.GetComponent<MCar> ().forwardSpeed;

		//See which is further from the finish line
		float playerDistance = Vector3.Distance (transform.position, GameController._instance.g_DistanceParticles.transform.position);

		//Check the distance between the finish and the player.
		float playerFromFinish = Vector3.Distance (g_PlayerCar.transform.position, GameController._instance.g_DistanceParticles.transform.position);

		//If the AI is closer to the finish
		if(playerDistance < playerFromFinish)
		{
			//Slow it down, but not below a standstill
			fl_TempSpeed = Mathf.Max(fl_TempSpeed - 5, 0);

		}
		else//Else the AI is behind
		{
			//Should accelerate / keep it's distance away from the player
			fl_TempSpeed = playerCarSpeed + 15;
		}
	}

	public float changePositionRandomlyTimer;
	public Texture[] texture_AI;	//Keep a reference to all the random textures this type of AI has
	public Material material_AI;	//reference to the skin

	
	// Update is called once per frame
	void Update () 
	{
		changePositionRandomlyTimer+=Time.deltaTime;
		//Rotation of the wheels is just for a bit of extra effect
		RotateWheels();

		// Moves along the car's own facing.
		transform.Translate (Vector3.forward * Time.deltaTime * fl_TempSpeed);	//constant motion
		// Needs g_ClosestDistance set. Only x changes, at 16 units/s.
		TranslateTowards ();		//Steer the car towards the direction indicated

		if(changePositionRandomlyTimer > 2.0f)
		{
			// Values 0-85 are 86 of 100 outcomes, so a block attempt comes about 86% of the time.
			// The timer resets either way.
			int i = Random.Range(0, 100);
			if(i <= 85)
			{
				changePositionRandomlyTimer = 0;
				ChangeDirection();
			}
			else{
				changePositionRandomlyTimer = 0;
			}
		}
	}

	public float playerCarSpeed;//Reference to player's car speed

	public void DoCheckPosition(GameObject theObject)
	{
		if(theObject.name == i_CarPosition.ToString ()) //if the name of the object matches
		{
			CheckCurrentPosition(); //Check it's position
		}
	}

	/// <summary>
	/// Markers 100 or more units away are never chosen.
	/// </summary>
	public void CheckCurrentPosition()//Check position function
	{
		//Empty the cars in front list
		list_EmptyCarsInFront.Clear();

		//Initially, closestDistance will be 100
		closestDistance = 100;
	
		//For each car in the list
		for(int i = 0; i < list_CarsInFront.Count; i++)
		{
			//if the car not on the empty car list, TrafficCar will be null
			if(list_CarsInFront[i].GetComponent<AICarPosition>().g_TrafficCar == null)
			{
				list_EmptyCarsInFront.Add(list_CarsInFront[i]);	//Add this car to the empty car positions list
				// Called per free marker in list order. Each one nearer than the best so far
				// becomes the target and starts OnSteer.
				CheckClosestDistance(list_CarsInFront[i]);		//Now find out which car has the closest distance
			}

		}
	}

	public void CheckClosestDistance(GameObject theObject)
	{
		//Find the distance between the car's position and the one in front
		float distanceFromPos = Vector3.Distance (g_CurrentPos.transform.position, theObject.transform.position);

		//if the distance is closer to this one, than the previoius one
		if(closestDistance > distanceFromPos)
		{
			//Subsequent check, sanity check
			// A matching "carPos" marker must exist in the scene for this check.
			GameObject theMarker = GameObject.Find ("carPos" + theObject.name);
			if(theMarker.GetComponent<AICarPosition>().g_TrafficCar == null) //This position has become free
			{
				closestDistance = distanceFromPos;	//Update distance
				g_ClosestDistance = theObject;		//Set this as the front closest Position

				//Only now will the car steer
				StartCoroutine(OnSteer ());
			}
		}

	}

	void OnTriggerEnter (Collider other)
	{
		// Names must match exactly. Any other trigger leaves the lane unchanged.
		if(other.gameObject.name == "carPos0")//Tell the AI that it is now in position 0
		{
			i_CarPosition = 0;
			g_CurrentPos = other.gameObject;//Update what is the current position
		}
		if(other.gameObject.name == "carPos1")//Tell the AI that it is now in position 1
		{
			i_CarPosition = 1;
			g_CurrentPos = other.gameObject;	//Update what is the current position
		}
		if(other.gameObject.name == "carPos2")//Tell the AI that it is now in position 2
		{
			i_CarPosition = 2;
			g_CurrentPos = other.gameObject;	//Update what is the current position

		}
		if(other.gameObject.name == "carPos3")//Tell the AI that it is now in position 3
		{
			i_CarPosition = 3;
			g_CurrentPos = other.gameObject;	//Update what is the current position

		}
	}

	void ChangeDirection()
	{
		//See distance to player
		distance = Vector3.Distance (transform.position, g_PlayerCar.transform.position);

		MoveToBlockPlayer ();


	}

	/// <summary>
	/// Retargets only when the player's lane marker is free, and without starting OnSteer.
	/// </summary>
	void MoveToBlockPlayer()
	{
		//If the current position is not where the player is
		if(i_CarPosition != GetPlayerPosition())
		{
			//check if that CarPos is null
			if(list_CarsInFront[GetPlayerPosition()].GetComponent<AICarPosition>().g_TrafficCar == null)
			{
				//Go to that path
				g_ClosestDistance = list_CarsInFront[GetPlayerPosition()];
			}
		}
	}

	int GetPlayerPosition()
	{
		// Requires CarController.use_CC to be set.
		return CarController.use_CC.i_PlayerPosition;
	}

	void TranslateTowards()
	{
		transform.position = Vector3.MoveTowards (transform.position, 
		                                          new Vector3(g_ClosestDistance.transform.position.x,
		            										transform.position.y,
		            											transform.position.z), Time.deltaTime * 16);
	}

	void OnCollisionEnter (Collision other)
	{
		if(other.gameObject.tag == "CarTraffic")	//Colliding another car
		{
			//Bounces the car back to normal behavior
			StartCoroutine (AccelerateSpeed());
		}
	}

	//Short pause after the start or a collision
	IEnumerator AccelerateSpeed ()
	{
		yield return new WaitForSeconds (0.1f);
	}

	//When the car will steer
	public IEnumerator OnSteer ()
	{
		//Recreate the bounce effect
		fl_Speed -= fl_Speed/4;

		//Wait
		yield return new WaitForSeconds (0.1f);

		//Go back to normal speed: a third of the rest makes up the quarter taken off
		fl_Speed +=fl_Speed/3;
	}

	//Extra rotations on the wheels, just for extra effect
	void RotateWheels()
	{
		// Assumes at least four wheels. They spin at 125 degrees/s whatever the speed.
		g_Wheels[0].transform.Rotate (Vector3.right * Time.deltaTime * 125);	//Spin the wheel around its x axis
		g_Wheels[1].transform.Rotate (Vector3.right * Time.deltaTime * 125);
		g_Wheels[2].transform.Rotate (Vector3.right * Time.deltaTime * 125);
		g_Wheels[3].transform.Rotate (Vector3.right * Time.deltaTime * 125);
	}
}
